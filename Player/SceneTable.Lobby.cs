// The Player's scene table: the "Lobby" scene's own roots (both lobby variants; each area adds its views).
using System;
using UnityEngine;

namespace Player
{
    public static partial class SceneTable
    {
        static readonly Type[] LobbyContents =
        {
            typeof(LobbyContentView), typeof(LobbyNewContentView), typeof(MissionContentView), typeof(MailContentView),
            typeof(TopPlayerContentView), typeof(ExchangeContentView), typeof(ExchangeHistoryContentView),
            typeof(VongQuayContentView), typeof(SellOffContentView), typeof(CashInContentView)
        };

        static partial void Lobby(string scene)
        {
            if (scene != "Lobby") return;
            Root("DialogManager", typeof(DialogManager));
            Root("LobbyMainView", typeof(LobbyMainView));
            var lobby = Root("LobbyViewManager", typeof(LobbyViewManager));
            // The legacy lobby finds its content pages among its children, in SetContentActive's order.
            foreach (var page in LobbyContents) Child(lobby, page.Name, page);
            Root("TopManager", typeof(TopManager));
            Root("MiniGameLauncher", typeof(MiniGameLauncher));
            Root("PushHandler", typeof(PushHandler));
        }
    }
}
