/*
 * On enable, shows FadeIn for two seconds, swaps on and off the listed objects, shows FadeOut for
 * two more seconds, then disables itself.
 */
using UnityEngine;
using System.Collections;

public class Fade : MonoBehaviour {
    public GameObject FadeIn;
    public GameObject FadeOut;
    public GameObject[] ObjectsToActivate;
    public GameObject[] ObjectsToDeactivate;

    void OnEnable()
    {
        // Both fade objects start hidden so that each replay begins from the same state.
        FadeIn.SetActive(false);
        FadeOut.SetActive(false);
        StartCoroutine("Activate");
    }

    public IEnumerator Activate()
    {
        FadeIn.SetActive(true);
        yield return new WaitForSeconds(2f);
        FadeIn.SetActive(false);

        for (int i = 0; i < ObjectsToActivate.Length; i++)
        {
            ObjectsToActivate[i].SetActive(true);
        }
        for (int i = 0; i < ObjectsToDeactivate.Length; i++)
        {
            ObjectsToDeactivate[i].SetActive(false);
        }
        FadeOut.SetActive(true);
        yield return new WaitForSeconds(2f);
        gameObject.SetActive(false);
    }
}
