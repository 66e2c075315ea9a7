// The Player's scene table: scenes and prefabs are not written, so each scene's root objects, pools and
// list sizes are built here in code, as the scenes would hold them.
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Network;
using PathologicalGames;
using UnityEngine;

namespace Player
{
    public static class SceneTable
    {
        public static string ConfigUrl;

        public static void Install()
        {
            EngineHost.SceneBuilder = Build;
            EngineHost.SceneFilled = StartHidden;
            RegisterPools();
        }

        public static void Build(string scene)
        {
            switch (scene)
            {
                case PlayerHost.FirstScene:
                    var config = Root("AppConfig", typeof(AppConfig)).GetComponent<AppConfig>();
                    config.currentServer = AppConfig.ServerEnum.From_Config;
                    config.urlConfig = ConfigUrl;
                    Root("UnityMainThreadDispatcher", typeof(UnityMainThreadDispatcher));
                    Root("SplashView", typeof(SplashView));
                    break;
                case "Loading":
                    Root("DialogManager", typeof(DialogManager));
                    Root("LoadingView", typeof(LoadingView));
                    Root("NetworkProcessor", typeof(NetworkProcessor));
                    Root("IncomeMessageProcessor", typeof(IncomeMessageProcessor));
                    Root("OutgoingMessageProcessor", typeof(OutgoingMessageProcessor));
                    break;
                case "Lobby":
                    Root("DialogManager", typeof(DialogManager));
                    Root("LobbyMainView", typeof(LobbyMainView));
                    var lobby = Root("LobbyViewManager", typeof(LobbyViewManager));
                    // The legacy lobby finds its content pages among its children, in SetContentActive's order.
                    foreach (var page in LobbyContents) Child(lobby, page.Name, page);
                    Root("TopManager", typeof(TopManager));
                    Root("MiniGameLauncher", typeof(MiniGameLauncher));
                    Root("PushHandler", typeof(PushHandler));
                    break;
                default:
                    Debug.LogError("Scene table has no scene " + scene);
                    break;
            }
        }

        static readonly Type[] LobbyContents =
        {
            typeof(LobbyContentView), typeof(LobbyNewContentView), typeof(MissionContentView), typeof(MailContentView),
            typeof(TopPlayerContentView), typeof(ExchangeContentView), typeof(ExchangeHistoryContentView),
            typeof(VongQuayContentView), typeof(SellOffContentView), typeof(CashInContentView)
        };

        /// <summary>Pop-ups, pages and content pages start hidden in the scenes; their Show methods open them.</summary>
        static void StartHidden(string scene)
        {
            foreach (var view in UnityEngine.Object.FindObjectsOfType<ViewBase>())
            {
                if (view.transform.parent != null && (view is UIPopUp || view is UIPage || view is BaseContentView))
                    view.gameObject.SetActive(false);
            }
        }

        static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            var go = Root(name, components);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static GameObject Root(string name, params Type[] components)
        {
            var go = new GameObject(name);
            foreach (var type in components) go.AddComponent(type);
            return go;
        }

        static void RegisterPools()
        {
        }
    }
}
