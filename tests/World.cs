using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using GameServer;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// One game client in-process (the Player's host and scene table) against the server stand-in on free
    /// loopback ports.
    /// </summary>
    public sealed class World : IDisposable
    {
        public readonly GameServerHost Server;
        public readonly PlayerHost Player;
        public readonly string Prefs;

        public World(GameServerHost server = null, string prefs = null)
        {
            // The game's statics outlive an earlier World in the same test run, as they never do in one app run.
            Singleton<IncomeMessageProcessor>.Instance = null;
            Singleton<OutgoingMessageProcessor>.Instance = null;
            Singleton<IEnumeratorHelper>.Instance = null;
            typeof(NetworkProcessor).GetField("isCheckingDisconnect", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            TopManager.Instance = null;
            ClientConfigs.User = null;
            ServerConfigs.ActiveConfig = new ActiveConfig();
            Server = server ?? StartServer();
            Prefs = prefs ?? NewPrefs();
            Player = new PlayerHost(Server.ConfigUrl, Prefs);
            Player.Start();
        }

        /// <summary>Ticks fixed frames until the condition holds; fails after timeout seconds of real time.</summary>
        public void Until(Func<bool> condition, string what, double timeout = 20)
        {
            var end = DateTime.UtcNow.AddSeconds(timeout);
            while (!condition())
            {
                if (DateTime.UtcNow > end) throw new TimeoutException("timed out waiting for " + what + " (scene " + SceneManager.GetActiveScene().name + ")");
                EngineHost.Tick(0.02f);
                System.Threading.Thread.Sleep(1);
            }
        }

        public void Run(double seconds)
        {
            for (int i = 0; i < seconds / 0.02; i++)
            {
                EngineHost.Tick(0.02f);
                System.Threading.Thread.Sleep(1);
            }
        }

        public string Click(string member) { Player.Click(member, null); return member; }

        /// <summary>Types the text into the field ("Type.field"), as the Player's type command does.</summary>
        public void Type(string field, string text) { Player.TypeText(field + " " + text, null); }

        /// <summary>The texts under the first active view of that type (the whole screen without one), or nothing while none is open.</summary>
        public string Screen(string under = null)
        {
            try { return Player.Show(under); }
            catch (InvalidOperationException) { return string.Empty; }
        }

        /// <summary>Waits for the connected Lobby and lets it settle.</summary>
        public World InLobby()
        {
            Until(() => SceneManager.GetActiveScene().name == "Lobby" && NetworkProcessor.NetWorkState == NetWorkState.CONNECTED, "the lobby");
            Run(0.3);
            return this;
        }

        /// <summary>A new account on the server ("Ba name" unless a display name is given), changed by setup under the server's lock.</summary>
        public User NewUser(string name, string password = "secret1", string displayName = null, Action<User> setup = null)
        {
            lock (Server.Sync)
            {
                User user = Server.State.CreateAccount(name, password, displayName ?? "Ba " + name, 0).User;
                if (setup != null) setup(user);
                return user;
            }
        }

        /// <summary>Logs in with the Lobby's login form, opened as its page is, and waits for the user.</summary>
        public void LogIn(string name, string password = "secret1")
        {
            View<LobbyLoginView>();
            Type("LobbyLoginView.userNameTv", name);
            Type("LobbyLoginView.pwsdTv", password);
            Click("LobbyLoginView.OnBtnLoginClicked");
            Until(() => ClientConfigs.User != null && ClientConfigs.User.userName == name, "the login of " + name);
        }

        /// <summary>A new account (as NewUser makes it) logged in with the login form.</summary>
        public User LogInAsNew(string name, string password = "secret1", string displayName = null, Action<User> setup = null)
        {
            User user = NewUser(name, password, displayName, setup);
            LogIn(name, password);
            return user;
        }

        /// <summary>The user's Ring on the server.</summary>
        public long Money(User user) { lock (Server.Sync) return user.money; }

        /// <summary>Clicks OK on the dialog pop-up and lets it close.</summary>
        public void DialogOk() { Object.FindObjectOfType<DialogManager>().popupDialog.OnBtnOKClicked(); Run(0.5); }

        /// <summary>The dialog pop-up's message.</summary>
        public static string Dialog() { return Object.FindObjectOfType<DialogManager>().popupDialog.lbContent.text; }

        /// <summary>The notification pop-up's message.</summary>
        public static string Notification() { return Object.FindObjectOfType<DialogManager>().popupNotification.lbContent.text; }

        /// <summary>The view the active scene holds, opened as its page or pop-up would open it.</summary>
        public static T View<T>() where T : Component
        {
            T view = Held<T>();
            Assert.True(view != null, "the " + SceneManager.GetActiveScene().name + " scene has no " + typeof(T).Name);
            var hidden = new List<GameObject>();
            for (var t = view.transform; t != null; t = t.parent) if (!t.gameObject.activeSelf) hidden.Insert(0, t.gameObject);
            foreach (var go in hidden)
            {
                if (go.GetComponent<UIPage>() != null) go.GetComponent<UIPage>().ShowPage();
                else if (go.GetComponent<UIPopUp>() != null) go.GetComponent<UIPopUp>().ShowDialog();
                else go.SetActive(true);
            }
            return view;
        }

        /// <summary>The view the active scene holds, shown or hidden; null without one.</summary>
        static T Held<T>() where T : Component
        {
            return SceneManager.GetActiveScene().GetRootGameObjects().Select(r => r.GetComponentInChildren<T>(true)).FirstOrDefault(v => v != null);
        }

        /// <summary>What Debug.Log / Application.OpenURL print while action runs.</summary>
        public static string Printed(Action action)
        {
            var was = Console.Out;
            var text = new StringWriter();
            Console.SetOut(text);
            try { action(); } finally { Console.SetOut(was); }
            return text.ToString();
        }

        /// <summary>A private field of the object.</summary>
        public static T Field<T>(object obj, string name)
        {
            return (T)obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
        }

        /// <summary>A server stand-in on free ports, changed by setup under its lock before any client connects.</summary>
        public static GameServerHost StartServer(Action<State> setup = null)
        {
            var server = GameServerHost.Start(FreePortPair(), 1);
            if (setup != null) lock (server.Sync) setup(server.State);
            return server;
        }

        /// <summary>A new, empty prefs folder's path.</summary>
        public static string NewPrefs() { return Path.Combine(Path.GetTempPath(), "xocdia-tests-" + Guid.NewGuid().ToString("N")); }

        public static int FreePortPair()
        {
            for (int attempt = 0; ; attempt++)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                try
                {
                    var next = new TcpListener(IPAddress.Loopback, port + 1);
                    next.Start();
                    next.Stop();
                    return port;
                }
                catch (SocketException) when (attempt < 20) { }
            }
        }

        public void Dispose()
        {
            EngineHost.Reset();
            Server.Stop();
        }
    }
}
