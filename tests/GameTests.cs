/*
 * Tests for the garage, race, tutorial and helper scripts, driven by loading a scene and stepping
 * the player loop by hand rather than in real time. Each test loads a scene, calls the same public
 * methods a button or trigger would, steps the loop for set times, and then checks UI objects, car
 * physics, static flags and PlayerPrefs. Much of the game state is static on GameManager and
 * TriggerSystem. The constructor therefore resets it before every test, and parallel runs are
 * switched off so no two tests share that state at once. Launch, Until and Drive are the shared
 * steps that most tests build on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The checks read and write static state, so these tests only hold when run one after another.
/// </summary>
public class GameTests
{
    /// <summary>
    /// This is a property rather than a field, so each use reads UIController.UC afresh after
    /// whichever scene the test last loaded.
    /// </summary>
    static UIController UC { get { return UIController.UC; } }

    public GameTests()
    {
        // xUnit creates a new instance for every test, so this runs before each one and clears the
        // static flags left by the test before.
        GameManager.Reset();
    }

    // Loads the scene, lets the starting animation run, holds the pedal and presses the start bar
    static GameManager Launch(string scene = "race")
    {
        Scenes.Load(scene);
        PlayerLoop.Run(1);
        UC.Accelerate(true);
        UC.Race_Start();
        // One step lets the start press take effect before the caller begins its checks.
        PlayerLoop.Step();
        return GameManager.GM;
    }

    /// <summary>
    /// Steps until the condition holds, then asserts it, so a timeout fails the test. The cap is
    /// seconds*50 steps: 30 gives at most 1500 steps.
    /// </summary>
    static void Until(Func<bool> condition, float seconds = 30)
    {
        for (int i = 0; i < seconds * 50 && !condition(); i++)
        {
            PlayerLoop.Step();
        }
        Assert.True(condition());
    }

    /// <summary>
    /// Tests create objects inactive when they need to see a script switch them on.
    /// </summary>
    static GameObject Make(string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        return go;
    }

    static bool Interactable(string button)
    {
        return GameObject.Find(button).GetComponent<Button>().interactable;
    }

    /// <summary>
    /// The unlocked count is stored before the scene loads, because the garage reads it when it
    /// opens. With 1 it opens on the first car; with 2 it opens at x -10.
    /// </summary>
    static Car_Selection Garage(int unlocked)
    {
        PlayerPrefs.SetInt("Cars", unlocked);
        Scenes.Load("garage");
        return GameObject.Find("Garage").GetComponent<Car_Selection>();
    }

    [Fact]
    public void Garage_browsing_moves_the_row_and_runs_the_stats_over_a_second()
    {
        Car_Selection garage = Garage(1);
        Assert.False(Interactable("Previous_Btn"));
        PlayerLoop.Run(1);
        garage.Next_Car();
        PlayerLoop.Run(0.5f);
        // The row moves 10 units per car, so the second car sits at x -10 and the third at -20.
        // Halfway through the second, the top-speed bar is near 0.6.
        Assert.Equal(-10, garage.transform.localPosition.x, 2);
        Assert.InRange(garage._topSpeed.fillAmount, 0.58f, 0.62f);
        PlayerLoop.Run(0.6f);
        Assert.Equal(0.6f, garage._acceleration.fillAmount, 2);
        garage.Next_Car_NN();
        PlayerLoop.Run(0.4f);
        Assert.Equal(-20, garage.transform.localPosition.x, 2);
        // The third car is the last one, so Next is off there. Previous is off on the first car
        // and back on at x -10.
        Assert.False(Interactable("Next_Btn"));
        garage.Previous_Car();
        PlayerLoop.Run(0.4f);
        Assert.Equal(-10, garage.transform.localPosition.x, 2);
        Assert.True(Interactable("Previous_Btn"));
    }

    [Fact]
    public void Garage_opens_on_the_last_unlocked_car_and_selects_only_unlocked_ones()
    {
        Car_Selection garage = Garage(2);
        // With two cars unlocked, the garage opens on index 1. Select_Car stores that index, and
        // the locked third car cannot be selected.
        Assert.Equal(-10, garage.transform.localPosition.x, 2);
        Assert.True(Interactable("SelectCar_Btn"));
        garage.Select_Car();
        Assert.Equal(1, GameManager.Car_Index);
        garage.Next_Car();
        Assert.False(Interactable("SelectCar_Btn"));
    }

    [Fact]
    public void Race_set_up_shows_the_chosen_car_and_opponent_and_holds_both()
    {
        GameManager.Car_Index = 2;
        GameManager.Enemy_Index = 1;
        Scenes.Load("race");
        GameManager gm = GameManager.GM;
        // Only the car at Car_Index 2 is active; the others are hidden.
        Assert.Equal(new[] { false, false, true }, Array.ConvertAll(gm.VM.vehicles, car => car.activeSelf));
        Assert.Equal("Chapter 1", UC.Txt_Chapter.text);
        Assert.Equal(gm.Txt_Task, UC.Txt_Task.text);
        Assert.Same(gm.Enemy_Cars[1], gm.Enemy_Car);
        Assert.False(gm.Enemy_Cars[0].activeSelf);
        Assert.True(UC.FadePanel.activeSelf);
        Assert.Equal(0, gm.Starting_Anim.GetComponent<Animator>().speed);
        PlayerLoop.Run(0.6f);
        Assert.Equal(1, gm.Starting_Anim.GetComponent<Animator>().speed);
        Assert.True(gm.VM.newVehicle.GetComponent<Rigidbody>().isKinematic && gm.Enemy_Car.GetComponent<Rigidbody>().isKinematic);
        // The opponent's course is 400 long, and the progress bar checks below use the same
        // length.
        Assert.Equal(400, gm.GetComponent<Distance_Calculator>().Enemy_TotalDistance, 0);
        // Puts the static Enemy_Index back to 0 for the tests that follow.
        GameManager.Enemy_Index = 0;
    }

    [Fact]
    public void Race_start_releases_both_cars_and_starts_the_timer_and_camera()
    {
        GameManager gm = Launch();
        Assert.False(UC.Start_Bar.activeSelf);
        Assert.True(UC.Rpm_Meter.activeSelf && !UC.Acceleromter_Meter.activeSelf);
        Assert.True(TriggerSystem.Timer);
        Assert.True(gm.MainCamera.transform.parent.parent.GetComponent<CameraControl>().enabled);
        Vector3 rig = gm.MainCamera.transform.parent.localPosition;
        PlayerLoop.Run(1);
        // After one second both released cars have moved more than 5 along z.
        Assert.True(gm.Enemy_Car.transform.position.z > 5 && gm.Current_Car.transform.position.z > 5);
        Assert.NotEqual(rig, gm.MainCamera.transform.parent.localPosition);
    }

    [Fact]
    public void Perfect_launch_boosts_the_player_at_once()
    {
        Scenes.Load("race");
        // The flag is set before Race_Start and without Launch, so the boost comes from the launch
        // alone and not from holding the pedal.
        GameManager.GM.Perfect_Accelerate = true;
        UC.Race_Start();
        PlayerLoop.Step();
        Assert.Equal(GameManager.GM.Boost_Value, GameManager.GM.Current_Car.GetComponentInChildren<GasMotor>().power);
        Assert.True(GameManager.GM.tireSmoke.activeSelf);
    }

    [Fact]
    public void Driving_shows_the_pitch_and_judges_each_shift_early_perfect_or_late()
    {
        GameManager gm = Launch();
        GasMotor engine = gm.Current_Car.GetComponentInChildren<GasMotor>();
        // Only 0.2 s into first gear the pitch is still low, so the early prompt and blue needle
        // show.
        PlayerLoop.Run(0.2f);
        Assert.True(UC.Shift_Early_Prompt.activeSelf);
        Assert.Same(UC.needle_blue, UC.needle.sprite);
        gm.GearUp();
        PlayerLoop.Step();
        Assert.True(UC.Early_Obj.activeSelf);
        Until(() => GameManager.Perfect_Prompt);
        PlayerLoop.Step();
        Assert.Same(UC.needle_green, UC.needle.sprite);
        gm.GearUp();
        PlayerLoop.Step();
        Assert.True(UC.Perfect_Obj.activeSelf);
        Until(() => GameManager.Late_Prompt);
        PlayerLoop.Run(1);
        // The needle turns -80 degrees per unit of GasMotor.targetPitch, which is speed along z
        // divided by 10 m/s times the gear. A pitch of 0.5 gives -40.
        Assert.Equal(-80 * engine.targetPitch, UC.Rpm_Needle.transform.eulerAngles.z, 0);
        Assert.True(UC.Shift_Late_Prompt.activeSelf);
        Assert.Same(UC.needle_red, UC.needle.sprite);
        gm.GearUp();
        PlayerLoop.Step();
        Assert.True(UC.Late_Obj.activeSelf);
        float speed = gm.VM.currentSpeed;
        UC.Accelerate(false);
        PlayerLoop.Run(0.5f);
        // GasMotor only adds speed while the throttle is on, so with the pedal up the speed holds
        // for half a second.
        Assert.Equal(speed, gm.VM.currentSpeed, 0);
    }

    [Fact]
    public void No_shift_past_the_top_gear_and_none_below_the_first()
    {
        GameManager gm = Launch();
        GasMotor engine = gm.Current_Car.GetComponentInChildren<GasMotor>();
        gm.GearDown();
        Assert.Equal(1, engine.gear);
        // Six presses try to go past the top gear, and the gear stops at TotalGears. GearDown from
        // first gear stays at 1.
        for (int i = 0; i < 6; i++)
        {
            gm.GearUp();
        }
        Assert.Equal(gm.TotalGears, engine.gear);
    }

    [Fact]
    public void Perfect_shift_boosts_the_player_and_drags_the_opponent_for_a_while()
    {
        GameManager gm = Launch();
        GasMotor engine = gm.Current_Car.GetComponentInChildren<GasMotor>();
        Until(() => GameManager.Perfect_Prompt);
        gm.GearUp();
        PlayerLoop.Step();
        Assert.Equal(gm.Boost_Value, engine.power);
        Assert.Equal(gm.Drag_Value, gm.Enemy_Car.GetComponent<Rigidbody>().drag);
        Assert.True(gm.MainCamera.GetComponent<BoostCamera>().Boost_Effect.activeSelf);
        PlayerLoop.Run(1.5f);
        // Partway through, the opponent's drag is easing back. By three seconds the power is back
        // to initialEnginePower and the drag is 0.
        Assert.InRange(gm.Enemy_Car.GetComponent<Rigidbody>().drag, 0.15f, 0.35f);
        PlayerLoop.Run(1.5f);
        Assert.Equal(gm.initialEnginePower, engine.power);
        Assert.Equal(0, gm.Enemy_Car.GetComponent<Rigidbody>().drag, 3);
    }

    [Fact]
    public void Race_display_shows_the_timer_the_progress_and_blur_with_speed()
    {
        GameManager gm = Launch();
        PlayerLoop.Run(1.23f);
        // After 1.23 s the timer reads one second and a two-digit fraction starting with 2.
        Assert.Matches(@"^01 : 2\d$", UC.Txt_TimerText.text);
        Distance_Calculator bars = gm.GetComponent<Distance_Calculator>();
        Assert.InRange(bars.Player_Bar.fillAmount, 0.005f, 0.1f);
        // The bar fills with the share of the 400 covered. An opponent at z 100 gives 1 - 300/400
        // = 0.25.
        Assert.Equal(1 - (400 - gm.Enemy_Car.transform.position.z) / 400, bars.Enemy_Bar.fillAmount, 2);
        // The blur equals the speed in km/h over 300, so 150 km/h gives 0.5.
        Assert.Equal(gm.VM.currentSpeed / 300, gm.MainCamera.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().blurAmount, 3);
    }

    // Shifts in the window, or always early, and drives over the line
    static GameManager Drive(bool perfect, string scene = "race")
    {
        GameManager gm = Launch(scene);
        while (!GameManager.GameOver)
        {
            // A non-perfect run shifts once targetPitch passes 0.5, which is half the gear's top
            // speed. In gear 2 that is past 10 m/s, which lands before the window.
            Until(() => GameManager.GameOver || (perfect ? GameManager.Perfect_Prompt : gm.Current_Car.GetComponentInChildren<GasMotor>().targetPitch > 0.5f));
            gm.GearUp();
            PlayerLoop.Step();
        }
        return gm;
    }

    [Fact]
    public void Finishing_first_completes_the_level_and_brakes_the_car()
    {
        GameManager gm = Drive(true);
        Assert.False(gm.AI_Won);
        Assert.False(UC.InGame.activeSelf || UC.Meter.activeSelf || TriggerSystem.Timer);
        // The panel shows one step after the finish.
        PlayerLoop.Step();
        Assert.True(UC.LevelComplete_Panel.activeSelf);
        UC.Accelerate(false);
        // Coasting with the pedal up for eight seconds must bring the car below 1 km/h.
        PlayerLoop.Run(8);
        Assert.InRange(gm.VM.currentSpeed, 0, 1);
    }

    [Fact]
    public void Finishing_behind_the_opponent_fails_the_level_and_pauses_the_game()
    {
        GameManager gm = Drive(false);
        Assert.True(gm.AI_Won);
        PlayerLoop.Step();
        Assert.True(UC.LevelFail_Panel.activeSelf && !UC.LevelComplete_Panel.activeSelf);
        PlayerLoop.Run(1.1f);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Tutorial_has_no_opponent_prompts_the_gear_and_ends_on_its_panel()
    {
        // The tutorial flag starts at 0, and finishing the tutorial stores 1.
        PlayerPrefs.SetInt("Tutorial_", 0);
        GameManager gm = Drive(true, "tutorial");
        Assert.Null(gm.Enemy_Car);
        Assert.Null(GameObject.Find("Opponents"));
        Assert.True(UC.Gear_Prompt.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial_", 0));
        // The panel must appear within 2.1 s, which is at most 105 steps.
        Until(() => UC.Toturial_level.activeSelf, 2.1f);
        Assert.Equal(0, Time.timeScale);
    }

    static GameObject Obstacle(float x)
    {
        GameObject obstacle = new GameObject("Obstacle");
        // Each obstacle sits at z 10 on the strip. Only its x differs, 0 or 4.
        obstacle.transform.localPosition = new Vector3(x, 0, 10);
        obstacle.AddComponent<Collider>();
        return obstacle;
    }

    [Fact]
    public void Track_objects_answer_the_player_only()
    {
        // Each pass swaps the two obstacles' x. The test expects the one at x 0 to answer and the
        // one at x 4 to stay silent.
        foreach (bool playerHitsRestrict in new[] { true, false })
        {
            Launch();
            GameObject prompt = Make("Prompt", false);
            Obstacle(playerHitsRestrict ? 0 : 4).AddComponent<RestrictTrigger>();
            Obstacle(playerHitsRestrict ? 4 : 0).AddComponent<OnCollision>().Prompt = prompt;
            PlayerLoop.Run(3);
            Assert.Equal(playerHitsRestrict, UC.Restrict_Panel.activeSelf);
            Assert.Equal(!playerHitsRestrict, prompt.activeSelf);
        }
    }

    [Fact]
    public void Story_text_types_letter_by_letter_then_fades_and_wins()
    {
        Scenes.Load("race");
        AutoType story = new GameObject("Story").AddComponent<AutoType>();
        story.txt = UC.Txt_Task;
        story.story = new[] { "Go", "Win" };
        story.WinTrigger = true;
        story.Fade_Obj = Make("Fade", false);
        PlayerLoop.Step();
        // The first step types one letter. After the last line the text is cleared, the fade
        // object is shown, and a step later the level is complete.
        Assert.Equal("G", story.txt.text);
        Until(() => story.txt.text == "Go");
        Until(() => story.txt.text == "W");
        Until(() => story.Fade_Obj.activeSelf);
        Assert.Equal("", story.txt.text);
        PlayerLoop.Step();
        Assert.True(UC.LevelComplete_Panel.activeSelf);

        GameObject lines = Make("Lines", false);
        Text text = lines.AddComponent<Text>();
        lines.AddComponent<AutoType_Org>().story = new[] { "A", "B" };
        lines.SetActive(true);
        PlayerLoop.Run(0.2f);
        // Each line is followed by a space and a newline, and disabling the object empties the
        // text.
        Assert.Equal("A \nB \n", text.text);
        lines.SetActive(false);
        Assert.Equal("", text.text);
    }

    [Fact]
    public void Fade_swaps_the_objects_between_fading_in_and_out_and_AutoObject_acts_after_its_time()
    {
        Scenes.Load("garage");
        Fade fade = Make("Fade").AddComponent<Fade>();
        fade.FadeIn = Make("In");
        fade.FadeOut = Make("Out");
        fade.ObjectsToActivate = new[] { Make("Shown", false) };
        fade.ObjectsToDeactivate = new[] { Make("Hidden") };
        PlayerLoop.Step();
        // At first the fade-in object shows and the swap has not happened. After two seconds the
        // swap is done, and about two seconds after that the fade switches itself off.
        Assert.True(fade.FadeIn.activeSelf && !fade.FadeOut.activeSelf && !fade.ObjectsToActivate[0].activeSelf);
        PlayerLoop.Run(2);
        Assert.True(!fade.FadeIn.activeSelf && fade.FadeOut.activeSelf && fade.ObjectsToActivate[0].activeSelf && !fade.ObjectsToDeactivate[0].activeSelf);
        PlayerLoop.Run(2.1f);
        Assert.False(fade.gameObject.activeSelf);

        AutoObject show = Make("Show").AddComponent<AutoObject>();
        show.Object = Make("Target", false);
        show.Active = true;
        show.Time = 0.5f;
        AutoObject hide = Make("Hide").AddComponent<AutoObject>();
        hide.Object = Make("Other");
        hide.Time = 0.5f;
        hide.Deactivate_This = true;
        // Both act after 0.5 s: nothing yet at 0.4 s, everything at 0.6 s. Deactivate_This also
        // hides the helper itself.
        PlayerLoop.Run(0.4f);
        Assert.False(show.Object.activeSelf);
        PlayerLoop.Run(0.2f);
        Assert.True(show.Object.activeSelf && show.gameObject.activeSelf);
        Assert.False(hide.Object.activeSelf || hide.gameObject.activeSelf);
    }

    [Fact]
    public void Sounds_fade_out_play_at_their_volume_and_spray_toggles()
    {
        AudioSource screech = Launch().TireScreech.GetComponent<AudioSource>();
        PlayerLoop.Run(1);
        // The screech is near half volume after one second and silent about a second later.
        Assert.InRange(screech.volume, 0.45f, 0.55f);
        PlayerLoop.Run(1.1f);
        Assert.Equal(0, screech.volume);

        SoundManager sounds = Make("Sounds").AddComponent<SoundManager>();
        sounds.AK47 = Make("AK47").AddComponent<AudioSource>();
        sounds.Spray = Make("Spray").AddComponent<AudioSource>();
        sounds.AKSound(0.6f);
        Assert.True(sounds.AK47.isPlaying && sounds.AK47.volume == 0.6f);
        sounds.SpraySound();
        Assert.True(sounds.Spray.isPlaying);
        // A second call stops the spray, so SpraySound toggles it.
        sounds.SpraySound();
        Assert.False(sounds.Spray.isPlaying);
    }

    [Fact]
    public void Tutorial_helpers_move_focus_and_change_the_task()
    {
        Scenes.Load("tutorial");
        GameObject pedal = UC.InGame;
        // Focus re-parents the object under the focus panel. RemoveFocus hides the panel, and with
        // a second argument it moves the object there.
        GameManager.ChangeFoucs(pedal);
        Assert.True(UC.FocusPanel.activeSelf);
        Assert.Same(UC.FocusPanel.transform, pedal.transform.parent);
        GameManager.RemoveFocus(pedal);
        Assert.False(UC.FocusPanel.activeSelf);
        GameManager.RemoveFocus(pedal, UC.Meter);
        Assert.Same(UC.Meter.transform, pedal.transform.parent);
        GameManager.Change_Task("Shift now");
        Assert.Equal("Shift now", UC.Txt_Task.text);
    }

    [Fact]
    public void Reset_clears_the_race_state()
    {
        Launch();
        // The flags are set by hand so that Reset has something to clear.
        GameManager.Give_Boost = GameManager.Perfect_Shift = GameManager.ChangeGear = true;
        GameManager.Reset();
        Assert.False(GameManager.Update_Meter || GameManager.Give_Boost || GameManager.Perfect_Shift || GameManager.ChangeGear || TriggerSystem.Timer);
    }
}
