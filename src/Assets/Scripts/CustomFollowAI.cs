/*
 * Each physics step moves the car's x a deltaTime fraction of the way toward the shared target's
 * x.
 */
using UnityEngine;

public class CustomFollowAI : MonoBehaviour
{
    void FixedUpdate()
    {
        Vector3 pos = transform.localPosition;
        pos.x += (GameManager._target.position.x - transform.position.x) * Time.deltaTime;
        transform.localPosition = pos;
    }
}
