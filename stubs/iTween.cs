// Replacement for the iTween plug-in (not available here): MoveTo moves an object linearly over time,
// frame by frame, as a component on that object; only the options the scripts pass are read.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    Vector3 from, to;
    bool isLocal;
    float duration, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.isLocal = args["islocal"] is bool local && local;
        tween.from = tween.Position;
        tween.to = tween.from;
        if (args["x"] is float x) tween.to.x = x;
        if (args["y"] is float y) tween.to.y = y;
        tween.duration = args["time"] is float time ? time : 1f;
    }

    Vector3 Position
    {
        get => isLocal ? transform.localPosition : transform.position;
        set { if (isLocal) transform.localPosition = value; else transform.position = value; }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0 ? System.Math.Min(1f, elapsed / duration) : 1;
        Position = from + (to - from) * t;
        if (t >= 1) Destroy(this);
    }
}
