// Stand-in for the iTween tweening library: MoveTo slides an object to a position over the given
// time as frames run.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, to;
    bool isLocal;
    float time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i].ToString().ToLower()] = args[i + 1];
        return table;
    }

    /// <summary>Keys: "position" (Vector3), "islocal" (bool), "time" (seconds, 1 if absent).</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        tween.to = (Vector3)args["position"];
        tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        tween.from = tween.isLocal ? target.transform.localPosition : target.transform.position;
    }

    /// <summary>Slides the object's world position to the point over the time.</summary>
    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        var p = Vector3.Lerp(from, to, time > 0 ? elapsed / time : 1);
        if (isLocal) transform.localPosition = p; else transform.position = p;
        if (elapsed >= time) Destroy(this);
    }
}
