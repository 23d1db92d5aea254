// Stand-in for the iTween tweening plug-in: every tween ends at once, so time, delay, easing, loops
// and oncomplete are read as nothing.
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum EaseType
    {
        linear,
        easeInCirc,
        easeInOutSine,
        easeOutElastic
    }

    public enum LoopType
    {
        pingPong
    }

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    /// <summary>To "position", or to "x" and "y" with the other axes kept.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var at = target.transform.position;
        target.transform.position = args["position"] is Vector3 position ? position
            : new Vector3(Get(args, "x", at.x), Get(args, "y", at.y), at.z);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        var angles = target.transform.localRotation.eulerAngles;
        target.transform.localRotation = Quaternion.Euler(angles.x, angles.y, Get(args, "z", angles.z));
    }

    /// <summary>"z" counts whole turns.</summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        var angles = target.transform.localRotation.eulerAngles;
        target.transform.localRotation = Quaternion.Euler(angles.x, angles.y, angles.z + Get(args, "z", 0) * 360);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        var scale = target.transform.localScale;
        target.transform.localScale = new Vector3(Get(args, "x", scale.x), Get(args, "y", scale.y), scale.z);
    }

    /// <summary>Nothing runs, so there is nothing to stop.</summary>
    public static void Stop(GameObject target)
    {
    }

    static float Get(Hashtable args, string key, float otherwise)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    }
}
