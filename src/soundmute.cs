/*
 * Keeps the global AudioListener volume in step with the stored "sound" preference and shows the
 * matching on or off icon. Update reloads that preference every frame, so the mute and unmute
 * handlers store it as well as setting the volume, or the next frame would undo them.
 */
using UnityEngine;
public class soundmute : MonoBehaviour
{

    public GameObject soundON;
    public GameObject soundOFf;

    public AudioListener AudioListenr;
	// Use this for initialization
	void Start () {
		// Start picks the icon from the current volume, before Update has first read the stored
		// preference.
		if(AudioListener.volume == 0)
        {
            soundON.SetActive(false);
            soundOFf.SetActive(true);
        }
        else
        {
            soundON.SetActive(true);
            soundOFf.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
        // A missing "sound" key reads as 0, so sound stays muted until audiolistenerON stores 1.
        float soundplay = PlayerPrefs.GetFloat("sound");
        AudioListener.volume = soundplay;

        

        if (AudioListener.volume == 0)
        {
            soundON.SetActive(false);
            soundOFf.SetActive(true);
        } 
       else
        {
            soundON.SetActive(true);
            soundOFf.SetActive(false);
        }
    }

    public void audiolistenerMUTe()
    {
        AudioListener.volume = 0;
        soundON.SetActive(false);
        soundOFf.SetActive(true);
        PlayerPrefs.SetFloat("sound", 0);
    }

    public void audiolistenerON()
    {
        AudioListener.volume = 1;
        soundON.SetActive(true);
        soundOFf.SetActive(false);
        PlayerPrefs.SetFloat("sound", 1);

    }
}
