using UnityEngine;

public class camerarotatearound : MonoBehaviour
{
    public Transform camerapivot;
	public float speed;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        transform.LookAt(camerapivot);
		// Sideways step after LookAt makes the camera circle the pivot.
		transform.Translate(Vector3.right*Time.deltaTime*speed);
	}
}
