/*
 * Drives a world's level select screen. Start loads an interstitial ad, works out the world number
 * from the loaded scene name and hides the lock overlays of levels unlocked in PlayerPrefs.
 * Selecting a level or going home shows the ad if it has loaded, then loads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class LevelSelectScript : MonoBehaviour {

    private InterstitialAd interstitial;
    public static bool checklevel = true;
    public GameObject loading;
    public GameObject menu;

    private int worldIndex;
    private int levelIndex;


    public static float lev;

    // Use this for initialization
    void Start () {
         RequestInterstitial();
        loading.SetActive(false);
        // Matches scene names "World1" through "World" + LockLevel.worlds; only a match runs the
        // lock check.
        for (int i=1; i<=LockLevel.worlds;i++)
        {
            if (Application.loadedLevelName == "World" + i)
            {
                worldIndex = i;
                CheckLockedLevels();
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void Selectlevel(string worldLevel)
    {
        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
        }

        Time.timeScale = 1;
        menu.SetActive(false);
        loading.SetActive(true);
        // For example, worldLevel "1.2" loads scene "Level1.2" and is also saved as "PlayLevel".
        Application.LoadLevel ("Level" + worldLevel);
        checklevel = false;
        PlayerPrefs.SetString("PlayLevel", worldLevel);
    }

    void CheckLockedLevels()
    {
        // Checks levels 2 through LockLevel.levels; level 1 is never looked up. Example: in world
        // 2, the key "Level2:3" set to 1 hides "LockedLevel3".
        for(int i=1; i<LockLevel.levels;i++)
        {
            levelIndex = i+1;

            if (PlayerPrefs.GetInt("Level" + worldIndex.ToString() + ":" + levelIndex.ToString()) == 1 )
            {
                GameObject.Find("LockedLevel" + (i+1)).active = false ;
                Debug.Log("Unlocked");
            }
        }
    }

    public void OnClickMission1()
    {

        Application.LoadLevel("Level1.1");
    }
    public void OnClickMission2()
    {
   
        Application.LoadLevel("Level1.2");
    }
    public void OnClickMission3()
    {

        Application.LoadLevel("Level1.3");
    }
    public void OnClickMission4()
    {

        Application.LoadLevel("Level1.4");
    }
    public void OnClickMission5()
    {

        Application.LoadLevel("Level1.5");
    }
    public void OnClickMission6()
    {
        Application.LoadLevel("Level1.6");
    }
    public void OnHomeClick()
    {
        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
        }

        Application.LoadLevel(0);
    }




    /// <summary>
    /// Requested at Start so that IsLoaded may be true by the time a button calls Show.
    /// </summary>
    private void RequestInterstitial()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";

        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
    }
}
