// The Player's scene table: scenes and prefabs are not written, so each scene's root objects, pools and
// list sizes are built here in code, as the scenes would hold them. Each area of the game adds its own part
// in a file SceneTable.<Area>.cs: a partial method called for every scene load with the scene's name, and
// once at start with null to register that area's pools.
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Network;
using PathologicalGames;
using UnityEngine;

namespace Player
{
    public static partial class SceneTable
    {
        public static string ConfigUrl;

        static partial void Lobby(string scene);
        static partial void Accounts(string scene);
        static partial void LobbyServices(string scene);
        static partial void Cash(string scene);
        static partial void XocDia(string scene);
        static partial void TaiXiu(string scene);
        static partial void Poker(string scene);
        static partial void Mari(string scene);
        static partial void Slots(string scene);
        static partial void LongHo(string scene);
        static partial void DogRacing(string scene);

        public static void Install()
        {
            EngineHost.SceneBuilder = Build;
            EngineHost.SceneFilled = StartHidden;
            EngineHost.ArraySizes = new Dictionary<string, int>();
            Parts(null);
        }

        static void Parts(string scene)
        {
            Lobby(scene);
            Accounts(scene);
            LobbyServices(scene);
            Cash(scene);
            XocDia(scene);
            TaiXiu(scene);
            Poker(scene);
            Mari(scene);
            Slots(scene);
            LongHo(scene);
            DogRacing(scene);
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
                    Root("TopManager", typeof(TopManager));
                    break;
            }
            Parts(scene);
        }

        /// <summary>Pop-ups, pages and content pages start hidden in the scenes; their Show methods open them.</summary>
        static void StartHidden(string scene)
        {
            foreach (var title in UnityEngine.Object.FindObjectsOfType<SubContentTitleView>())
            {
                if (title.GetComponent<Assets.Scripts.XocDia.Views.Lobby.AnimatableInGroupView>() == null)
                    title.gameObject.AddComponent<Assets.Scripts.XocDia.Views.Lobby.AnimatableInGroupView>();
            }
            foreach (var view in UnityEngine.Object.FindObjectsOfType<ViewBase>())
            {
                if (view.GetComponent<CanvasGroup>() == null) view.gameObject.AddComponent<CanvasGroup>();
                if (view.transform.parent != null && !shown.Contains(view.gameObject) && (view is UIPopUp || view is UIPage || view is BaseContentView))
                    view.gameObject.SetActive(false);
            }
            shown.Clear();
        }

        static readonly HashSet<GameObject> shown = new HashSet<GameObject>();

        /// <summary>Keeps a page or pop-up of the scene open at start, as the scene file has it.</summary>
        static void Shown(GameObject go) { shown.Add(go); }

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

        static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name, typeof(T)).GetComponent<T>();
        }

        static void Size(string typeAndField, int count)
        {
            EngineHost.ArraySizes[typeAndField] = count;
        }

        static void Pool(string pool, string prefab, params Type[] components)
        {
            PoolManager.RegisterPrefab(pool, prefab, components);
        }
    }
}
