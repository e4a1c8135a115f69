// Stand-in for the iTween animation asset: MoveTo along x, linear, as a component that the frame loop updates.
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves only x, linearly, ignoring y, z and easetype, which iTween honors; when done it disables
/// itself, whereas iTween destroys its component.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    float from, to, time, elapsed;
    bool isLocal;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.isLocal = args["islocal"] is bool local && local;
        tween.to = (float)args["x"];
        tween.time = (float)args["time"];
        tween.from = tween.X();
    }

    float X()
    {
        return isLocal ? transform.localPosition.x : transform.position.x;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        Vector3 local = transform.localPosition;
        local.x += Mathf.Lerp(from, to, elapsed / time) - X();
        transform.localPosition = local;
        enabled = elapsed < time;
    }
}
