// Replacement for the iTween plug-in (no registry serves it): RotateTo and ScaleTo really turn and
// scale the object over "time" (scaled), and send "oncomplete" to "oncompletetarget" at the end.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    string kind, tweenName, oncomplete;
    GameObject oncompleteTarget;
    object oncompleteParams;
    float time, elapsed, fromY, toY;
    Vector3 fromScale, toScale;
    bool done;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void RotateTo(GameObject target, Hashtable args) => Start(target, "rotate", args);
    public static void ScaleTo(GameObject target, Hashtable args) => Start(target, "scale", args);

    static void Start(GameObject target, string kind, Hashtable args)
    {
        // A new tween of the same kind replaces the running one on that object.
        foreach (iTween old in target.GetComponents<iTween>()) if (old.kind == kind) old.Finish(false);
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.tweenName = args["name"] as string;
        t.time = Convert.ToSingle(args["time"] ?? 1f);
        t.oncomplete = args["oncomplete"] as string;
        t.oncompleteTarget = (args["oncompletetarget"] as GameObject) ?? target;
        t.oncompleteParams = args["oncompleteparams"];
        Vector3 e = target.transform.localRotation.eulerAngles;
        t.fromY = e.y;
        t.toY = kind == "rotate" ? Convert.ToSingle(args["y"] ?? e.y) : 0;
        t.fromScale = target.transform.localScale;
        t.toScale = kind == "scale" ? (Vector3)args["scale"] : t.fromScale;
    }

    void Update()
    {
        if (done) return;
        elapsed += Time.deltaTime;
        // Progress is linear, and only the 'y', 'scale', 'time', 'name' and oncomplete keys are
        // read; iTween eases with easeOutExpo by default and also honours keys such as 'delay' and
        // 'easetype'.
        float f = time <= 0 ? 1 : Mathf.Clamp(elapsed / time, 0, 1);
        if (kind == "rotate")
        {
            Vector3 e = transform.localRotation.eulerAngles;
            float delta = ((toY - fromY) % 360 + 540) % 360 - 180;
            transform.localRotation = Quaternion.Euler(e.x, fromY + delta * f, e.z);
        }
        else transform.localScale = Vector3.Lerp(fromScale, toScale, f);
        if (f >= 1) Finish(true);
    }

    void Finish(bool complete)
    {
        if (done) return;
        done = true;
        Destroy(this);
        if (complete && oncomplete != null) oncompleteTarget.SendMessage(oncomplete, oncompleteParams);
    }

    public static void StopByName(string n)
    {
        foreach (iTween t in Host.All<iTween>().ToArray()) if (t.tweenName == n) t.Finish(false);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) t.Finish(false);
    }
}
