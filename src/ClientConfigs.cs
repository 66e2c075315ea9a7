using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.PushApi;
using UnityEngine;

/// <summary>
/// State of the running client shared by every scene: the logged-in user, the game and room the
/// user is in, and data received from the server along the way.
/// </summary>
public static class ClientConfigs
{
    /// <summary>
    /// Null until a login, register or reconnect succeeds, and again after a forced logout.
    /// </summary>
    public static User User;

    /// <summary>
    /// Jackpot values of every game, kept up to date by the pot pushes.
    /// </summary>
    public static PotData PotData = new PotData();

    /// <summary>
    /// Balance played in the current room: 0 money, 1 money_k.
    /// </summary>
    public static int BetType;

    /// <summary>
    /// Stake unit of the current Xoc Dia room (its first chip value).
    /// </summary>
    public static long ODDS;

    public static string GameId = string.Empty;
    public static string SubGameId = string.Empty;
    public static int RoomId;

    /// <summary>
    /// Seat the user was invited to, used when the invited room is entered.
    /// </summary>
    public static int SeatIdInvite;

    /// <summary>
    /// What the local user is in the current Xoc Dia room: watching, seated or the master.
    /// </summary>
    public static UserStage Stage = UserStage.VIEW;

    /// <summary>
    /// Seconds to wait before the next round action after entering a room.
    /// </summary>
    public static int TimeWaiting;

    /// <summary>
    /// Session id saved by the last run, tried for a reconnect at start.
    /// </summary>
    public static string OldSessionId;

    public static bool IsForceLogout;
    public static bool IsInvited;

    /// <summary>
    /// Set when a login finds the user still in a room, so the game scene reconnects instead of
    /// entering.
    /// </summary>
    public static bool IsReconnected;

    public static bool IsCheckApplicationPause = true;
    public static bool HasNewMail;
    public static bool DontShowCashInHelp;

    public static string Hotline = string.Empty;
    public static string FacebookLink = string.Empty;
    public static string CurrentFBAccessToken;

    /// <summary>
    /// Announcements shown by the scrolling notification bars.
    /// </summary>
    public static List<ServerMessage> NotifyMessage = new List<ServerMessage>();

    public static UTMData UTMData;
    public static UTMData UTMDataFacebook;

    /// <summary>
    /// True once the Facebook deep link was read (or given up on); the server config waits for it.
    /// </summary>
    public static bool LoadedUTMFacebook;

    /// <summary>
    /// World position of toasts shown at the top of the screen.
    /// </summary>
    public static Vector3 TOAST_TOP = new Vector3(0f, 3f, 0f);
}
