/*
 * Turns the player's pedal and gear inputs for one car into motor settings and grades each shift.
 * Acc_Down and Acc_Up set the motor's throttle. While GameManager.Update_Meter is set, Update
 * sorts the current pitch into GameManager's static early, perfect or late prompt flags. GearUp
 * copies those flags into the shift results, flags a boost on a perfect shift, and then adds a
 * gear.
 */
using UnityEngine;
using System.Collections;

public class Car_Inputs_Custom : MonoBehaviour
{
    public GasMotor Engine;
    // Perfect Shift Window, In Tenths Of Pitch
    public float Early_Shift_Value = 7f;
    public float Perfect_Window = 2f;
    public float Boost_Time = 2f;

    public void Acc_Down()
    {
        Engine.throttle = 1;
    }

    public void Acc_Up()
    {
        Engine.throttle = 0;
    }

    void Update()
    {
        if (GameManager.Update_Meter)
        {
            // Pitch is scaled to tenths to match the settings. For example, targetPitch 0.8 gives
            // 8, which is neither below 7 nor above 9, so the shift is perfect; the perfect window
            // runs from 7 to 9 inclusive.
            float pitch = Engine.targetPitch * 10f;
            GameManager.Early_Prompt = pitch < Early_Shift_Value;
            GameManager.Late_Prompt = pitch > Early_Shift_Value + Perfect_Window;
            GameManager.Perfect_Prompt = !GameManager.Early_Prompt && !GameManager.Late_Prompt;
        }
    }

    public void GearUp()
    {
        GameManager.Early_Shift = GameManager.Early_Prompt;
        GameManager.Late_Shift = GameManager.Late_Prompt;
        if (GameManager.Perfect_Prompt)
        {
            GameManager.Perfect_Shift = true;
            GameManager.Give_Boost = true;
        }
        Engine.gear += 1;
    }

    public void GearDown()
    {
        // The gear never drops below 1.
        if (Engine.gear > 1)
        {
            Engine.gear -= 1;
        }
    }

    IEnumerator _tireScreech()
    {
        GameManager.GM.tireSmoke.SetActive(true);
        yield return new WaitForSeconds(1f);
        GameManager.GM.tireSmoke.SetActive(false);
    }

    IEnumerator Give_Boost()
    {
        yield return new WaitForSeconds(Boost_Time);
        Engine.power = GameManager.GM.initialEnginePower;
    }
}
