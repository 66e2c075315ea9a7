using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Assets.Scripts.Core.Network;
using GameServer;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;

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
            Server = server ?? GameServerHost.Start(FreePortPair(), 1);
            Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "xocdia-tests-" + Guid.NewGuid().ToString("N"));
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
