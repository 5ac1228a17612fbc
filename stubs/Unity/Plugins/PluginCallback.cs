// Part of the plug-in stand-ins: runs a plug-in's answer on the next frame, or after a delay, from a
// short-lived object.
using System;
using UnityEngine;

internal sealed class PluginCallback : MonoBehaviour
{
    private Action _action;
    private float _time;

    public static void NextFrame(Action action)
    {
        After(0f, action);
    }

    public static void After(float seconds, Action action)
    {
        var go = new GameObject("PluginCallback");
        DontDestroyOnLoad(go);
        var callback = go.AddComponent<PluginCallback>();
        callback._action = action;
        callback._time = Time.time + seconds;
    }

    private void Update()
    {
        if (Time.time < _time)
            return;
        var action = _action;
        _action = null;
        Destroy(gameObject);
        action?.Invoke();
    }
}
