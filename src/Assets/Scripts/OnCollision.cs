/*
 * Shows Prompt when a Player-tagged object collides with this one, unless Prompt is already active
 * in the hierarchy.
 */
using UnityEngine;

public class OnCollision : MonoBehaviour {
    public GameObject Prompt;

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (Prompt.activeInHierarchy == false)
            {
                Prompt.SetActive(true);
            }
        }
    }
}
