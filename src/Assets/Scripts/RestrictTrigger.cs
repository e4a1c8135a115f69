/*
 * Reports any collision with a Player-tagged object to GameManager.AreaUnAvailable.
 */
using UnityEngine;

public class RestrictTrigger : MonoBehaviour {

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Player")
        {
            GameManager.AreaUnAvailable();
        } 
    }
}
