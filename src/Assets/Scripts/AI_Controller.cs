/*
 * Runs an opponent at full throttle until raceCompleted, shifting up once pitch reaches
 * Shift_Point, up to GameManager.GM.TotalGears.
 */
using UnityEngine;

public class AI_Controller : MonoBehaviour
{
    public GasMotor Engine;
    public float Shift_Point = 1f;
    public bool raceCompleted;

    void FixedUpdate()
    {
        Engine.throttle = raceCompleted ? 0 : 1;
        if (!raceCompleted && Engine.targetPitch >= Shift_Point && Engine.gear < GameManager.GM.TotalGears)
        {
            Engine.gear += 1;
        }
    }
}
