/*
 * Runs one race level. Awake registers this instance and the UI controller in static fields,
 * spawns the player car through VM, and keeps only the enemy car picked by the static Enemy_Index.
 * Start and the half-second _Wait coroutine then hold both cars still and hand their starting
 * distances to the Distance_Calculator. Other scripts steer the race by raising static flags such
 * as GameStart, the shift results, the prompts and Give_Boost; Update acts on them and clears the
 * one-shot ones. Start_Input, run from the GameStart branch, fetches _Inputs and _Motor, so
 * FixedUpdate's accelerator and meter work and the gear methods depend on it having run.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
    public racerValues playerValues;
    public racerValues opponentValues;
    
    
    /// <summary>
    /// Set in Awake. AutoType and TriggerSystem reach this manager through it, and if several
    /// managers ran Awake, the last one would win.
    /// </summary>
    public static GameManager GM = null;
	public UIController uicontroller;
    public static UIController UC;
    public string Txt_Chapter;
    public string Txt_LvlDescription;
    public string Txt_Task;
    public string StartPanelText;

    public string[] Dialouges_Story;
    public string[] Starting_Story;

    public int TotalGears = 5;
    /// <summary>
    /// Starts at 1 and is raised only by GearUp, up to TotalGears. The shift prompts in Update stay
    /// hidden once it reaches TotalGears.
    /// </summary>
    private int CurrentGear = 1;
    public static string LevelFailed_Cause;
    // Action Buttons
    public static int Accelerate_Speed;
    public static int Brake_Speed;
    public static int Reverse_Speed;
    public int _Index;
    // Cars
    public static int Car_Index;
    public VehicleMenu VM;
    public GameObject Current_Car;
    Car_Inputs_Custom _Inputs;

    // Events And Fails
    public static bool Continous_Acc;
    // Events
    public Transform target;
    public static Transform _target;
    public static bool GameOver;
    // Boost
    public static bool Give_Boost;

    // Inputs
    public bool Start_Acc;
    public bool Accelerate_Pressed;
    float Rpm_Value;
    // Meter
    public static bool Update_Meter;
    public bool Perfect_Accelerate;

    // Bools
    public static bool GameStart;
    public static bool Early_Shift;
    public static bool Perfect_Shift;
    public static bool Late_Shift;
    public static bool Early_Prompt;
    public static bool Perfect_Prompt;
    public static bool Late_Prompt;
    // VFX
    public GameObject TireScreech;
    public GameObject Engine;
    Vector3 currentAngle;

    // Cameras
    public GameObject MainCamera;

    // Enemy_Cars
    public GameObject Enemy_Car;
    public GameObject[] Enemy_Cars;
    /// <summary>
    /// Index into Enemy_Cars of the single opponent left active in Awake. Outside the tutorial it
    /// must lie within the array's bounds.
    /// </summary>
    public static int Enemy_Index;

    Rigidbody _Rigidbody_Enemy;
    public bool GivePlayerBoost;
    public bool GiveEnemyDrag;
    /// <summary>
    /// Drag applied to the enemy's Rigidbody when a boost fires with GiveEnemyDrag set; Boost_Func
    /// then lowers it back to zero.
    /// </summary>
    public float Drag_Value = 0.25f;
    /// <summary>
    /// Motor power given to the player's car when a boost fires with GivePlayerBoost set.
    /// </summary>
    public float Boost_Value = 0.25f;
    Motor _Motor;
    string TimeToShow;
    /// <summary>
    /// Holds elapsed race seconds, not a start timestamp: Update adds deltaTime to it while
    /// TriggerSystem.Timer is true.
    /// </summary>
    float startTime;
    /// <summary>
    /// Captured in Start_Input before a perfect start can override the motor's power.
    /// </summary>
    public float initialEnginePower;

    // Destination
    public GameObject Destination;
    Distance_Calculator _DistanceCalculator;

    // Starting Animation
    public AudioSource _AS;
    public GameObject Starting_Anim;
    // Tutorial Variables
    public bool isToturial;
    public static bool ChangeGear;
    // Tire Smoke
    public GameObject tireSmoke;

    // Race Completed
    public static int RatePopUpCounter = 0;
    public static bool DontShowPop = false;
    public bool AI_Won = false;
    public GameObject reflection;
    public Vector3 reflection_position;
    public UnityStandardAssets.ImageEffects.MotionBlur motionBlur;
    
    void Awake()
    {
        GM = GetComponent<GameManager>();
        Update_Meter = false;
        GameOver = false;
        // TriggerSystem sets timeScale to 0 when a race ends, and that global value outlives the
        // scene, so it is restored here.
        Time.timeScale = 1f;
        _target = target;
        VM.SpawnVehicle(Car_Index);
        UC = uicontroller;
        UC.Txt_Chapter.text = Txt_Chapter;
        UC.Txt_LvlDescription.text = Txt_LvlDescription;
        UC.Txt_Task.text = Txt_Task;
        if (!isToturial)
        {
            for (int i = 0; i < Enemy_Cars.Length; i++)
            {
                Enemy_Cars[i].SetActive(false);
            }
            // After every enemy is switched off, only the one at Enemy_Index is turned back on. It
            // is detached from its parent so its movement no longer follows the parent's
            // transform.
            Enemy_Car = Enemy_Cars[Enemy_Index];
            Enemy_Car.transform.parent = null;
            Enemy_Car.SetActive(true);
            _Rigidbody_Enemy = Enemy_Car.GetComponent<Rigidbody>();
        }
	}

    public void giveReflection(){
    }

    void Start()
    {
        Screen.SetResolution(1024, 576, true);
        // An animator speed of 0 holds the start animation still until _Wait sets it back to 1
        // half a second later.
        Starting_Anim.GetComponent<Animator>().speed = 0;
        UC.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        _DistanceCalculator = GetComponent<Distance_Calculator>();
        opponentValues.player_Name = MainMenuController.opponentName;
        motionBlur = MainCamera.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>();
        StartCoroutine("_Wait");
    }

    IEnumerator _Wait()
    {
        yield return new WaitForSeconds(0.5f);
        Starting_Anim.GetComponent<Animator>().speed = 1;
        // Both cars are made kinematic so physics cannot move them before Start_Input releases
        // them. The distances to Destination recorded here give the Distance_Calculator each car's
        // full race length.
        VM.newVehicle.GetComponent<Rigidbody>().isKinematic = true;
        _DistanceCalculator.PlayerCar = VM.newVehicle;
        _DistanceCalculator.Player_TotalDistance = Vector3.Distance(VM.newVehicle.transform.position, Destination.transform.position);
        if (!isToturial)
        {
            _Rigidbody_Enemy.isKinematic = true;
            _DistanceCalculator.EnemyCar = Enemy_Car;
            _DistanceCalculator.Enemy_TotalDistance = Vector3.Distance(Enemy_Car.transform.position, Destination.transform.position);
        }
    }

    /// <summary>
    /// Defers UC.LevelComplete by wait seconds through LevelComplete_Co; levelFail does the same
    /// for UC.LevelFail.
    /// </summary>
    public void levelComplete(float wait)
    {
        StartCoroutine("LevelComplete_Co", wait);
    }

    public void levelFail(float wait)
    {
        StartCoroutine("LevelFail_Co", wait);
    }

    void Update()
    {
        // Blur grows linearly with speed; for example, a currentSpeed of 150 gives 0.5.
        motionBlur.blurAmount = (VM.currentSpeed / 300);
        // GameStart is one-shot. This block enables the camera follow, turns Engine off and
        // TireScreech on, hides the start bar and calls Start_Input, then clears the flag.
        if (GameStart)
        {
            MainCamera.transform.parent.parent.GetComponent<CameraControl>().enabled = true;
            Engine.SetActive(false);
            TireScreech.SetActive(true);
            UC.Start_Bar.SetActive(false);
            Start_Input();
            GameStart = false;
        }
        // Only one shift result is shown per frame: Early takes precedence over Perfect, and
        // Perfect over Late. Any flag left set is handled on a later frame.
        if (Early_Shift)
        {
            if (!UC.Early_Obj.activeInHierarchy)
            {
                UC.Early_Obj.SetActive(true);
            }
            Early_Shift = false;
        }
        else if (Perfect_Shift)
        {
            if (!UC.Perfect_Obj.activeInHierarchy)
            {
                UC.Perfect_Obj.SetActive(true);
            }
            Perfect_Shift = false;
        }
        else if (Late_Shift)
        {
            if (!UC.Late_Obj.activeInHierarchy)
            {
                UC.Late_Obj.SetActive(true);
            }
            Late_Shift = false;
        }
        // Start_Input raises Give_Boost after assigning _Inputs, and because it is called from the
        // GameStart block above, the boost applies in that same Update. The boost sets the enemy
        // drag that Boost_Func then decays, sets the player's motor power, and starts the input
        // script's Give_Boost coroutine and the camera effect.
        if (Give_Boost)
        {
            if (GiveEnemyDrag)
            {
                _Rigidbody_Enemy.drag = Drag_Value;
                StartCoroutine("Boost_Func");
            }
            if (GivePlayerBoost)
            {
                _Motor.power = Boost_Value;
            }
            _Inputs.StartCoroutine("Give_Boost");
            MainCamera.GetComponent<BoostCamera>().StartBoost();
            Give_Boost = false; 
        }
        // The green needle and perfect prompt show while Perfect_Prompt holds and the car is below
        // top gear. In the tutorial, the first such moment with ChangeGear set also shows
        // Gear_Prompt, then clears isToturial so it appears only once.
        if (Perfect_Prompt && CurrentGear < TotalGears)
        {
            if (isToturial && ChangeGear)
            {
                UC.Gear_Prompt.SetActive(true);
                ChangeGear = false;
                isToturial = false;
            }
            if (!UC.Shift_Perfect_Prompt.activeInHierarchy)
            {
                UC.needle.sprite = UC.needle_green;
                UC.Shift_Perfect_Prompt.SetActive(true);
            }
        }
        else if (!Perfect_Prompt && UC.Shift_Perfect_Prompt.activeInHierarchy)
        {
            UC.Shift_Perfect_Prompt.SetActive(false);
        }
        // An early prompt sets a blue needle and a late prompt a red one; each prompt object is
        // hidden again as soon as its flag drops.
        if (Early_Prompt)
        {
            if (!UC.Shift_Early_Prompt.activeInHierarchy && CurrentGear < TotalGears)
            {
                UC.needle.sprite = UC.needle_blue;
                UC.Shift_Early_Prompt.SetActive(true);
            }
        }
        else if (!Early_Prompt && UC.Shift_Early_Prompt.activeInHierarchy)
        {
            UC.Shift_Early_Prompt.SetActive(false);
        }
        if (Late_Prompt)
        {
            if (!UC.Shift_Late_Prompt.activeInHierarchy && CurrentGear < TotalGears)
            {
                UC.needle.sprite = UC.needle_red;
                UC.Shift_Late_Prompt.SetActive(true);
            }
        }
        else if (!Late_Prompt && UC.Shift_Late_Prompt.activeInHierarchy)
        {
            UC.Shift_Late_Prompt.SetActive(false);
        }
        if(TriggerSystem.Timer)
        {
            // Start_Input sets TriggerSystem.Timer, and the player's arrival at the finish trigger
            // clears it.
            startTime += Time.deltaTime;
            UC.Txt_TimerText.text = FormatTime(startTime);
        }
    }

    /// <summary>
    /// Besides formatting, this stores the time in playerValues.race_Time. Only seconds within the
    /// minute and hundredths are shown: 75.456 gives intTime 75, seconds 15, and fraction 7545.6 %
    /// 100 = 45.6, printed as "15 : 46".
    /// </summary>
    string FormatTime(float time)
    {
        playerValues.race_Time = time;
        int intTime = (int)time;
        int seconds = intTime % 60;

        float fraction = (time * 100);
        fraction = (fraction % 100);
        // A fraction above 99, such as 99.7, would round to "100" under the two-digit format, so
        // it is shown as 00 instead.
        if (fraction > 99)
        {
            fraction = 0;
        }

        string timeText = seconds.ToString("00") + " : " + fraction.ToString("00");

        return timeText;
    }

    /// <summary>
    /// Every 0.25 seconds, lowers the enemy's drag by 0.05, clamping at 0, and starts a fresh copy
    /// of itself until drag is no longer positive. A Drag_Value of 0.25 takes about five steps,
    /// roughly 1.25 seconds.
    /// </summary>
    IEnumerator Boost_Func()
    {
        yield return new WaitForSeconds(0.25f);
        if (_Rigidbody_Enemy.drag > 0)
        {
            _Rigidbody_Enemy.drag -= 0.05f;
            if (_Rigidbody_Enemy.drag < 0)
            {
                _Rigidbody_Enemy.drag = 0;
            }
            StartCoroutine("Boost_Func");
        }
        else
        {
            StopCoroutine("Boost_Func");
        }
    }

    void FixedUpdate()
    {
        // Once Start_Acc is set, the accelerator state is pushed to the car every physics step:
        // Acc_Down while pressed, Acc_Up otherwise.
        if (Start_Acc && Accelerate_Pressed)
        {
            _Inputs.Acc_Down();
        }
        else if (Start_Acc && !Accelerate_Pressed)
        {
            _Inputs.Acc_Up();
        }
        
        if (Update_Meter )
        {
            Rpm_Value = _Inputs.Engine.targetPitch;
            // The needle turns 80 degrees per unit of engine pitch, so a pitch of 1.5 targets -120
            // on z. LerpAngle with 0.1 covers a tenth of the remaining gap each step, so the
            // needle eases rather than jumps, while x and y drift back to 0.
            float angle = 8f * Rpm_Value * 10f;
            currentAngle = new Vector3(Mathf.LerpAngle(currentAngle.x, 0, Time.deltaTime),Mathf.LerpAngle(currentAngle.y, 0, Time.deltaTime),Mathf.LerpAngle(currentAngle.z, -angle, 0.1f));
            UC.Rpm_Needle.transform.eulerAngles = currentAngle;

            // The perfect-shift patch uses 8 degrees per unit of Early_Shift_Value; for example,
            // 10 gives -80 on z.
            float rotationvalue = 8f* _Inputs.Early_Shift_Value;
            UC.PerfectPatch.transform.eulerAngles = new Vector3(0, 0, -rotationvalue);
        }
    }
    /// <summary>
    /// Releases the race: fetches the player's input script, starts the timer, unfreezes both cars,
    /// swaps the accelerometer meter for the RPM meter and sets engine power.
    /// </summary>
    public void Start_Input()
    {
        Current_Car = VM.newVehicle;
        _Inputs = Current_Car.GetComponent<Car_Inputs_Custom>();
        Start_Acc = true;
        TriggerSystem.Timer = true;
        Current_Car.GetComponent<Rigidbody>().isKinematic = false;
        Current_Car.GetComponent<Rigidbody>().drag = 0;
        if (!isToturial)
        {
            Enemy_Car.GetComponent<AI_Controller>().raceCompleted = false;
            _Rigidbody_Enemy.isKinematic = false;
        }
        UC.Rpm_Meter.SetActive(true);
        UC.Acceleromter_Meter.SetActive(false);
        // The RPM needle starts from the accelerometer needle's angle, and currentAngle is seeded
        // from it so FixedUpdate's easing continues from there instead of jumping.
        UC.Rpm_Needle.transform.eulerAngles = UC.Acceleromter_Needle.transform.eulerAngles;
        currentAngle = UC.Rpm_Needle.transform.eulerAngles;
        Update_Meter = true;
        _Motor = Current_Car.GetComponentInChildren<GasMotor>();
        // The original power is saved first so a normal start can restore it; a perfect start
        // instead sets power to 1 and raises Give_Boost.
        initialEnginePower = _Motor.power;
        Current_Car.GetComponent<VehicleAssist>().enabled = true;
        UC.needle.sprite = UC.needle_blue;
        if (Perfect_Accelerate)
        {
             _Motor.power = 1;
             Give_Boost = true;
             Perfect_Accelerate = false;
             Current_Car.GetComponent<Car_Inputs_Custom>().StartCoroutine("_tireScreech");
		}
        else
        {
            _Motor.power = initialEnginePower;
        }
        if (Current_Car != null)
        {
            Current_Car.transform.Find("TireTrigger").gameObject.SetActive(false);
        }
        if (Enemy_Car != null)
        {
            Enemy_Car.transform.Find("TireTrigger").gameObject.SetActive(false);
        }
		MainCamera.GetComponentInParent<RandomLerp>().startLerp ();
    }

    public void GearUp()
    {
        // Gears run from 1 to TotalGears. With the default of 5, any call after the fourth from
        // first gear changes nothing.
        if (CurrentGear < TotalGears)
        {
            UC.needle.sprite = UC.needle_blue;
            CurrentGear += 1;
            _Inputs.GearUp();
        }
    }

    public void GearDown()
    {
        UC.needle.sprite = UC.needle_blue;
        _Inputs.GearDown();
    }

    public static void ChangeFoucs(GameObject Obj)
    {
        // Moving Obj under FocusPanel shows it along with the panel. The two-argument RemoveFocus
        // moves it back to ParentObj, while the one-argument overload only hides the panel.
        UC.FocusPanel.SetActive(true);
        Obj.transform.parent = UC.FocusPanel.transform;
    }
    public static void RemoveFocus(GameObject Obj)
    {
        UC.FocusPanel.SetActive(false);
    }
    public static void RemoveFocus(GameObject Obj, GameObject ParentObj)
    {
        UC.FocusPanel.SetActive(false);
        Obj.transform.parent = ParentObj.transform;
    }


    public static void Change_Task(string task)
    {
        UC.Txt_Task.text = task;
    }

    IEnumerator LevelComplete_Co(float wait)
    {
        yield return new WaitForSeconds(wait);
        UC.LevelComplete();
    }

    IEnumerator LevelFail_Co(float wait)
    {
        yield return new WaitForSeconds(wait);
        UC.LevelFail();
    }

    public static void AreaUnAvailable()
    {
        UC.Restrict_();
    }

    /// <summary>
    /// Static fields keep their values across scene loads, so this puts many race flags and the
    /// timer switch back to false or zero.
    /// </summary>
    public static void Reset()
    {
        Accelerate_Speed = 0;
        Brake_Speed = 0;
        Reverse_Speed = 0;
        Continous_Acc = false;
        GameOver = false;
        Give_Boost = false;
        Update_Meter = false;
        GameStart = false;
        Early_Shift = false;
        Perfect_Shift = false;
        Late_Shift = false;
        Perfect_Prompt = false;
        Late_Prompt = false;
        ChangeGear = false;
        TriggerSystem.Timer = false;
    }
}
