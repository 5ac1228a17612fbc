/*
 * Channel-tagged logging through Debug. MonoLog sits in the global namespace; its callers reach it
 * with and without using SyroLio.Core.
 */
using System;
using SyroLio.Core;
using UnityEngine;

namespace SyroLio.Core
{
    public enum MonoLogChannel
    {
        Scene,
        UI,
        Core,
        Plugins,
        PluginsException,
        Exceptions,
        Sound
    }
}

public static class MonoLog
{
    /// <summary>
    /// Prefixes the channel name; for example, Log(MonoLogChannel.UI, "ready") writes "[UI] ready".
    /// </summary>
    public static void Log(MonoLogChannel channel, string message)
    {
        Debug.Log("[" + channel + "] " + message);
    }

    /// <summary>
    /// Same prefix as Log, at warning level.
    /// </summary>
    public static void LogWarning(MonoLogChannel channel, string message)
    {
        Debug.LogWarning("[" + channel + "] " + message);
    }

    /// <summary>
    /// Formats with string.Format before logging, so a malformed format string throws
    /// FormatException.
    /// </summary>
    public static void LogFormat(MonoLogChannel channel, string format, params object[] args)
    {
        Log(channel, string.Format(format, args));
    }

    public static void LogException(MonoLogChannel channel, Exception exception, string format, params object[] args)
    {
        // Logged as an error line: the formatted text, a colon, then the exception's ToString,
        // which includes its stack trace.
        Debug.LogError("[" + channel + "] " + string.Format(format, args) + ": " + exception);
    }
}
