using UnityEngine;

/// <summary>
/// Analytics events of the game (sessions, logins, registrations, rooms). The analytics SDK
/// (Fabric Answers) is not part of this build, so each event is written to the log.
/// </summary>
public static class FabricLog
{
    /// <summary>
    /// Start of a connected session, timestamp in Unix seconds.
    /// </summary>
    public static void TrackSession(long timestamp)
    {
        Track("Session", "timestamp=" + timestamp);
    }

    public static void TrackReconnect()
    {
        Track("Reconnect", string.Empty);
    }

    public static void TrackRegister()
    {
        Track("Register", string.Empty);
    }

    public static void TrackLoginSuccess(int loginType)
    {
        Track("Login", "success, loginType=" + loginType);
    }

    public static void TrackLoginFail(int loginType)
    {
        Track("Login", "fail, loginType=" + loginType);
    }

    public static void TrackRoomJoin(string gameId, long betValue)
    {
        Track("RoomJoin", "gameId=" + gameId + ", bet=" + betValue);
    }

    public static void TrackRoomQuit(string gameId)
    {
        Track("RoomQuit", "gameId=" + gameId);
    }

    private static void Track(string eventName, string attributes)
    {
        Debug.Log("[Fabric] " + eventName + (string.IsNullOrEmpty(attributes) ? string.Empty : ": " + attributes));
    }
}
