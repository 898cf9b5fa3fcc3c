/*
 * Filters log messages by the type that sends them. On a type's first message its threshold is
 * read from config and cached, and a message reaches ELMERIA.Log only when its level is at or
 * above that threshold. The Spam, Debug and Info internals and DetermineLogLevel carry
 * Conditional("ENABLE_LOG"), so calls to them are compiled out when that symbol is undefined; the
 * warning path is never removed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Debug = UnityEngine.Debug;

public class GPBase
{
    /// <summary>
    /// Ordered from most to least verbose, so the checks compare with &lt;=; Unknown is 0 and
    /// therefore lets every level through.
    /// </summary>
    private enum LogLevel {  Unknown = 0, Spam, Debug, Info, Warning, Error};

    /// <summary>
    /// Filled once per type and never cleared, so a config change made after a type's first message
    /// does not affect that type.
    /// </summary>
    private static Dictionary<Type, LogLevel> logLevels = new Dictionary<Type, LogLevel>();

	/// <summary>
	/// A per-type option named "logLevel" plus the type's name, e.g. "logLevelGPLocationService",
	/// overrides defaultLogLevel; an unrecognized name gives Unknown.
	/// </summary>
	[Conditional("ENABLE_LOG")]
    private static void DetermineLogLevel(Type type, ref LogLevel logLevel)
    {
        string logLevelDefault = ELMERIA.Config.GetString("defaultLogLevel");
        string logLevelName = logLevelDefault;
        string logLevelKey = "logLevel" + type;
        ELMERIA.Config.StringOption logLevelOption = ELMERIA.Config.GetString(logLevelKey);
        if (logLevelOption != null)
        {
            logLevelName = logLevelOption;
        }
        switch (logLevelName)
        {
            case "Spam" : logLevel = LogLevel.Spam;     break;
            case "Debug": logLevel = LogLevel.Debug;    break;
            case "Info" : logLevel = LogLevel.Info;     break;
            case "Warning" : logLevel = LogLevel.Warning;   break;
            case "Error" : logLevel = LogLevel.Error;   break;
            default : logLevel = LogLevel.Unknown;      break;
        }
    }

    [Conditional("ENABLE_LOG")]
    protected void LogSpam(string message)
    {
    }
    [Conditional("ENABLE_LOG")]
    public static void LogSpam(Type type, string message)
    {
    }
    [Conditional("ENABLE_LOG")]
    public static void LogSpamInternal(string message, Type type)
    {
		LogLevel logLevel = LogLevel.Unknown;
		if (!logLevels.TryGetValue(type, out logLevel))
		{
			DetermineLogLevel(type, ref logLevel);
			logLevels[type] = logLevel;
		}
        if (logLevel <= LogLevel.Spam)
        {
            ELMERIA.Log.Spam(message);
        }
    }

    [Conditional("ENABLE_LOG")]
    protected void LogDebug(string message)
    {
    }
    [Conditional("ENABLE_LOG")]
    public static void LogDebug(Type type, string message)
    {
    }
    [Conditional("ENABLE_LOG")]
    public static void LogDebugInternal(string message, Type type)
    {
        LogLevel logLevel = LogLevel.Unknown;
        if (!logLevels.TryGetValue(type, out logLevel))
        {
            DetermineLogLevel(type, ref logLevel);
            logLevels[type] = logLevel;
        }
        if (logLevel <= LogLevel.Debug)
        {
            ELMERIA.Log.Debug(message);
        }
    }

    
    [Conditional("ENABLE_LOG")]
    protected void LogInfo(string message)
    {
    }

    [Conditional("ENABLE_LOG")]
    public static void LogInfo(Type type, string message)
    {
    }

    [Conditional("ENABLE_LOG")]
    public static void LogInfoInternal(string message, Type type)
    {
        LogLevel logLevel = LogLevel.Unknown;
        if (!logLevels.TryGetValue(type, out logLevel))
        {
            DetermineLogLevel(type, ref logLevel);
            logLevels[type] = logLevel;
        }
        if (logLevel <= LogLevel.Info)
        {
            ELMERIA.Log.Info(message);
        }
    }

    /// <summary>
    /// Filters by the runtime type, so a subclass uses its own option rather than GPBase's.
    /// </summary>
    protected void LogWarning(string message)
    {
        LogWarningInternal(message, this.GetType());
    }

    public static void LogWarning(Type type, string message)
    {
        LogWarningInternal(message, type);
    }

    public static void LogWarningInternal(string message, Type type)
    {
        LogLevel logLevel = LogLevel.Unknown;
        if (!logLevels.TryGetValue(type, out logLevel))
        {
            // Without ENABLE_LOG this call is removed and Unknown is cached, so every warning
            // prints; with a threshold of Error, warnings are dropped.
            DetermineLogLevel(type, ref logLevel);
            logLevels[type] = logLevel;
        }
        if (logLevel <= LogLevel.Warning)
        {
            ELMERIA.Log.Warning(message);
        }
    }

	[Conditional("ENABLE_ASSERT")]
	public void Assert(bool condition, string message)
    {
    }
}
