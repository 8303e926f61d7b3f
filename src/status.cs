/*
 * Runs one level scene. It counts play time, shows the win, loss and pause panels, awards cash,
 * unlocks the next level and loads scenes, with ads and analytics events along the way. Start
 * loads an interstitial, which the win, loss and pause handlers show only once it has loaded.
 * Restart, Next and Home each show the loading panel and a banner, nearly stop time, then Invoke a
 * matching method that destroys that banner and loads a scene. The panels freeze play with
 * Time.timeScale 0 and mute audio, and OnResume restores both.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using Firebase.Analytics;

public class status : MonoBehaviour {

    InterstitialAd interstitial;
    BannerView bannerView;

    /// <summary>
    /// Grows by scaled delta time, so it stops while a panel holds timeScale at 0.
    /// </summary>
    public float timer;

    public Text time;
    public Text car;
    public Text cash;
    public Text timel;
    public Text carl;
    public Text cashl;
    public string currentLevel;
    public int worldIndex;
    public int levelIndex;
    public bool GameWon;

    public GameObject GameWonp;
    public GameObject GameLostp;
    public GameObject GamePausep;
    public GameObject Loading;
    public GameObject MainGui;
    public AudioListener music;

    // Use this for initialization
    void Start () {
        
        music = FindObjectOfType<AudioListener>();
        float soundplay = PlayerPrefs.GetFloat("sound");
        AudioListener.volume = soundplay;
        // Holds the scene name that UnlockLevels compares against "Level" plus world and level.
        currentLevel = Application.loadedLevelName;
        
        // Time.timeScale carries over between scenes, so the 0 or near-0 value left by the panel
        // handlers has to be set back here.
        Time.timeScale = 1;

        GameWon = false;
        FirebaseAnalytics.LogEvent("level name " + Application.loadedLevel);
        RequestInterstitial();

    }
	
	// Update is called once per frame
	void Update () {

        timer += Time.deltaTime;
        time.text = Mathf.Floor(timer).ToString() + " secs";
        timel.text = Mathf.Floor(timer).ToString() + " secs";
    }
    public void TimePlayed()
    {
        timer =0;
    }

    public void _GameWon()
    {
        int levelplayed = Application.loadedLevel;
        // The reward grows with the scene's build index: index 4 gives 4 * 275 = 1100 cash, added
        // to the stored total.
        int cashcollect = levelplayed *275;

        int totalcash = PlayerPrefs.GetInt("cash");
        totalcash += cashcollect;

        PlayerPrefs.SetInt("cash", totalcash);

        cash.text= "" + cashcollect;
        car.text = "" + PlayerPrefs.GetString("carname");

        Time.timeScale = 0;
        MainGui.SetActive(false);
        GameWonp.SetActive(true);
        AudioListener.volume = 0;
        UnlockLevels();
        if (interstitial.IsLoaded())
        {
            interstitial.Show();

        }
        FirebaseAnalytics.LogEvent("game Won");
    }

    public void _GameLost()
    {
        cashl.text = "0";
        carl.text = "" + PlayerPrefs.GetString("carname");

        Time.timeScale = 0;
        MainGui.SetActive(false);
        GameLostp.SetActive(true);
        AudioListener.volume = 0;

        if (interstitial.IsLoaded())
        {
            interstitial.Show();

        }
        FirebaseAnalytics.LogEvent("game Lost");

    }

    public void _GamePause()
    {
        Time.timeScale = 0;
        MainGui.SetActive(false);
        GamePausep.SetActive(true);
        AudioListener.volume = 0;
        if (interstitial.IsLoaded())
        {
            interstitial.Show();

        }
        FirebaseAnalytics.LogEvent("game pause");
    }

    public void OnRestart()
    {
        GameWonp.SetActive(false);
        GameLostp.SetActive(false);
        GamePausep.SetActive(false);
        Loading.SetActive(true);
        RequestBanner();
        // A tiny nonzero scale lets the scaled-time Invoke still fire, though 0.0001 scaled
        // seconds take about 10 real seconds at this scale.
        Time.timeScale = 0.00001f;
        Invoke("OnRestartInvoke", 0.0001f);
    }
    public void OnRestartInvoke()
    {
        // bannerView is the one created by RequestBanner in OnRestart just before this Invoke.
        bannerView.Destroy();
        Application.LoadLevel(Application.loadedLevel);
    }

    public void OnNext()
    {

        GameWonp.SetActive(false);
        GameLostp.SetActive(false);
        GamePausep.SetActive(false);
        Loading.SetActive(true);
        RequestBanner();
        Time.timeScale = 0.00001f;
        Invoke("OnNextInvoke", 0.0001f);
        FirebaseAnalytics.LogEvent("Next Level");


    }
    public void OnNextInvoke()
    {
        string playLevel = PlayerPrefs.GetString("PlayLevel");
        // PlayLevel must hold world and level such as "1.2". The level after the dot goes up by
        // one, so "1.2" loads "Level1.3" and "1.9" loads "Level1.10".
        int NumberLevel = int.Parse(playLevel.Substring(playLevel.IndexOf('.') + 1));

        int levelnumber = NumberLevel + 1;
        // Keeps the text up to and including the dot, so the world number is unchanged.
        string levelnumberMade = playLevel.Substring(0, playLevel.IndexOf('.') + 1) + levelnumber;
        PlayerPrefs.SetString("PlayLevel", levelnumberMade);
       
        print(PlayerPrefs.GetString("PlayLevel"));

        Application.LoadLevel("Level" + levelnumberMade);
        bannerView.Destroy();

        // OnNext left time nearly stopped, so the scale is set back to 1.
        Time.timeScale = 1;

    }

    public void OnHome()
    {
        GameWonp.SetActive(false);
        GameLostp.SetActive(false);
        GamePausep.SetActive(false);
        Loading.SetActive(true);
        RequestBanner();
        Time.timeScale = 0.00001f;
        Invoke("OnHomeInvoke", 0.0001f);
    }
    public void OnHomeInvoke()
    {
        bannerView.Destroy();
        Application.LoadLevel(0);
    }

    public void OnResume()

    {
        GameWonp.SetActive(false);
        GameLostp.SetActive(false);
        GamePausep.SetActive(false);

        MainGui.SetActive(true);
        // The panels set the volume to 0, so it is read back from the stored preference.
        float soundplay = PlayerPrefs.GetFloat("sound");
        AudioListener.volume = soundplay;
        Time.timeScale = 1;
    }

    public void rateus()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

   

    /// <summary>
    /// Checks world numbers 1 to LockLevel.worlds and level numbers from 1 up to LockLevel.levels
    /// minus 1. Finishing "Level2.3" stores 1 under "Level2:4", with a colon rather than a dot. If
    /// the scene name matches none of these, nothing is stored.
    /// </summary>
    public void UnlockLevels()
    {
        for (int w = 0; w < LockLevel.worlds; w++)
        {

            for (int l = 1; l < LockLevel.levels; l++)
            {

                if (currentLevel == "Level" + (w + 1) + "." + l)
                {
                    worldIndex = w + 1;
                    levelIndex = l + 1;
                    PlayerPrefs.SetInt("Level" + worldIndex + ":" + levelIndex, 1);
                }
            }
        }
    }


    private void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        interstitial = new InterstitialAd(adUnitId);

        AdRequest request = new AdRequest.Builder().Build();
        // Loading runs in the background, which is why the handlers check IsLoaded before showing.
        interstitial.LoadAd(request);


    }



    private void RequestBanner()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

        // A medium rectangle at the top right, shown while the loading panel covers the screen.
        bannerView = new BannerView(adUnitId, AdSize.MediumRectangle, AdPosition.TopRight);

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);

        bannerView.Show();

    }
}
