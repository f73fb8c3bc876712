// Stand-in for iTween (tweening library, global namespace): each tween is an iTween component on the
// object it moves, rotates, scales, or whose value it runs; it advances with Time.deltaTime, eases,
// calls the "onupdate" method with each value and "oncomplete" at the end, by name, then removes itself.
// Paths are followed point to point in straight lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuad, easeInOutCubic, easeOutBounce, easeOutExpo }

    private enum Kind { Move, Rotate, Scale, Value }

    private Kind kind;
    private Hashtable args;
    private string tweenName;
    private EaseType easeType = EaseType.easeOutExpo;
    private float time = 1f;
    private float delay;
    private float elapsed;
    private bool started;
    private bool paused;

    private Vector3[] points;
    private float[] lengths;
    private Quaternion fromRotation, toRotation;
    private Vector3 fromScale, toScale;
    private float fromValue, toValue;
    private bool intValue;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        // An odd trailing argument is dropped here, where iTween's Hash logs an error and returns
        // null.
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }

    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        Launch(target, Kind.Rotate, Hash("rotation", rotation, "time", time));
    }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            tween.Remove();
    }

    public static void StopByName(string name)
    {
        foreach (iTween tween in FindObjectsOfType<iTween>())
            if (tween.tweenName == name)
                tween.Remove();
    }

    public static void Pause(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            tween.paused = true;
    }

    public static void Resume(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            tween.paused = false;
    }

    private static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.tweenName = args["name"] as string;
        if (args.Contains("easetype"))
            tween.easeType = (EaseType)args["easetype"];
        if (args.Contains("time"))
            tween.time = Convert.ToSingle(args["time"]);
        if (args.Contains("delay"))
            tween.delay = Convert.ToSingle(args["delay"]);
    }

    // Start values are read when the tween begins, after its delay.
    private void Begin()
    {
        float distance = 0f;
        switch (kind)
        {
            case Kind.Move:
                List<Vector3> path = new List<Vector3> { transform.position };
                if (args.Contains("path"))
                    path.AddRange((Vector3[])args["path"]);
                else
                    path.Add((Vector3)args["position"]);
                points = path.ToArray();
                lengths = new float[points.Length];
                for (int i = 1; i < points.Length; i++)
                    lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
                distance = lengths[lengths.Length - 1];
                break;
            case Kind.Rotate:
                object rotation = args["rotation"];
                fromRotation = transform.rotation;
                toRotation = rotation is Transform ? ((Transform)rotation).rotation : Quaternion.Euler((Vector3)rotation);
                distance = Quaternion.Angle(fromRotation, toRotation);
                break;
            case Kind.Scale:
                fromScale = transform.localScale;
                // A Transform here throws InvalidCastException, where iTween's ScaleTo accepts a
                // Transform and takes its scale as the target.
                toScale = (Vector3)args["scale"];
                distance = Vector3.Distance(fromScale, toScale);
                break;
            case Kind.Value:
                intValue = args["from"] is int;
                // Only numbers are tweened; iTween's ValueTo also runs Vector2, Vector3, Color and
                // Rect values.
                fromValue = Convert.ToSingle(args["from"]);
                toValue = Convert.ToSingle(args["to"]);
                distance = Mathf.Abs(toValue - fromValue);
                break;
        }
        if (args.Contains("speed"))
            time = distance / Convert.ToSingle(args["speed"]);
    }

    void Update()
    {
        if (paused)
            return;
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            return;
        }
        if (!started)
        {
            Begin();
            started = true;
        }
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(Ease(t));
        if (t >= 1f)
        {
            Remove();
            if (args.Contains("oncomplete"))
                Send(args["oncompletetarget"] as GameObject ?? gameObject, (string)args["oncomplete"], args["oncompleteparams"]);
        }
    }

    private void Apply(float e)
    {
        switch (kind)
        {
            case Kind.Move:
                float along = e * lengths[lengths.Length - 1];
                int i = 1;
                while (i < points.Length - 1 && lengths[i] < along)
                    i++;
                float segment = lengths[i] - lengths[i - 1];
                float f = segment > 0f ? (along - lengths[i - 1]) / segment : 1f;
                transform.position = points[i - 1] + (points[i] - points[i - 1]) * f;
                if (args["orienttopath"] is bool && (bool)args["orienttopath"] && points[i] != transform.position)
                    transform.LookAt(points[i]);
                break;
            case Kind.Rotate:
                transform.rotation = Quaternion.Slerp(fromRotation, toRotation, e);
                break;
            case Kind.Scale:
                transform.localScale = fromScale + (toScale - fromScale) * e;
                break;
            case Kind.Value:
                float value = fromValue + (toValue - fromValue) * e;
                if (args.Contains("onupdate"))
                    Send(args["onupdatetarget"] as GameObject ?? gameObject, (string)args["onupdate"],
                        intValue ? (object)Mathf.RoundToInt(value) : value);
                break;
        }
    }

    private float Ease(float t)
    {
        switch (easeType)
        {
            case EaseType.easeOutQuad:
                return 1f - (1f - t) * (1f - t);
            case EaseType.easeInOutCubic:
                return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(2f - 2f * t, 3f) / 2f;
            case EaseType.easeOutBounce:
                if (t < 1f / 2.75f) return 7.5625f * t * t;
                if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            case EaseType.easeOutExpo:
                return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            default:
                return t;
        }
    }

    private void Remove()
    {
        enabled = false;
        Destroy(this);
    }

    // Calls the named method on every component of the target that has it, as a message without a
    // required receiver: with the argument when the method takes one.
    private static void Send(GameObject target, string method, object arg)
    {
        foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
                info.Invoke(behaviour, info.GetParameters().Length == 0 ? null : new object[] { arg });
        }
    }
}
