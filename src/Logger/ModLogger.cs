/*
 * Writes mod messages to one BepInEx log source named ContentWarningCustomFaces, created on the
 * first call to any method, at info level for Log and error level for Error.
 */
using System;
using BepInEx.Logging;

namespace ContentWarningCustomFaces.Logger;

public class ModLogger
{
    /// <summary>
    /// Shared by every caller and created lazily by CreateLogger.
    /// </summary>
    private static ManualLogSource logger;

    private static void CreateLogger()
    {
        logger = BepInEx.Logging.Logger.CreateLogSource("ContentWarningCustomFaces");
    }

    public static void Log(object message)
    {
        if (logger == null) CreateLogger();

        logger.LogInfo(message);
    }

    public static void Log(string message)
    {
        if (logger == null) CreateLogger();

        logger.LogInfo(message);
    }

    public static void Error(string message)
    {
        if (logger == null) CreateLogger();

        logger.LogError(message);
    }

    public static void Error(Exception e)
    {
        if (logger == null) CreateLogger();

        logger.LogError(e);
    }
}
