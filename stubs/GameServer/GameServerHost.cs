// Game server stand-in (the real game server is not available here): the listening server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Threading;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using Newtonsoft.Json;

namespace GameServer
{
    /// <summary>
    /// The game server on 127.0.0.1: TCP on Port for the game, HTTP on Port + 1 for the config and
    /// the asset bundles. Requests are answered one at a time under Sync by the handler registered
    /// for their (code, type).
    /// </summary>
    public class GameServerHost
    {
        private readonly TcpListener listener;
        private readonly HttpService http;
        private readonly List<ClientSession> sessions = new List<ClientSession>();
        private readonly System.Security.Cryptography.RSA rsa;
        private Thread acceptThread;
        private volatile bool stopped;

        /// <summary>
        /// Held while a request or a timer changes the State.
        /// </summary>
        public readonly object Sync = new object();

        /// <summary>
        /// Where each request/response line goes; stdout unless a test replaces it.
        /// </summary>
        public Action<string> Log = line =>
        {
            lock (Console.Out)
            {
                Console.WriteLine(line);
            }
        };

        private GameServerHost(ServerSettings settings)
        {
            Settings = settings;
            State = new State(settings.Seed);
            Handlers = new HandlerTable(this);
            rsa = System.Security.Cryptography.RSA.Create(2048);
            listener = new TcpListener(IPAddress.Loopback, settings.Port);
            http = new HttpService(this);
        }

        public ServerSettings Settings { get; private set; }

        public State State { get; private set; }

        public HandlerTable Handlers { get; private set; }

        public int Port
        {
            get { return Settings.Port; }
        }

        public int HttpPort
        {
            get { return Settings.Port + 1; }
        }

        /// <summary>
        /// The loopback address the server listens on, as the client should dial it.
        /// </summary>
        public string Address
        {
            get { return IPAddress.Loopback.ToString(); }
        }

        /// <summary>
        /// The URL the client is given as its --config.
        /// </summary>
        public string ConfigUrl
        {
            get { return "http://" + Address + ":" + HttpPort + "/config"; }
        }

        public static GameServerHost Start(int port, int seed)
        {
            ServerSettings settings = new ServerSettings();
            settings.Port = port;
            settings.Seed = seed;
            return Start(settings);
        }

        public static GameServerHost Start(ServerSettings settings)
        {
            GameServerHost host = new GameServerHost(settings);
            host.RegisterHandlers();
            host.listener.Start();
            host.http.Start();
            host.acceptThread = new Thread(host.AcceptLoop);
            host.acceptThread.IsBackground = true;
            host.acceptThread.Name = "GameServer accept";
            host.acceptThread.Start();
            host.Log("[server] game tcp " + host.Address + ":" + host.Port + ", http " + host.ConfigUrl + ", seed " + settings.Seed + ", " + host.Handlers.Count + " handlers");
            return host;
        }

        public void Stop()
        {
            if (stopped)
            {
                return;
            }

            stopped = true;
            Handlers.StopTimers();
            listener.Stop();
            http.Stop();
            foreach (ClientSession session in Clients())
            {
                session.Close();
            }

            Log("[server] stopped");
        }

