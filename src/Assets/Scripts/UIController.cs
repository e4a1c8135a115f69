/*
 * Holds the race scene's texts, panels, shift feedback objects and meters, and publishes itself
 * through the static UC field in Awake. Its public methods are the UI's entry points. The result
 * and restriction methods only show their panels. Race_Start raises GameManager's static start and
 * gear-change flags, and Accelerate stores the pedal state on the GameManager instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    public static UIController UC;

    // Level Texts
    public Text Txt_Chapter;
    public Text Txt_LvlDescription;
    public Text Txt_Task;
    public Text Txt_TimerText;

    // Panels
    public GameObject FadePanel;
    public GameObject Start_Bar;
    public GameObject InGame;
    public GameObject Meter;
    public GameObject FocusPanel;
    public GameObject Toturial_level;
    public GameObject LevelComplete_Panel;
    public GameObject LevelFail_Panel;
    public GameObject Restrict_Panel;

    // Shift Feedback
    public GameObject Early_Obj;
    public GameObject Perfect_Obj;
    public GameObject Late_Obj;
    public GameObject Gear_Prompt;
    public GameObject Shift_Early_Prompt;
    public GameObject Shift_Perfect_Prompt;
    public GameObject Shift_Late_Prompt;

    // Meters
    public GameObject Rpm_Meter;
    public GameObject Rpm_Needle;
    public GameObject PerfectPatch;
    public GameObject Acceleromter_Meter;
    public GameObject Acceleromter_Needle;
    public Image needle;
    public Sprite needle_blue;
    public Sprite needle_green;
    public Sprite needle_red;

    void Awake()
    {
        UC = this;
    }

    public void LevelComplete()
    {
        LevelComplete_Panel.SetActive(true);
    }

    public void LevelFail()
    {
        LevelFail_Panel.SetActive(true);
    }

    public void Restrict_()
    {
        Restrict_Panel.SetActive(true);
    }

    // Start Bar Button
    public void Race_Start()
    {
        GameManager.GameStart = true;
        GameManager.ChangeGear = true;
    }

    // Accelerator Pedal, Pressed And Released
    public void Accelerate(bool pressed)
    {
        GameManager.GM.Accelerate_Pressed = pressed;
    }
}
