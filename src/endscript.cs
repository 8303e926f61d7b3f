/*
 * Public handlers that open a store page while logging an analytics event, share a link, or load
 * the first scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Firebase.Analytics;

public class EndScript : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	public void moregames()
	{
		Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
		// The event name carries the loaded scene's build index, so each scene logs a separate
		// event.
		FirebaseAnalytics.LogEvent("More Games From Level " + Application.loadedLevel);
	}
	
	public void share()
	{
		SocialNetworks.ShareURL("4x4 Extreme Trucks Training", "https://play.google.com/store/apps/details?id=com.extreme.trucks.training");
	}
	
	public void OnHome()
	{
		// Index 0 is the first scene in the build settings.
		Application.LoadLevel(0);
	}
}
