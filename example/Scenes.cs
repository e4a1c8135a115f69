// Builds the game's scenes in code, as the editor's scene files would: the objects, their components and field values.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Every object here comes from Make, so it is listed both in Objects and in PlayerLoop's list, and
/// each Load builds its scene from nothing.
/// </summary>
public static class Scenes
{
    // Every object of the scene, parents before their children
    public static readonly List<GameObject> Objects = new List<GameObject>();

    public static void Load(string scene)
    {
        // The name is checked before anything is unloaded, so an unknown name throws while the
        // current scene stays in place; Program prints the message and carries on.
        if (scene != "garage" && scene != "race" && scene != "tutorial")
        {
            throw new ArgumentException("no scene " + scene);
        }
        // The engine's objects, coroutines and contacts are cleared first, then this list, so no
        // object of the old scene is found, updated or shown afterwards.
        PlayerLoop.Unload();
        Objects.Clear();
        if (scene == "garage")
        {
            Garage();
        }
        else
        {
            // "race" and "tutorial" build the same scene; the flag changes the texts and the drag,
            // and decides whether opponents exist.
            Race(scene == "tutorial");
        }
        // One frame runs at once, so the new scene's active behaviours have had Awake, OnEnable,
        // Start, one FixedUpdate and one Update before the next command.
        PlayerLoop.Step();
    }

    static void Garage()
    {
        Car_Selection garage = Make("Garage").AddComponent<Car_Selection>();
        garage.Distance = 10;
        garage.Cars = new[] { Make("Car0", garage.gameObject), Make("Car1", garage.gameObject), Make("Car2", garage.gameObject) };
        garage.Next_Btn = Make("Next_Btn").AddComponent<Button>().gameObject;
        garage.Previous_Btn = Make("Previous_Btn").AddComponent<Button>().gameObject;
        garage.SelectCar_Btn = Make("SelectCar_Btn").AddComponent<Button>().gameObject;
        garage.topSpeed = new[] { 0.5f, 0.7f, 0.9f };
        garage.handling = new[] { 0.8f, 0.6f, 0.7f };
        garage.acceleration = new[] { 0.4f, 0.6f, 0.9f };
        garage._topSpeed = Bar("TopSpeed", null);
        garage._handling = Bar("Handling", null);
        garage._acceleration = Bar("Acceleration", null);
    }

    static void Race(bool tutorial)
    {
        GameManager gm = Make("GameManager").AddComponent<GameManager>();
        // Distance_Calculator shares the GameManager object. Only its bars are set here, so its
        // Update changes neither bar until PlayerCar or EnemyCar is set.
        Distance_Calculator distances = gm.gameObject.AddComponent<Distance_Calculator>();
        gm.isToturial = tutorial;
        gm.playerValues = new racerValues();
        gm.opponentValues = new racerValues();
        gm.Txt_Chapter = tutorial ? "Tutorial" : "Chapter 1";
        gm.Txt_LvlDescription = "Quarter mile against one opponent";
        gm.Txt_Task = "Hold the pedal and shift in the green";
        gm.GivePlayerBoost = true;
        // Only the full race gives the opponents drag; the tutorial has no opponents at all.
        gm.GiveEnemyDrag = !tutorial;
        gm.Boost_Value = 1.5f;
        gm.Drag_Value = 0.5f;

        GameObject canvas = Make("Canvas");
        UIController ui = gm.uicontroller = canvas.AddComponent<UIController>();
        ui.Txt_Chapter = Label("Chapter", canvas);
        ui.Txt_LvlDescription = Label("Description", canvas);
        ui.Txt_Task = Label("Task", canvas);
        ui.FadePanel = Feedback("FadePanel", canvas, 1);
        ui.FadePanel.AddComponent<EasyTween>();
        ui.Start_Bar = Make("Start_Bar", canvas);
        ui.InGame = Make("InGame", canvas);
        // The timer and both progress bars are children of InGame, so they are active in the
        // hierarchy only while InGame is.
        ui.Txt_TimerText = Label("Timer", ui.InGame);
        distances.Player_Bar = Bar("Player_Bar", ui.InGame);
        distances.Enemy_Bar = Bar("Enemy_Bar", ui.InGame);
        ui.Meter = Make("Meter", canvas);
        ui.Acceleromter_Meter = Make("Acceleromter_Meter", ui.Meter);
        ui.Acceleromter_Needle = Make("Acceleromter_Needle", ui.Acceleromter_Meter);
        // Rpm_Meter starts hidden; its needle and PerfectPatch are active themselves but stay out
        // of the hierarchy until the meter is shown.
        ui.Rpm_Meter = Hidden("Rpm_Meter", ui.Meter);
        ui.Rpm_Needle = Make("Rpm_Needle", ui.Rpm_Meter);
        ui.needle = ui.Rpm_Needle.AddComponent<Image>();
        ui.PerfectPatch = Make("PerfectPatch", ui.Rpm_Meter);
        ui.needle_blue = new Sprite();
        ui.needle_green = new Sprite();
        ui.needle_red = new Sprite();
        // The three prompts stay hidden until shown. The Early, Perfect and Late objects are
        // Feedback objects, so each hides again one second after it appears.
        ui.Shift_Early_Prompt = Hidden("Shift_Early_Prompt", canvas);
        ui.Shift_Perfect_Prompt = Hidden("Shift_Perfect_Prompt", canvas);
        ui.Shift_Late_Prompt = Hidden("Shift_Late_Prompt", canvas);
        ui.Early_Obj = Feedback("Early", canvas, 1);
        ui.Perfect_Obj = Feedback("Perfect", canvas, 1);
        ui.Late_Obj = Feedback("Late", canvas, 1);
        ui.Gear_Prompt = Hidden("Gear_Prompt", canvas);
        ui.FocusPanel = Hidden("FocusPanel", canvas);
        ui.Toturial_level = Hidden("Toturial_level", canvas);
        ui.LevelComplete_Panel = Hidden("LevelComplete_Panel", canvas);
        ui.LevelFail_Panel = Hidden("LevelFail_Panel", canvas);
        ui.Restrict_Panel = Hidden("Restrict_Panel", canvas);

        gm.VM = Make("Cars").AddComponent<VehicleMenu>();
        gm.VM.gameObject.AddComponent<Selected_Car>();
        gm.VM.vehicles = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject car = gm.VM.vehicles[i] = Car("Car" + i, gm.VM.gameObject, 0, "Player");
            // GetComponentInChildren searches the car first and then its children, so it finds the
            // GasMotor on the Engine child.
            car.AddComponent<Car_Inputs_Custom>().Engine = car.GetComponentInChildren<GasMotor>();
            // A disabled behaviour still gets Awake, but no OnEnable, Start or updates until it is
            // enabled.
            car.AddComponent<VehicleAssist>().enabled = false;
            car.AddComponent<CustomFollowAI>();
        }
        gm.target = Make("Lane").transform;
        if (!tutorial)
        {
            GameObject opponents = Make("Opponents");
            // Both opponents sit at x 4 under Opponents, beside the player cars at x 0, and their
            // bodies are tagged AI.
            gm.Enemy_Cars = new[] { Car("Opponent0", opponents, 4, "AI"), Car("Opponent1", opponents, 4, "AI") };
            foreach (GameObject car in gm.Enemy_Cars)
            {
                car.AddComponent<AI_Controller>().Engine = car.GetComponentInChildren<GasMotor>();
                car.AddComponent<FollowAI>();
            }
        }

