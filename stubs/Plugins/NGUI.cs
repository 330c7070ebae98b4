// Replacement for the NGUI plug-in (no registry serves it): widgets that keep their values,
// tweens that move their value over their duration each frame, and click delegates that run a
// method by name on their target.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public int width = 100, height = 100, depth;
    public Color color = Color.white;
    public Transform anchor;
    public void SetAnchor(Transform t) => anchor = t;
    /// <summary>
    /// Empty here; in NGUI it recomputes the widget's rectangle from its anchors, so SetAnchor
    /// moves nothing in this stub.
    /// </summary>
    public void ResetAndUpdateAnchors() { }
}

public class UILabel : UIWidget
{
    public string text = "";
    public Color effectColor;
}

public class UISprite : UIWidget { public string spriteName; }

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public void MakePixelPerfect() { width = mainTexture.width; height = mainTexture.height; }
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1;
    public int depth;
}

/// <summary>
/// Empty here, unlike NGUI's scroll view and spring panel, which move their panel's contents.
/// </summary>
public class UIScrollView : MonoBehaviour { }
public class SpringPanel : MonoBehaviour { }

public class UIGrid : MonoBehaviour
{
    public int maxPerLine;
    public UIWidget.Pivot pivot;
    public List<Transform> GetChildList() => transform.Cast<Transform>().ToList();
}

public class UIButton : MonoBehaviour { public List<EventDelegate> onClick = new List<EventDelegate>(); }
public class UIEventTrigger : MonoBehaviour { public List<EventDelegate> onClick = new List<EventDelegate>(); }

public class EventDelegate
{
    public delegate void Callback();
    public class Parameter
    {
        public object value;
        public Parameter() { }
        public Parameter(object value) { this.value = value; }
    }

    readonly Callback callback;
    readonly MonoBehaviour target;
    readonly MethodInfo method;
    public Parameter[] parameters = new Parameter[0];

    public EventDelegate(Callback call) { callback = call; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        parameters = method.GetParameters().Select(p => new Parameter()).ToArray();
    }

    public void Execute()
    {
        if (callback != null) callback();
        else method.Invoke(target, parameters.Select(p => p.value).ToArray());
    }

    public static void Set(List<EventDelegate> list, Callback call) { list.Clear(); list.Add(new EventDelegate(call)); }
    public static void Add(List<EventDelegate> list, EventDelegate del) => list.Add(del);
    public static void Execute(List<EventDelegate> list) { foreach (EventDelegate d in list.ToList()) d.Execute(); }
}

public static class NGUITools
{
    /// <summary>
    /// Unlike NGUI's AddChild, which also puts the child on the parent's layer, this keeps the
    /// prefab's layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }
}

/// <summary>Moves a value from 'from' to 'to' over 'duration' real seconds, forward or back.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1;
    public float tweenFactor;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    int direction = 1;

    protected abstract void OnUpdate(float factor);

    public void PlayForward() { direction = 1; enabled = true; }
    public void PlayReverse() { direction = -1; enabled = true; }
    public void ResetToBeginning() { tweenFactor = direction < 0 ? 1 : 0; OnUpdate(tweenFactor); }

    void Update()
    {
        // Only a single forward or reverse run is kept: NGUI's start delay and its Loop and
        // PingPong styles are missing here.
        tweenFactor = Mathf.Clamp(tweenFactor + direction * Time.unscaledDeltaTime / Math.Max(duration, 1e-4f), 0, 1);
        OnUpdate(tweenFactor);
        if (tweenFactor == (direction > 0 ? 1 : 0)) { enabled = false; EventDelegate.Execute(onFinished); }
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1, to = 1, value = 1;

    protected override void OnUpdate(float f)
    {
        value = from + (to - from) * f;
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color.a = value;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.alpha = value;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha t = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        t.from = t.value;
        t.to = alpha;
        t.duration = duration;
        t.tweenFactor = 0;
        t.PlayForward();
        return t;
    }
}

public class TweenWidth : UITweener
{
    public int from, to;
    protected override void OnUpdate(float f) => GetComponent<UIWidget>().width = (int)Math.Round(from + (to - from) * f);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f) => transform.localPosition = Vector3.Lerp(from, to, f);
}
