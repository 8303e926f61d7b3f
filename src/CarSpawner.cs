/*
 * Runs a vehicle showroom menu: the player's cash lives in PlayerPrefs under "cash", and one owned
 * flag per vehicle is kept in a bool array that is stored with BinaryFormatter under "Player
 * Data". Start reads the cash, shows vehicle 0, then loads the saved ownership array and refreshes
 * the buttons. The browse methods change selectedCarIndex, call UpdateButtons and then Spawn.
 * Spawn replaces the controllable car in the scene with the chosen prefab. BuyCar spends cash and
 * saves the ownership array. MenuSelectedCar lets only owned cars continue to scene 2.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CarSpawner : MonoBehaviour
{

    /// <summary>
    /// Prefabs browsed by index; the same index is used into _lock, prices and names. Spawn needs
    /// each prefab to carry an RCC_CarControllerV3.
    /// </summary>
    public GameObject[] selectableVehicles;

    public Text price;
    public Text cash;
    public Text name;
    public Text enginespec;
    public Text gearspec;
    public Text speedspec;


    public int Cash;

    public int selectedCarIndex;
    public int selectedBehaviorIndex;


    public Transform spawner;


    public GameObject right;
    public GameObject left;
    public GameObject select;
    public GameObject buy;
    public GameObject popup;
    public GameObject garagbtn;
    public GameObject Mainpanel;
    /// <summary>
    /// True at an index means that vehicle is owned; Start replaces the whole array with the saved
    /// one.
    /// </summary>
    public bool[] _lock = new bool[7];
    /// <summary>
    /// Prices by vehicle index; UpdateButtons sets an owned vehicle's entry to 0, so its price
    /// label reads 0 after the next Spawn.
    /// </summary>
    public int[] prices = new int[7] { 0, 50000, 60000, 70000, 80000, 90000, 110000 };
    public string[] names = new string[7] { "", "", "", "", "", "", "" };

    public int coins = 500;


    void Start()
    {
        // Restores normal time in case the previous scene left the game paused.
        Time.timeScale = 1;
        Cash = PlayerPrefs.GetInt("cash");
        // GetInt returns 0 when the key is absent, and writing it back makes sure the key exists
        // from here on.
        PlayerPrefs.SetInt("cash", Cash);
        cash.text = "" + Cash;

        selectedCarIndex = 0;

        // This first refresh runs against the default all-false array; the call after loading the
        // saved data applies the real ownership.
        UpdateButtons(selectedCarIndex);
        Spawn();
        string text = PlayerPrefs.GetString("Player Data");
        BinaryFormatter formatter = new BinaryFormatter();
        // The binder lets only bool[] through, so saved data of any other type makes Start throw
        // instead of loading it.
        formatter.Binder = new LockDataBinder();
        bool[] newData = formatter.DeserializeFromString<bool[]>(text);
        _lock = newData;
        UpdateButtons(selectedCarIndex);
    }


    public void BuyCar()
    {

        Cash = PlayerPrefs.GetInt("cash");

        // Example: with 60000 cash and vehicle 1 priced 50000, the purchase goes through and
        // leaves 10000.
        if (Cash >= prices[selectedCarIndex])
        {
            Cash = Cash - prices[selectedCarIndex];
            PlayerPrefs.SetInt("cash", Cash);
            cash.text = "" + Cash;
            print("the value of cash " + Cash);
            _lock[selectedCarIndex] = true;
            BinaryFormatter formatter = new BinaryFormatter();
            // The whole ownership array is written back each time, not just the bought entry.
            string _data = formatter.SerializeToString(_lock);
            print("_Lock[Selected Index]" + _lock[selectedCarIndex]);
            PlayerPrefs.SetString("Player Data", _data);
            UpdateButtons(selectedCarIndex);
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Car Bought " + names[selectedCarIndex]);
        }
        else {
            // Not enough cash: the popup replaces the main panel; nextVehicle and PrevVehicle hide
            // the popup again.
            popup.SetActive(true);
            Mainpanel.SetActive(false);
        }


    }

    void Update() {
        // Re-reads cash every frame so that changes saved elsewhere show on the label.
        Cash = PlayerPrefs.GetInt("cash");
        cash.text = "" + Cash;
    }
    public void UpdateButtons(int index)
    {

        Cash = PlayerPrefs.GetInt("cash");
        cash.text = "" + Cash;
        // The two checks are exclusive: owned shows select and garage and hides buy; not owned
        // does the reverse.
        if (_lock[index] == true)
        {
            select.SetActive(true);
            buy.SetActive(false);
            garagbtn.SetActive(true);
            // The zeroed price is only kept in memory and is not saved.
            prices[index] = 0;
        }
        if (_lock[index] != true)
        {
            buy.SetActive(true);
            select.SetActive(false);
            garagbtn.SetActive(false);

        }
    }



    /// <summary>
    /// Wraps to 0 once the last index is reached, otherwise moves by the given step; with 7
    /// vehicles, index 6 goes to 0.
    /// </summary>
    public void nextVehicle(int index)
    {
        popup.SetActive(false);
        if (selectedCarIndex < selectableVehicles.Length - 1)
        {
            selectedCarIndex += index;
            UpdateButtons(selectedCarIndex);
            Spawn();

        }
        else
        {
            selectedCarIndex = 0;
            UpdateButtons(selectedCarIndex);
            Spawn();

        }
    }




    /// <summary>
    /// From index 0 it wraps to the last vehicle, otherwise it steps back by the given amount.
    /// </summary>
    public void PrevVehicle(int index)
    {
        popup.SetActive(false);
        if (selectedCarIndex > 0)
        {
            selectedCarIndex -= index;
            UpdateButtons(selectedCarIndex);
            Spawn();
        }
        else
        {

            selectedCarIndex = selectableVehicles.Length - 1;
            UpdateButtons(selectedCarIndex);
            Spawn();
        }
    }

    /// <summary>
    /// Changes the index only; the buttons and the displayed car are not refreshed here.
    /// </summary>
    public void SelectVehicle(int index)
    {

        selectedCarIndex = index;
    }



    /// <summary>
    /// Takes the position of the first controllable car and destroys every controllable car. It
    /// then places the chosen prefab one unit above that point and hands it to the RCC camera.
    /// </summary>
    public void Spawn()
    {
        price.text = "" + prices[selectedCarIndex];
        name.text = "" + names[selectedCarIndex];
        RCC_CarControllerV3[] allVehicles = FindObjectsOfType<RCC_CarControllerV3>();
        Vector3 spawnPosition = new Vector3();
        Quaternion spawnRotation = new Quaternion();


        if (allVehicles != null && allVehicles.Length > 0)
        {
            foreach (RCC_CarControllerV3 vehicle in allVehicles)
            {
                if (vehicle.canControl)
                {
                    spawnPosition = vehicle.transform.position;
                    spawnRotation = vehicle.transform.rotation;

                    break;
                }
            }
        }

        // Falls back to the spawner only when no controllable car gave a position (still
        // Vector3.zero) and an RCC_Camera exists.
        if (spawnPosition == Vector3.zero && RCC_Camera.FindObjectOfType<RCC_Camera>())
        {
            spawnPosition = spawner.transform.position;
            spawnRotation = spawner.transform.rotation;
        }

        spawnRotation.x = 0f;
        spawnRotation.z = 0f;

        // Runs after the position has been read, so the old car's spot is kept before it is
        // destroyed.
        for (int i = 0; i < allVehicles.Length; i++)
        {
            if (allVehicles[i].canControl)
                Destroy(allVehicles[i].gameObject);
        }

        // Instantiating vehicle prefab in clone of last control vehicle.
        GameObject clone = Instantiate(selectableVehicles[selectedCarIndex].gameObject, spawnPosition + Vector3.up, Quaternion.identity);
        clone.GetComponent<RCC_CarControllerV3>().canControl = true;

        // Finding main camera in the scene.
        if (RCC_Camera.FindObjectOfType<RCC_Camera>())
        {
            RCC_Camera.FindObjectOfType<RCC_Camera>().SetPlayerCar(clone);
        }
    }







    public void MenuSelectedCar()
    {

        // Only owned vehicles pass; the index and name are saved for scene 2 to read.
        if (_lock[selectedCarIndex] == true)
        {

            PlayerPrefs.SetInt("menuSelectedCar", selectedCarIndex);
            PlayerPrefs.SetString("carname", names[selectedCarIndex]);
            SceneManager.LoadScene(2);
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Car Selected " + names[selectedCarIndex]);
        }
        else
        {

            print("please buy this car bhookay");
        }

    }

    public void rateus()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.offroadgame");
        // Logs the index of the scene the button was pressed from.
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Rate Us From Level " + Application.loadedLevel);
    }
    public void moregames()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
        Firebase.Analytics.FirebaseAnalytics.LogEvent("More Games From Level " + Application.loadedLevel);
    }
    public void share()
    {
        SocialNetworks.ShareURL("4x4 Extreme Trucks Training", "https://play.google.com/store/apps/details?id=com.example.offroadgame");
    }
    public void quityes()
    {
        Application.Quit();
    }

    /// <summary>
    /// Limits deserialization of saved ownership data to the bool[] type; any other type name
    /// throws SerializationException.
    /// </summary>
    private sealed class LockDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(bool[]).FullName)
                return typeof(bool[]);
            throw new SerializationException("Unexpected type in saved data: " + typeName);
        }
    }

}
