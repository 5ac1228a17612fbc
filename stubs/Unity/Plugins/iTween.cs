// Stand-in of the iTween tweening plug-in: each tween is an iTween component on its object, advanced each frame by Time.deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Has three of iTween's many ease types.
    /// </summary>
    public enum EaseType
    {
        easeInOutSine,
        easeOutExpo,
        easeOutBack
    }

    /// <summary>
    /// Lacks iTween's loop type, so a tween runs once or ping-pongs.
    /// </summary>
    public enum LoopType
    {
        none,
        pingPong
    }

    public static List<Hashtable> tweens = new List<Hashtable>();

    private static readonly System.Random _random = new System.Random();
    private Hashtable _args;
    private string _type;
    private object _from;
    private object _to;
    private float _elapsed;
    private bool _running;

    /// <summary>
    /// An odd trailing argument is dropped here, whereas iTween logs an error and returns null.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "value");
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "scale");
    }

    public static void ScaleFrom(GameObject target, Vector3 scale, float time)
    {
        var to = target.transform.localScale;
        target.transform.localScale = scale;
        Launch(target, Hash("scale", to, "time", time), "scale");
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "move");
    }

    public static void PunchScale(GameObject target, Hashtable args)
    {
        Launch(target, args, "punchscale");
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, args, "shakeposition");
    }

    public static void Stop(GameObject target)
    {
        foreach (var tween in target.GetComponents<iTween>())
        {
            tween.TweenFinish();
        }
    }

    /// <summary>
    /// Reads only time, delay, easetype, looptype, the target keys and the onupdate and oncomplete
    /// settings; keys iTween honours, such as speed, islocal or onstart, are ignored.
    /// </summary>
    private static void Launch(GameObject target, Hashtable args, string type)
    {
        var tween = target.AddComponent<iTween>();
        tween._type = type;
        tween._args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        tween._args["type"] = type;
        tween._args["target"] = target;
        tweens.Add(tween._args);
    }

    private void Update()
    {
        if (_args == null)
        {
            return;
        }
        _elapsed += Time.deltaTime;
        if (!_running)
        {
            if (_elapsed < TweenFloat("delay", 0f))
            {
                return;
            }
            _elapsed = 0f;
            TweenBegin();
        }
        var time = TweenFloat("time", 1f);
        var p = time > 0f ? Math.Min(_elapsed / time, 1f) : 1f;
        TweenApply(p);
        if (p < 1f || _args == null)
        {
            return;
        }
        if (TweenOption("looptype", LoopType.none) == LoopType.none)
        {
            TweenComplete();
            return;
        }
        _elapsed = 0f;
        (_from, _to) = (_to, _from);
    }

    private void TweenBegin()
    {
        _running = true;
        foreach (var other in GetComponents<iTween>())
        {
            if (other != this && other._running && other._type == _type && _type != "value")
            {
                other.TweenFinish();
            }
        }
        var t = transform;
        switch (_type)
        {
            case "value":
                _from = _args["from"];
                _to = _args["to"];
                break;
            case "scale":
                _from = t.localScale;
                _to = TweenTarget("scale", t.localScale);
                break;
            case "move":
                _from = t.position;
                _to = TweenTarget("position", t.position);
                break;
            default:
                _from = _type == "punchscale" ? t.localScale : t.position;
                _to = _args["amount"];
                break;
        }
    }

    private void TweenApply(float p)
    {
        var e = Ease(TweenOption("easetype", EaseType.easeOutExpo), p);
        switch (_type)
        {
            case "value":
                var method = _args["onupdate"] as string;
                if (method != null)
                {
                    TweenReceiver("onupdatetarget").SendMessage(method, Lerp(_from, _to, e), SendMessageOptions.DontRequireReceiver);
                }
                break;
            case "scale":
                transform.localScale = (Vector3)Lerp(_from, _to, e);
                break;
            case "move":
                transform.position = (Vector3)Lerp(_from, _to, e);
                break;
            case "punchscale":
                transform.localScale = (Vector3)_from + (Vector3)_to * (p >= 1f ? 0f : (float)(Math.Pow(2, -10 * p) * Math.Sin(p * 2 * Math.PI / 0.3)));
                break;
            default:
                var a = (Vector3)_to * (1f - p);
                transform.position = (Vector3)_from + new Vector3(a.x * Random(), a.y * Random(), a.z * Random());
                break;
        }
    }

    private void TweenComplete()
    {
        var method = _args["oncomplete"] as string;
        var receiver = TweenReceiver("oncompletetarget");
        var param = _args["oncompleteparams"];
        TweenFinish();
        if (method != null)
        {
            receiver.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void TweenFinish()
    {
        tweens.Remove(_args);
        _args = null;
        Destroy(this);
    }

    private void OnDestroy()
    {
        tweens.Remove(_args);
    }

    /// <summary>
    /// A Transform given as the target falls back to the x, y and z keys here, while iTween also
    /// accepts a Transform for position and scale.
    /// </summary>
    private Vector3 TweenTarget(string key, Vector3 current)
    {
        if (_args[key] is Vector3 v)
        {
            return v;
        }
        current.x = TweenFloat("x", current.x);
        current.y = TweenFloat("y", current.y);
        current.z = TweenFloat("z", current.z);
        return current;
    }

    private GameObject TweenReceiver(string key)
    {
        return _args[key] as GameObject ?? gameObject;
    }

    private float TweenFloat(string key, float def)
    {
        return _args[key] == null ? def : Convert.ToSingle(_args[key]);
    }

    private T TweenOption<T>(string key, T def) where T : struct, Enum
    {
        var v = _args[key];
        return v == null ? def : v is string s ? Enum.Parse<T>(s, true) : (T)v;
    }

    private static object Lerp(object from, object to, float t)
    {
        if (from is Vector3 v3)
        {
            return v3 + ((Vector3)to - v3) * t;
        }
        if (from is Vector2 v2)
        {
            return v2 + ((Vector2)to - v2) * t;
        }
        var f = Convert.ToSingle(from);
        return f + (Convert.ToSingle(to) - f) * t;
    }

    private static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeInOutSine:
                return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
            case EaseType.easeOutBack:
                t -= 1f;
                return t * t * (2.70158f * t + 1.70158f) + 1f;
            default:
                return t >= 1f ? 1f : (float)(1 - Math.Pow(2, -10 * t));
        }
    }

    private static float Random()
    {
        return (float)(_random.NextDouble() * 2 - 1);
    }
}
