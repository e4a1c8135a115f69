/*
 * Types each story line into txt one letter at a time and clears the text between lines. It then
 * reports a level win through the shared GameManager if WinTrigger is set, and shows Fade_Obj if
 * one is assigned.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AutoType : MonoBehaviour
{
    public GameObject Fade_Obj;
    public float Text_Speed = 0.03f;
    public float Next_Line_Wait = 1f;
    public Text txt;
    public string[] story;
    public bool WinTrigger;


    void Start()
    {
        txt.text = string.Empty;

        StartCoroutine("PlayText");
    }

    IEnumerator PlayText()
    {
        for (int i = 0; i < story.Length; i++)
        {
            string currentLine = story[i];

            for (int j = 0; j < currentLine.Length; j++)
            {
                char letter = currentLine[j];
                txt.text += letter;
                // Each letter waits Text_Speed, so a 10-letter line at 0.03 takes 0.3 seconds,
                // plus Next_Line_Wait before it is cleared.
                yield return new WaitForSeconds(Text_Speed);
            }

            yield return new WaitForSeconds(Next_Line_Wait);
            txt.text = string.Empty;
        }
        if (WinTrigger)
        {
            GameManager.GM.levelComplete(0);
        }
        if (Fade_Obj != null)
        {
            Fade_Obj.SetActive(true);
        }
    }
}
