/*
 * Wraps iTween animations on a GameObject. Each token-returning helper registers the object with
 * the iTweenManager singleton to get a numeric id. It passes that id to iTween both as the tween's
 * "id" string and as the oncomplete parameter, and points oncomplete at the manager's
 * OnCompleteITween. The manager then fires the returned AsyncToken on completion, or faults it
 * once no running iTween tween carries that id.
 */
using System;
using System.Linq;
using UnityEngine;

namespace SyroLio.Extentions {
    /// <summary>
    /// Extention functions for using iTween.
    /// </summary>
    public static class iTweenExtention {

        public static void ValueTo(this GameObject go, float from, float to, iTween.EaseType easeType, float time, float delay, Action<float> updateMethod) {
            // iTween receives only the delegate's method name, not the delegate, and calls a
            // method of that name on its update target, which here defaults to go.
            iTween.ValueTo(go, iTween.Hash("from", from, "to", to, "easetype", easeType, "time", time, "delay", delay, "onupdate", updateMethod.Method.Name));
        }

        public static Core.AsyncToken<GameObject> FadeFromToWithAsyncToken(this GameObject go, float fromAlpha, float toAlpha, float time, float delay = 0) {
            // With no delay, the start alpha is applied at once so the object does not show its
            // old alpha before the first update. With a delay, the object keeps its current alpha
            // until the tween starts.
            if (delay == 0) {
                Utils.GameObjectUtils.SetAlpha(go, fromAlpha);
            }

            int id;
            // Registration must come before the tween starts because the id it returns is built
            // into the tween's parameters.
            var result = Core.MonoSingleton<iTweenManager>.Instance.RegisterTween(out id, go);
            // The id travels in the y component of both Vector2 ends, so y stays equal to the id
            // while x runs from fromAlpha to toAlpha. For example, id 7 fading from 0 to 1 sends
            // (0.5, 7) halfway, and OnUpdateTk2dAlpha uses y to find the object.
            iTween.ValueTo(go, iTween.Hash("from", new Vector2(fromAlpha, id), "to", new Vector2(toAlpha, id),
                                                "time", time, "delay", delay, "id", id.ToString(),
                                                "onupdate", "OnUpdateTk2dAlpha",
                                                "onupdatetarget", Core.MonoSingleton<iTweenManager>.Instance.gameObject,
                                                "oncomplete", "OnCompleteITween",
                                                "oncompletetarget", Core.MonoSingleton<iTweenManager>.Instance.gameObject,
                                                "oncompleteparams", id));
            return result;
        }

        public static Core.AsyncToken<GameObject> ScaleToWithAsyncToken(this GameObject go, Vector3 scale, float time, float delay) {
            int id;
            var result = Core.MonoSingleton<iTweenManager>.Instance.RegisterTween(out id, go);
            iTween.ScaleTo(go, iTween.Hash("scale", scale, "time", time, "delay", delay, "id", id.ToString(),
                                                "oncomplete", "OnCompleteITween",
                                                "oncompletetarget", Core.MonoSingleton<iTweenManager>.Instance.gameObject,
                                                "oncompleteparams", id));
            return result;
        }

        public static Core.AsyncToken<GameObject> MoveToWithAsyncToken(this GameObject go, Vector3 position, float time, float delay, iTween.EaseType easeType = iTween.EaseType.easeOutExpo) {
             int id;
             var result = Core.MonoSingleton<iTweenManager>.Instance.RegisterTween(out id, go);
             // The ease type is passed by its name string.
             iTween.MoveTo(go, iTween.Hash("position", position, "time", time, "delay", delay, "id", id.ToString(), "easeType", easeType.ToString(),
                                                 "oncomplete", "OnCompleteITween",
                                                 "oncompletetarget", Core.MonoSingleton<iTweenManager>.Instance.gameObject,
                                                 "oncompleteparams", id));
             return result;
        }

        public static Core.AsyncToken<GameObject> PunchScaleWithAsync(this GameObject go, Vector3 amount, float time, float delay) {
            int id;
            var result = Core.MonoSingleton<iTweenManager>.Instance.RegisterTween(out id, go);
            iTween.PunchScale(go, iTween.Hash("amount", amount, "time", time, "delay", delay, "id", id.ToString(),
                                              "oncomplete", "OnCompleteITween",
                                              "oncompletetarget", Core.MonoSingleton<iTweenManager>.Instance.gameObject,
                                              "oncompleteparams", id));
            return result;
        }

        public static Core.AsyncToken<GameObject> ShakePositionWithAsync(this GameObject go, Vector3 amount, float time, float delay) {
            int id;
            var result = Core.MonoSingleton<iTweenManager>.Instance.RegisterTween(out id, go);
            iTween.ShakePosition(go, iTween.Hash("amount", amount, "time", time, "delay", delay, "id", id.ToString(),
                                                 "oncomplete", "OnCompleteITween",
                                                 "oncompletetarget", Core.MonoSingleton<iTweenManager>.Instance.gameObject,
                                                 "oncompleteparams", id));
            return result;
        }

        public static void MoveToLocal(this GameObject go, Vector3 position, float time, float delay) {
            // Unlike the helpers above, this registers nothing with the manager and returns no
            // token.
            iTween.MoveTo(go, iTween.Hash("position", position, "time", time, "islocal", true, "delay", delay));
        }

        public static bool IsPlayedTween(this GameObject go) {
            // iTween runs as a component on the animated object, so a present component means a
            // tween is attached.
            return null != go.GetComponent<iTween>();
        }
    }
}
