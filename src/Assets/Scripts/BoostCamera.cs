using UnityEngine;

public class BoostCamera : MonoBehaviour
{
    // Hides itself after the boost time
    public GameObject Boost_Effect;

    public void StartBoost()
    {
        Boost_Effect.SetActive(true);
    }
}
