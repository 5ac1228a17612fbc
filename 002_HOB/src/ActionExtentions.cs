/*
 * Extension methods that call an Action of zero to three arguments only when it is not null, so an
 * event field with no subscribers can be raised without a separate check.
 */
using System;

public static class ActionExtentions {
    public static void SafeInvoke(this Action invocationTarget) {
        if (invocationTarget != null) {
            invocationTarget();
        }
    }

    public static void SafeInvoke<T>(this Action<T> invocationTarget, T arg) {
        if (invocationTarget != null) {
            invocationTarget(arg);
        }
    }

    public static void SafeInvoke<T1, T2>(this Action<T1, T2> invocationTarget, T1 arg1, T2 arg2) {
        if (invocationTarget != null) {
            invocationTarget(arg1, arg2);
        }
    }

    public static void SafeInvoke<T1, T2, T3>(this Action<T1, T2, T3> invocationTarget, T1 arg1, T2 arg2, T3 arg3) {
        if (invocationTarget != null) {
            invocationTarget(arg1, arg2, arg3);
        }
    }
}
