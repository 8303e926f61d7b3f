// Stand-ins for the car-controller asset's RCC_CarControllerV3 and RCC_Camera: just the members the showroom uses.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
}

public class RCC_Camera : MonoBehaviour
{
    public GameObject playerCar;

    public void SetPlayerCar(GameObject player) => playerCar = player;
}
