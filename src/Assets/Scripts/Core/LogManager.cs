using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kinds of log line written by LogManager.
/// </summary>
public enum LType
{
    LogInfo,
    LogError,
    LogNetwork
}

/// <summary>
/// Game log front: every line goes to the Unity console through Debug.Log / Debug.LogError.
/// </summary>
public static class LogManager
{
    /// <summary>
    /// Upper-case packet codes whose traffic is not logged (the once-a-second ping).
    /// </summary>
    public static List<string> ListCodeIgnoreLog = new List<string> { "PNG" };

    public static void Log(string message, LType type = 0)
    {
        if (type == LType.LogError)
        {
            LogError(message);
            return;
        }

        Debug.Log("[" + type + "] " + message);
    }

    public static void LogError(string message)
    {
        Debug.LogError("[" + LType.LogError + "] " + message);
    }

    public static void LogNetwork(string message)
    {
        Log(message, LType.LogNetwork);
    }
}
