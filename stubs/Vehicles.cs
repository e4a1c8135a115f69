// Stand-in for the vehicle-physics asset: a motor that drives its car along the strip, the menu that shows
// the chosen car, and the helpers the game only switches on and off.
using UnityEngine;

public class Motor : MonoBehaviour
{
    public float power = 1;
}

public class GasMotor : Motor
{
    const float GearSpeed = 10f;   // top speed of the first gear in m/s; each gear adds as much
    const float Force = 15f;       // m/s² at full throttle and power in the first gear

    public float throttle;
    public int gear = 1;
    public float targetPitch;

    void FixedUpdate()
    {
        Rigidbody car = GetComponentInParent<Rigidbody>();
        targetPitch = car.velocity.z / (GearSpeed * gear);
        if (!car.isKinematic && targetPitch < 1)
        {
            car.velocity = car.velocity + new Vector3(0, 0, throttle * power * Force / gear * Time.deltaTime);
        }
    }
}

public class VehicleMenu : MonoBehaviour
{
    public GameObject[] vehicles;
    public GameObject newVehicle;

    public float currentSpeed { get { return newVehicle.GetComponent<Rigidbody>().velocity.magnitude * 3.6f; } }

    public void SpawnVehicle(int index)
    {
        for (int i = 0; i < vehicles.Length; i++)
        {
            vehicles[i].SetActive(i == index);
        }
        newVehicle = vehicles[index];
    }
}

public class VehicleAssist : MonoBehaviour
{
}

public class FollowAI : MonoBehaviour
{
}

public class CameraControl : MonoBehaviour
{
}
