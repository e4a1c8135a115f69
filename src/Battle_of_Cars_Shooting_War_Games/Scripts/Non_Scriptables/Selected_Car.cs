/*
 * Spawns the vehicle stored in GameManager.Car_Index each time this object is enabled.
 */
using UnityEngine;

public class Selected_Car : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<VehicleMenu>().SpawnVehicle(GameManager.Car_Index);
    }
}
