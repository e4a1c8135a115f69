/*
 * Acts as the finish line. Any Player- or AI-tagged collider entering ramps up its car's drag and
 * swaps the configured object sets. The player's first arrival hides the race UI and either
 * declares the result or, in the tutorial, stores completion and shows the tutorial panel; an AI
 * arrival marks the AI as winner. Once both have arrived, time is frozen a second later.
 */
using UnityEngine;
using System.Collections;

public class TriggerSystem : MonoBehaviour {
    public GameObject[] ObjectsToActivate;
    public GameObject[] ObjectsToDeactivate;
    public static bool Timer = false;
    public bool isToturial;
    public GameManager GM;

     public bool playerReached = false;
     public bool aiReached = false;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player" || col.gameObject.tag == "AI")
        {
            // The car's Rigidbody sits on the collider's parent, and every Player or AI arrival
            // starts IncreaseDrag on it.
            StartCoroutine("IncreaseDrag", col.transform.parent.gameObject);
            for (int i = 0; i < ObjectsToActivate.Length; i++)
            {
                ObjectsToActivate[i].SetActive(true);
            }
            for (int i = 0; i < ObjectsToDeactivate.Length; i++)
            {
                ObjectsToDeactivate[i].SetActive(false);
            }
        }

        if (col.gameObject.tag == "Player")
        {
            // GameOver guards the result, so the UI is hidden and the win or loss decided only
            // once, even if the player's collider enters again.
            if (GameManager.GameOver == false)
            {
                GameManager.GameOver = true;
                UIController.UC.InGame.SetActive(false);
                UIController.UC.Meter.SetActive(false);
                if (!isToturial)
                {
                    Award_Winner(col.gameObject);
                }
                else
                {
                    StartCoroutine("Toturial_End");
                }
            }
            col.transform.parent.gameObject.GetComponent<CustomFollowAI>().enabled = false;
            playerReached = true;
            CheckCompletion();
            Timer = false;
        }
        else if (col.gameObject.tag == "AI")
        {
            // AI Wins
			GameManager.GM.AI_Won = true;		
			col.transform.parent.gameObject.GetComponent<FollowAI>().enabled = false;
			col.transform.parent.gameObject.GetComponent<AI_Controller>().raceCompleted = true;
            aiReached = true;
            CheckCompletion();
        }
    }

    void CheckCompletion()
    {
        if (playerReached && aiReached)
        {
            StartCoroutine(_wait());
            
        }
    }
    IEnumerator _wait()
    {
        yield return new WaitForSeconds(1);
        Time.timeScale = 0;
    }

    IEnumerator Toturial_End()
    {
        PlayerPrefs.SetInt("Tutorial_", 1);
        yield return new WaitForSeconds(2);
        GM.uicontroller.Toturial_level.SetActive(true);
        Time.timeScale = 0;
    }

    void Award_Winner(GameObject col)
    {
        // AI_Won is set when the AI reaches this trigger, so it is true here only if the AI
        // arrived before the player.
        if (GameManager.GM.AI_Won == false)
        {
            GameManager.GM.levelComplete(0);
        }
        else if (GameManager.GM.AI_Won == true)
        {
           
            GameManager.GM.levelFail(0);
        }
    }

    IEnumerator IncreaseDrag(GameObject car)
    {
        Rigidbody _rigidbody = car.GetComponent<Rigidbody>();
        GameManager.GM.TireScreech.GetComponent<AudioSource>().Play();
        GameManager.GM.Current_Car.GetComponent<Car_Inputs_Custom>().StartCoroutine("_tireScreech");
        // Drag climbs by 1 every 0.75 seconds, from 0 to 19, reaching its last value after about
        // 14 seconds.
        for (int i = 0; i < 20; i++)
        {
            _rigidbody.drag = i;
            yield return new WaitForSeconds(0.75f);
        }
    }
}
