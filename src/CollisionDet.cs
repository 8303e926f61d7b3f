/*
 * Reports a level's outcome to the object tagged "status": entering a trigger tagged "Finish"
 * calls _GameWon, and a collision with an object tagged "Over" calls _GameLost.
 */
using UnityEngine;

public class CollisionDet : MonoBehaviour {
    public bool collde;
    public status status;

 // Use this for initialization
 void Start () {
        collde = false;
        // An object tagged "status" must exist when Start runs.
        GameObject statusObject = GameObject.FindGameObjectWithTag("status");
        status = statusObject.GetComponent<status>();
    }

 // Update is called once per frame
 void Update () {


    }
    void OnTiggerExit()
    {
        collde = false;
    }
    void OnTriggerEnter(Collider Col)
    {
        if (Col.gameObject.tag == "Finish")
        {
            print("Mission Complete");
            status._GameWon();
        }
        
    }
        void OnCollisionEnter(Collision Col)
    {
        if(Col.gameObject.tag == "Over")
        {
            print("Mission Failed");
            status._GameLost();
        }
    }
}
