using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.CRT;

/// <summary>
/// Settings of the app and of the server it talks to: the app's identity (AppVersion), where the
/// server is (AppConfig and the config URL), and what the server sends after connecting.
/// </summary>
public static class ServerConfigs
{
    /// <summary>
    /// Feature switches; replaced by the user's own switches at login.
    /// </summary>
    public static ActiveConfig ActiveConfig = new ActiveConfig();

    /// <summary>
    /// SMS top-up numbers and formats from the CRT response.
    /// </summary>
    public static SmsConfig SmsConfig;

    /// <summary>
    /// "content|number" of the password recovery SMS.
    /// </summary>
    public static string SmsMk;

    /// <summary>
    /// Card networks and prices for card top-up and cash-out, from the server config.
    /// </summary>
    public static TeleconService TeleconService;

    /// <summary>
    /// Games the server has stopped for maintenance.
    /// </summary>
    public static List<GameEnum> ListGameMaintenance = new List<GameEnum>();

    /// <summary>
    /// Store products of in-app purchase, filled from the card types of type 3.
    /// </summary>
    public static List<IAPProduct> IABList = new List<IAPProduct>();

    /// <summary>
    /// Names of the card networks in the order of the quick cash-in buttons.
    /// </summary>
    public static List<string> ListCadType = new List<string> { "Viettel", "Mobifone", "Vinaphone", "Gate", "Vcoin" };

    /// <summary>
    /// Quick chat sentences of the game table, one per line.
    /// </summary>
    public static string QuickChat = "Chào cả làng!\nNhanh lên nào!\nChẵn đi!\nLẻ đi!\nĐỏ quá!\nĐen quá!\nCảm ơn nhé!\nTạm biệt!";

    /// <summary>
    /// Game server host and port; the config URL gives them when IsUserFixedServer is set.
    /// </summary>
    public static string ServerAddress;
    public static int ServerPort;

    /// <summary>
    /// Address of the server config (host, port, card settings, app versions).
    /// </summary>
    public static string URLConfig;

    public static string OTPLink;

    /// <summary>
    /// True when the server address is read from URLConfig rather than set in AppConfig.
    /// </summary>
    public static bool IsUserFixedServer;

    /// <summary>
    /// Shows the server's win figures in the mini games (test builds and debug users).
    /// </summary>
    public static bool IsShowWinUserMoney;

    /// <summary>
    /// The store is reviewing this version.
    /// </summary>
    public static bool IsReviewing;

    public static string productId;
    public static string productName;
    public static string productVersion;
    public static string serverVersion;
    public static string AssetBundleURL;
    public static string PushwooshAppCode;
    public static string PushwooshGcmNumber;
}
