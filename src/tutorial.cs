/*
 * Shows the tutorial button until a level has been loaded through LoadLevel, which records this by
 * storing 1 under "tutorial".
 */
using UnityEngine;

public class tutorial : MonoBehaviour {

    public GameObject tutbtn;

    // Use this for initialization
    void Start()
    {
        int tutorialplay = PlayerPrefs.GetInt("tutorial");

        // A missing key reads as 0, so the button appears on first run.
        if(tutorialplay != 1)
        {
            tutbtn.SetActive(true);
        } else
        {
            tutbtn.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LoadLevel(string level)
    {
        Application.LoadLevel(level);
        PlayerPrefs.SetInt("tutorial", 1);
    }
}
