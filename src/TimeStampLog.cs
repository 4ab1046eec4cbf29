/*
 * Writes a message to the Unity log, prefixed with the current fixed time.
 */
using UnityEngine;

public class TimeStampLog
{
    public static void trace(string msg)
    {
        float fs = Time.fixedTime;
        Debug.Log("【Time】" + fs.ToString() + " (" + msg + ")");
    }
}
