using UnityEngine;
using UnityEngine.SceneManagement;


public class restartscript : MonoBehaviour {

    public int level;
	// Use this for initialization
	void Start () {
        // Loads the scene at build index level as soon as this object starts.
        SceneManager.LoadSceneAsync(level);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void selectlevel(int level)
    {
        Application.LoadLevel(level);
    }
}