        GameObject cameraRoot = Make("CameraRoot");
        cameraRoot.AddComponent<CameraControl>().enabled = false;
        GameObject rig = Make("CameraRig", cameraRoot);
        rig.AddComponent<RandomLerp>().Positions = new[] { new Vector3(-3, 2, -6), new Vector3(3, 2, -6), new Vector3(0, 3, -9) };
        gm.MainCamera = Make("MainCamera", rig);
        gm.MainCamera.AddComponent<MotionBlur>();
        gm.MainCamera.AddComponent<BoostCamera>().Boost_Effect = Feedback("Boost_Effect", gm.MainCamera, 2);

        GameObject finish = Make("FinishLine", null, 2, 400);
        Collider line = finish.AddComponent<Collider>();
        line.isTrigger = true;
        // The finish box is 20 wide and 1 deep. A body 2 wide and 4 long overlaps it when its
        // centre is within 11 of x 2 and within 2.5 of z 400, so cars at x 0 and at x 4 both cross
        // it.
        line.size = new Vector3(20, 5, 1);
        TriggerSystem trigger = finish.AddComponent<TriggerSystem>();
        trigger.GM = gm;
        trigger.isToturial = tutorial;
        trigger.ObjectsToActivate = new GameObject[0];
        trigger.ObjectsToDeactivate = new GameObject[0];
        gm.Destination = Make("Destination", null, 2, 400);

        // TireScreech and TireSmoke start hidden, while the engine sound starts playing at once.
        gm.TireScreech = Hidden("TireScreech", null);
        gm.TireScreech.AddComponent<AudioSource>();
        gm.TireScreech.AddComponent<Audio_SoundLerp>();
        gm.Engine = Make("Engine_Sound");
        gm.Engine.AddComponent<AudioSource>().Play();
        gm.tireSmoke = Hidden("TireSmoke", null);
        gm.Starting_Anim = Make("Starting_Anim");
        gm.Starting_Anim.AddComponent<Animator>();
    }

    /// <summary>
    /// Builds a named object at local (x, 0, z) under parent, or at top level when parent is null,
    /// and adds it to Objects.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        // Setting parent turns the new object's world origin into a local offset; the next line
        // overwrites that offset, so x and z always end up relative to the parent.
        go.transform.parent = parent == null ? null : parent.transform;
        go.transform.localPosition = new Vector3(x, 0, z);
        Objects.Add(go);
        return go;
    }

    static GameObject Hidden(string name, GameObject parent)
    {
        GameObject go = Make(name, parent);
        go.SetActive(false);
        return go;
    }

    // A hidden object that hides itself again some seconds after it is shown
    static GameObject Feedback(string name, GameObject parent, float seconds)
    {
        GameObject go = Hidden(name, parent);
        AutoObject auto = go.AddComponent<AutoObject>();
        auto.Time = seconds;
        auto.Deactivate_This = true;
        return go;
    }

    static Text Label(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    static Image Bar(string name, GameObject parent)
    {
        // An Image starts full, so each bar is set empty here.
        Image bar = Make(name, parent).AddComponent<Image>();
        bar.fillAmount = 0;
        return bar;
    }

    /// <summary>
    /// A car is a root object with a kinematic Rigidbody. It has a Body child carrying the tag and
    /// a 2 by 1 by 4 collider, a TireTrigger child, and an Engine child holding the GasMotor.
    /// </summary>
    static GameObject Car(string name, GameObject parent, float x, string tag)
    {
        GameObject car = Make(name, parent, x);
        car.AddComponent<Rigidbody>().isKinematic = true;
        GameObject body = Make("Body", car);
        body.tag = tag;
        body.AddComponent<Collider>().size = new Vector3(2, 1, 4);
        Make("TireTrigger", car);
        Make("Engine", car).AddComponent<GasMotor>();
        return car;
    }
}