        private void RegisterHandlers()
        {
            IEnumerable<Type> groups = typeof(GameServerHost).Assembly.GetTypes()
                .Where(t => typeof(IHandlers).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
                .OrderBy(t => t.FullName, StringComparer.Ordinal);
            foreach (Type type in groups)
            {
                ((IHandlers)Activator.CreateInstance(type)).Register(Handlers);
            }
        }

        private void AcceptLoop()
        {
            while (!stopped)
            {
                TcpClient tcp;
                try
                {
                    tcp = listener.AcceptTcpClient();
                }
                catch (Exception e)
                {
                    if (!stopped)
                    {
                        Log("[server] accept failed: " + e.Message);
                    }

                    return;
                }

                ClientSession session = new ClientSession(this, tcp);
                lock (sessions)
                {
                    sessions.Add(session);
                }

                Log("[connect #" + session.Id + "] " + tcp.Client.RemoteEndPoint);
                session.Start();
                PushPublicKey(session);
            }
        }

        /// <summary>
        /// The CRT 0 push opening every connection: the RSA public key as decimal strings.
        /// </summary>
        private void PushPublicKey(ClientSession session)
        {
            System.Security.Cryptography.RSAParameters key = rsa.ExportParameters(false);
            Assets.Scripts.XocDia.Network.CRT.CRT0_Push push = new Assets.Scripts.XocDia.Network.CRT.CRT0_Push();
            push.e = new BigInteger(key.Exponent, true, true).ToString();
            push.n = new BigInteger(key.Modulus, true, true).ToString();
            session.Push("CRT", 0, push);
        }

        /// <summary>
        /// Recovers the session key a client encrypted with the public key (decimal string).
        /// </summary>
        public string DecryptClientKey(string clientKey)
        {
            BigInteger c = BigInteger.Parse(clientKey);
            int size = rsa.KeySize / 8;
            byte[] raw = c.ToByteArray(true, true);
            byte[] block = new byte[size];
            Buffer.BlockCopy(raw, 0, block, size - raw.Length, raw.Length);
            byte[] plain = rsa.Decrypt(block, System.Security.Cryptography.RSAEncryptionPadding.Pkcs1);
            return System.Text.Encoding.UTF8.GetString(plain);
        }

        internal void HandleRequest(ClientSession session, MessagePacket packet)
        {
            Log("[recv #" + session.Id + "] " + packet);
            Handler handler = Handlers.Find(packet.Code, packet.Type);
            ResponseObject response;
            lock (Sync)
            {
                try
                {
                    if (handler == null)
                    {
                        throw new GameError(-1, "Yêu cầu không được hỗ trợ: " + packet.Code + "/" + packet.Type);
                    }

                    RequestContext context = new RequestContext { Host = this, Session = session, Packet = packet };
                    object data = handler(context);
                    if (data == null)
                    {
                        return;
                    }

                    response = new ResponseObject { status = true, data = JsonConvert.SerializeObject(data) };
                }
                catch (GameError e)
                {
                    response = new ResponseObject { status = false, error = new ErrorMessage(e.Code, e.Message) };
                }
                catch (Exception e)
                {
                    Log("[error #" + session.Id + "] " + packet.Code + "/" + packet.Type + ": " + e);
                    response = new ResponseObject { status = false, error = new ErrorMessage(-2, "Lỗi máy chủ") };
                }

                session.Reply(packet, response);
            }
        }

        internal void OnClosed(ClientSession session)
        {
            lock (sessions)
            {
                sessions.Remove(session);
            }

            Log("[close #" + session.Id + "]");
        }

        public List<ClientSession> Clients()
        {
            lock (sessions)
            {
                return new List<ClientSession>(sessions);
            }
        }

        /// <summary>
        /// Pushes data to every connected client.
        /// </summary>
        public void PushAll(string code, int type, object data)
        {
            foreach (ClientSession session in Clients())
            {
                session.Push(code, type, data);
            }
        }

        public void PushAllRaw(string code, int type, string json)
        {
            foreach (ClientSession session in Clients())
            {
                session.PushRaw(code, type, json);
            }
        }

        /// <summary>
        /// Pushes data to the connections (ClientSession.Id) listed.
        /// </summary>
        public void PushTo(HashSet<int> connections, string code, int type, object data)
        {
            foreach (ClientSession session in Clients())
            {
                if (connections.Contains(session.Id))
                {
                    session.Push(code, type, data);
                }
            }
        }

        /// <summary>
        /// Sends a game's round pushes, in order, to each connection that has its session key and
        /// entered the push's room (watchers: the rooms of each ClientSession.Id; room 0 reaches every
        /// connection), except the push's ExceptConnection.
        /// </summary>
        public void Deliver(List<RoundPush> pushes, Dictionary<int, HashSet<int>> watchers)
        {
            if (pushes.Count == 0)
            {
                return;
            }

            foreach (ClientSession session in Clients())
            {
                if (session.Key == null)
                {
                    continue;
                }

                User user = Accounts.UserOrNull(State, session);
                HashSet<int> rooms;
                watchers.TryGetValue(session.Id, out rooms);
                foreach (RoundPush push in pushes)
                {
                    if ((push.RoomId != 0 && (rooms == null || !rooms.Contains(push.RoomId))) || push.ExceptConnection == session.Id)
                    {
                        continue;
                    }

                    object data = push.Data(user);
                    if (data != null)
                    {
                        session.Push(push.Code, push.Type, data);
                    }
                }
            }
        }
    }
}
