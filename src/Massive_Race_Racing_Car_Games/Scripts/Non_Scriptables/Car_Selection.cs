/*
 * Drives a horizontal car carousel in a selection menu. The cars are placed Distance apart along
 * local x, and this object is shifted by one Distance per step so that a different car sits in
 * view. Awake reads the count of unlocked cars from PlayerPrefs, and Start uses it to jump
 * straight to the last unlocked car. Each step through Next_Car, Next_Car_NN or Previous_Car
 * updates CurrentIndex, the arrow buttons, the select button, and the start and end values that
 * Update lerps the three stat bars between over one second. Select_Car stores CurrentIndex in the
 * static GameManager.Car_Index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Car_Selection : MonoBehaviour
{

    /// <summary>
    /// Spacing between neighbouring cars on local x. Each step moves this object by exactly this
    /// amount, so it must match the layout done in Start.
    /// </summary>
    public float Distance;
    /// <summary>
    /// Index of the car in view. Cars, topSpeed, handling and acceleration are all indexed by it.
    /// </summary>
    private int CurrentIndex = 0;
    public GameObject[] Cars;

    public GameObject Next_Btn;
    public GameObject Previous_Btn;
    public GameObject SelectCar_Btn;

    /// <summary>
    /// Count of unlocked cars read from PlayerPrefs. Cars with an index below it can be selected,
    /// so a value of 3 unlocks indices 0 to 2.
    /// </summary>
    private int Unlocked_Index;
    /// <summary>
    /// Set by _Wait for 0.3 seconds after each step so that repeated presses are ignored.
    /// </summary>
    private bool inTransition;

    /// <summary>
    /// Per-car stat values that are used directly as Image fill amounts, so they are expected to
    /// lie between 0 and 1.
    /// </summary>
    public float[] topSpeed;
    public float[] handling;
    public float[] acceleration;
    public Image _topSpeed, _handling, _acceleration;
    /// <summary>
    /// True while Update is animating the stat bars. StartLerp sets it and Update clears it.
    /// </summary>
    public bool isLerping;
    public float _initialTopSpeedFillAmount;
    public float _finalTopSpeedFillAmount;
    public float _initialHandlingFillAmount;
    public float _finalHandlingFillAmount;
    public float _initialAccelerationFillAmount;
    public float _finalAccelerationHandlingFillAmount;

    public float currentTime;

    /// <summary>
    /// Restarts the bar animation from the initial toward the final fill amounts. Callers set those
    /// six fields before calling it.
    /// </summary>
    void StartLerp()
    {
        currentTime = 0f;
        isLerping = true;
    }


    private void Update()
    {
        if (isLerping)
        {
            currentTime += Time.deltaTime;

            // The animation lasts one second, so elapsed seconds serve as the lerp fraction.
            // Mathf.Lerp clamps the fraction, so a frame that overshoots still lands exactly on
            // the final amounts.
            float _percentageComplete = (currentTime / 1);

            _topSpeed.fillAmount = Mathf.Lerp(_initialTopSpeedFillAmount, _finalTopSpeedFillAmount, _percentageComplete);
            _handling.fillAmount = Mathf.Lerp(_initialHandlingFillAmount, _finalHandlingFillAmount, _percentageComplete);
            _acceleration.fillAmount = Mathf.Lerp(_initialAccelerationFillAmount, _finalAccelerationHandlingFillAmount, _percentageComplete);
            // Stops the animation once the end is reached, so later frames no longer write the
            // fill amounts.
            if (_percentageComplete >= 1)
            {
                isLerping = false;
            }
        }
    }


    void Awake()
    {
        // Defaults to 1, so the first car is unlocked when nothing has been saved.
        Unlocked_Index = PlayerPrefs.GetInt("Cars", 1);
    }

    void Start()
    {
        for (int i = 0; i < Cars.Length; i++)
        {
            // Car i sits at Distance * i, so shifting this object by -Distance * k brings car k to
            // where car 0 started.
            Cars[i].transform.localPosition = new Vector3(Distance * i, 0, 0);
        }
        Button_Sprite();

        // On first showing, the bars animate from empty to car 0's stats.
        _initialTopSpeedFillAmount = 0;
        _initialHandlingFillAmount = 0;
        _initialAccelerationFillAmount = 0;

        _finalTopSpeedFillAmount = topSpeed[CurrentIndex];
        _finalHandlingFillAmount = handling[CurrentIndex];
        _finalAccelerationHandlingFillAmount = acceleration[CurrentIndex];
        StartLerp();

        // Steps to the last unlocked car without tweening. For example, Unlocked_Index 3 runs the
        // loop twice, leaving CurrentIndex at 2 and this object shifted by -2 * Distance. Each
        // pass restarts the lerp, so only the last one, from car 1's stats to car 2's, is seen.
        for (int i = 0; i < Unlocked_Index - 1; i++)
        {
            Vector3 pos = transform.localPosition;
            pos.x -= Distance;
            transform.localPosition = pos;
            CurrentIndex++;
            Button_Sprite();
            // Select is enabled only while CurrentIndex is below Unlocked_Index, that is, for
            // unlocked cars.
            if (CurrentIndex < Unlocked_Index)
            {
                SelectCar_Btn.GetComponent<Button>().interactable = true;
            }
            else
            {
                SelectCar_Btn.GetComponent<Button>().interactable = false;
            }
            _initialTopSpeedFillAmount = topSpeed[CurrentIndex - 1];
            _initialHandlingFillAmount = handling[CurrentIndex - 1];
            _initialAccelerationFillAmount = acceleration[CurrentIndex - 1];

            _finalTopSpeedFillAmount = topSpeed[CurrentIndex];
            _finalHandlingFillAmount = handling[CurrentIndex];
            _finalAccelerationHandlingFillAmount = acceleration[CurrentIndex];
            StartLerp();
        }
    }

    /// <summary>
    /// Shifts this object left by Distance eight times, half a second apart, without tweening.
    /// </summary>
    IEnumerator _carGo()
    {
        for (int i = 0; i < 8; i++)
        {

            Vector3 tempPos = transform.localPosition;
            tempPos.x -= Distance;
            transform.localPosition = tempPos;
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Does the same step as Next_Car, but with a 0.01 second tween, so the move looks instant.
    /// </summary>
    public void Next_Car_NN()
    {
        if (!inTransition)
        {
            // Started before the index check, so even a press that does not move the carousel
            // still blocks input for 0.3 seconds.
            StartCoroutine(_Wait());
            if (CurrentIndex < Cars.Length)
            {
                // Tweens local x one Distance left. The index and UI are updated at once, not when
                // the tween ends.
                iTween.MoveTo(gameObject, iTween.Hash("x", transform.localPosition.x - Distance, "time", 0.01f, "islocal", true, "easetype", iTween.EaseType.linear));
                CurrentIndex++;
                Button_Sprite();
                if (CurrentIndex < Unlocked_Index)
                {
                    SelectCar_Btn.GetComponent<Button>().interactable = true;
                }
                else
                {
                    SelectCar_Btn.GetComponent<Button>().interactable = false;
                }
                _initialTopSpeedFillAmount = topSpeed[CurrentIndex - 1];
                _initialHandlingFillAmount = handling[CurrentIndex - 1];
                _initialAccelerationFillAmount = acceleration[CurrentIndex - 1];

                _finalTopSpeedFillAmount = topSpeed[CurrentIndex];
                _finalHandlingFillAmount = handling[CurrentIndex];
                _finalAccelerationHandlingFillAmount = acceleration[CurrentIndex];
                StartLerp();
            }
        }

    }

    /// <summary>
    /// Moves one car forward with a 0.25 second tween and animates the bars from the previous car's
    /// stats to the new car's.
    /// </summary>
    public void Next_Car()
    {
        if (!inTransition)
        {
            StartCoroutine(_Wait());
            if (CurrentIndex < Cars.Length)
            {
                iTween.MoveTo(gameObject, iTween.Hash("x", transform.localPosition.x - Distance, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.linear));
                CurrentIndex++;
                Button_Sprite();
                if (CurrentIndex < Unlocked_Index)
                {
                    SelectCar_Btn.GetComponent<Button>().interactable = true;
                }
                else
                {
                    SelectCar_Btn.GetComponent<Button>().interactable = false;
                }
                _initialTopSpeedFillAmount = topSpeed[CurrentIndex - 1];
                _initialHandlingFillAmount = handling[CurrentIndex - 1];
                _initialAccelerationFillAmount = acceleration[CurrentIndex - 1];

                _finalTopSpeedFillAmount = topSpeed[CurrentIndex];
                _finalHandlingFillAmount = handling[CurrentIndex];
                _finalAccelerationHandlingFillAmount = acceleration[CurrentIndex];
                StartLerp();
            }
        }

    }

    /// <summary>
    /// Mirrors Next_Car: moves right by Distance, decrements CurrentIndex and animates the bars
    /// from the following car's stats to the current one's.
    /// </summary>
    public void Previous_Car()
    {
        if (!inTransition)
        {
            StartCoroutine(_Wait());
            if (CurrentIndex > 0)
            {
                iTween.MoveTo(gameObject, iTween.Hash("x", transform.localPosition.x + Distance, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.linear));
                CurrentIndex--;
                Button_Sprite();
                if (CurrentIndex < Unlocked_Index)
                {
                    SelectCar_Btn.GetComponent<Button>().interactable = true;
                }
                else
                {
                    SelectCar_Btn.GetComponent<Button>().interactable = false;
                }
                _initialTopSpeedFillAmount = topSpeed[CurrentIndex + 1];
                _initialHandlingFillAmount = handling[CurrentIndex + 1];
                _initialAccelerationFillAmount = acceleration[CurrentIndex + 1];

                _finalTopSpeedFillAmount = topSpeed[CurrentIndex];
                _finalHandlingFillAmount = handling[CurrentIndex];
                _finalAccelerationHandlingFillAmount = acceleration[CurrentIndex];
                StartLerp();
            }
        }

    }

    /// <summary>
    /// The 0.3 second lock outlasts the 0.25 second tween, so a new step cannot start mid-move.
    /// </summary>
    IEnumerator _Wait()
    {
        inTransition = true;
        yield return new WaitForSeconds(0.3f);
        inTransition = false;
    }

    /// <summary>
    /// Sets the arrow buttons for CurrentIndex. Previous is disabled at the first car and Next at
    /// the last, and only the middle branch enables both.
    /// </summary>
    void Button_Sprite()
    {
        if (CurrentIndex == 0)
        {

            Previous_Btn.GetComponent<Button>().interactable = false;
        }
        else if (CurrentIndex == Cars.Length - 1)
        {
            Next_Btn.GetComponent<Button>().interactable = false;

        }
        else
        {

            Previous_Btn.GetComponent<Button>().interactable = true;
            Next_Btn.GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// Stores the index of the car in view in the static GameManager.Car_Index for other code to
    /// read.
    /// </summary>
    public void Select_Car()
    {
        GameManager.Car_Index = CurrentIndex;
    }
}
