/*
 * Applies the server chosen in the Inspector at Awake. It writes the address, the win-money
 * display flag and the config URL into static ServerConfigs fields that other code reads.
 */
using UnityEngine;

public class AppConfig : MonoBehaviour
{
    public enum ServerEnum
    {
        From_Config,
        Main,
        Tuan,
        Test,
        Other
    }

    public ServerEnum currentServer;
    public bool IsShowWinUserMoney;
    public string serverAddress;
    public string urlConfig;

    private void Awake()
    {
        // Cleared first so that only the From_Config case leaves the flag set; that case keeps
        // whatever ServerAddress already holds.
        ServerConfigs.IsUserFixedServer = false;
        switch (currentServer)
        {
            case ServerEnum.From_Config:
                ServerConfigs.IsUserFixedServer = true;
                break;
            case ServerEnum.Main:
                ServerConfigs.ServerAddress = "server.game.example";
                break;
            case ServerEnum.Tuan:
                ServerConfigs.ServerAddress = "192.168.0.115";
                break;
            case ServerEnum.Test:
                ServerConfigs.ServerAddress = "192.168.0.190";
                break;
            case ServerEnum.Other:
                // Other takes the address typed into the serverAddress field.
                ServerConfigs.ServerAddress = serverAddress;
                break;
        }

        ServerConfigs.IsShowWinUserMoney = IsShowWinUserMoney;
        ServerConfigs.URLConfig = urlConfig;
    }
}
