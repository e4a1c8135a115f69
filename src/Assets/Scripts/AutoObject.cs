/*
 * Each time the object is enabled, waits Time seconds, then sets Object's active state and can
 * also switch this object off.
 */
using UnityEngine;
using System.Collections;

public class AutoObject : MonoBehaviour {
    public float Time;
    public GameObject Object;
    public bool Deactivate_This;
    public bool Active;
    public bool DeActivate;

    void OnEnable()
    {
        StartCoroutine("Deactivate");
    }

    public IEnumerator Deactivate()
    {
        yield return new WaitForSeconds(Time);
        if (Object != null)
        {
            // When Active is true, Object is switched on. Otherwise it takes DeActivate's value,
            // so with both false it is switched off.
            if (Active)
            {
                Object.SetActive(Active);
            }
            else
            {
                Object.SetActive(DeActivate);
            }
        }
        if (Deactivate_This)
        {
            gameObject.SetActive(false);
        }
    }
}
