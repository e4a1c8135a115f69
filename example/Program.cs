// The start: does the engine's part. Loads the garage, then reads one command a line from standard input:
// wait SECONDS | show | load garage|race|tutorial | OBJECT METHOD [ARG] (what a button or trigger sends).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
Scenes.Load("garage");
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    try
    {
        if (words.Length == 0)
        {
            continue;
        }
        else if (words[0] == "wait")
        {
            PlayerLoop.Run(float.Parse(words[1]));
        }
        else if (words[0] == "show")
        {
            Show();
        }
        else if (words[0] == "load")
        {
            Scenes.Load(words[1]);
        }
        else if (GameObject.Find(words[0]) is GameObject target && words.Length > 1)
        {
            target.SendMessage(words[1], words.Length > 2 ? Argument(words[2]) : null);
        }
        else
        {
            Console.WriteLine("no active object " + words[0] + " (or no method given)");
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + (e.InnerException ?? e).Message);
    }
}

static object Argument(string text)
{
    if (bool.TryParse(text, out bool flag))
    {
        return flag;
    }
    return float.TryParse(text, out float number) ? number : text;
}

// The active objects, one a line, indented under their parent; buttons that can't be pressed say (off)
static void Show()
{
    foreach (GameObject go in Scenes.Objects)
    {
        if (!go.activeInHierarchy)
        {
            continue;
        }
        string text = go.name;
        for (Transform parent = go.transform.parent; parent != null; parent = parent.parent)
        {
            text = "  " + text;
        }
        if (go.GetComponent<Text>() is Text label)
        {
            text += " \"" + label.text + "\"";
        }
        if (go.GetComponent<Image>() is Image image)
        {
            text += " fill " + image.fillAmount.ToString("0.00");
        }
        if (go.GetComponent<Button>() is Button button && !button.interactable)
        {
            text += " (off)";
        }
        if (go.GetComponent<Rigidbody>() is Rigidbody body)
        {
            text += " at x " + body.transform.position.x.ToString("0.0") + " z " + body.transform.position.z.ToString("0.0") + ", " + (body.velocity.magnitude * 3.6f).ToString("0") + " km/h";
        }
        Console.WriteLine(text);
    }
}
