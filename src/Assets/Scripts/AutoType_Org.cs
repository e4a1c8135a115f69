/*
 * On each enable, types story into this object's Text at a fixed 0.075 seconds per letter.
 * Disabling the object clears the text and stops the typing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AutoType_Org : MonoBehaviour {
    private Text txt;
    public string[] story;

    void OnEnable()
    {
        txt = GetComponent<Text>();
        txt.text = string.Empty;

        StartCoroutine("PlayText");
    }

    IEnumerator PlayText()
    {
        txt.text = string.Empty;
        for (int i = 0; i < story.Length; i++)
        {
            string currentLine = story[i];

            for (int j = 0; j < currentLine.Length; j++)
            {
                char letter = currentLine[j];
                txt.text += letter;
                yield return new WaitForSeconds(0.075f);
            }

            // Finished lines stay on screen, each followed by a space and a line break.
            txt.text += " \n";
        }
    }
    void OnDisable()
    {
        txt.text = string.Empty;
        StopCoroutine("PlayText");
    }
}
