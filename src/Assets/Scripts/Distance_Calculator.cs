/*
 * Each frame fills the player and enemy bars with the share of their starting distance already
 * covered toward GameManager's Destination. A car left null leaves its bar unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class Distance_Calculator : MonoBehaviour
{
    public GameObject PlayerCar;
    public GameObject EnemyCar;
    public float Player_TotalDistance;
    public float Enemy_TotalDistance;
    public Image Player_Bar;
    public Image Enemy_Bar;

    void Update()
    {
        if (PlayerCar != null)
        {
            Player_Bar.fillAmount = Covered(PlayerCar, Player_TotalDistance);
        }
        if (EnemyCar != null)
        {
            Enemy_Bar.fillAmount = Covered(EnemyCar, Enemy_TotalDistance);
        }
    }

    float Covered(GameObject car, float totalDistance)
    {
        // For example, a total of 400 with 100 still to go gives 1 - 100/400 = 0.75.
        return 1 - Vector3.Distance(car.transform.position, GameManager.GM.Destination.transform.position) / totalDistance;
    }
}
