/*
 * Static helpers over Unity's Time, Screen and Transform, plus delayed actions run as coroutines
 * on a MonoBehaviour the caller supplies.
 */
using System;
using System.Collections;
using UnityEngine;

public static class Tool
{
    public static float deltaTime
    {
        get { return Time.deltaTime; }
    }

    public static float unscaledTime
    {
        get { return Time.unscaledTime; }
    }

    // The screen's aspect ratio, width over height.
    public static float GetScreen()
    {
        // The cast avoids integer division: 1920 by 1080 gives about 1.78, not 1.
        return (float)Screen.width / Screen.height;
    }

    public static float GetAngleToRadian(float angle)
    {
        return angle * Mathf.Deg2Rad;
    }

    public static void SetLocalPositionZ(Transform tf, float z)
    {
        // Transform positions are value copies, so the changed Vector3 must be assigned back.
        Vector3 pos = tf.localPosition;
        pos.z = z;
        tf.localPosition = pos;
    }

    public static void SetPositionY(Transform tf, float y)
    {
        Vector3 pos = tf.position;
        pos.y = y;
        tf.position = pos;
    }

    // Runs action after delay seconds on mono; realtime waits unscaled time (e.g. while paused).
    public static void SetCoroutine(MonoBehaviour mono, Action action, float delay, bool realtime = false)
    {
        // The coroutine belongs to mono: if its object is destroyed or deactivated first, action
        // never runs.
        mono.StartCoroutine(DelayRun(action, delay, realtime));
    }

    static IEnumerator DelayRun(Action action, float delay, bool realtime)
    {
        if (realtime)
        {
            yield return new WaitForSecondsRealtime(delay);
        }
        else
        {
            yield return new WaitForSeconds(delay);
        }
        action();
    }
}
