namespace Assets.Scripts.Core.Network
{
    using UnityEngine.Events;

    /// <summary>
    /// The game's one connection. Requests go through the OutgoingMessageProcessor queue; packets
    /// read on the socket thread are handed to IncomeMessageProcessor on the main loop. Each new
    /// connection starts without a session key, so packets travel plain until the CRT key exchange.
    /// </summary>
    public static class NetworkClient
    {
        /// <summary>
        /// Raised on the socket thread when a connection cannot be made.
        /// </summary>
        public static UnityAction OnConnectErrorCallback;

        private static TcpNet net;
        private static string host;
        private static int port;

        public static void Init(string serverHost, int serverPort)
        {
            UnityMainThreadDispatcher.Init();
            host = serverHost;
            port = serverPort;
            if (net == null)
            {
                net = new TcpNet();
                net.OnRecievedPacket = OnRecievedPacket;
                net.OnConnectError = OnConnectError;
                net.OnConnected = (sender, e) => LogManager.Log("Connected to " + host + ":" + port, LType.LogInfo);
                net.OnIOError = (sender, e) => LogManager.LogError("Network error: " + e.Data);
                net.OnDisconnected = () => LogManager.LogError("Disconnected from " + host + ":" + port);
            }
        }

        public static void StartNetwork()
        {
            if (net == null)
            {
                LogManager.LogError("NetworkClient.StartNetwork before Init");
                return;
            }

            MessagePacket.Key = null;
            net.Connect(host, port);
        }

        public static void StopNetwork()
        {
            if (net != null)
            {
                net.Close();
            }
        }

        /// <summary>
        /// A connection being made does not count as disconnected.
        /// </summary>
        public static bool IsDisconnected()
        {
            return net == null || (!net.IsConnected() && !net.IsConnecting());
        }

        public static void SendRequest(RequestBase request)
        {
            Singleton<OutgoingMessageProcessor>.Instance.PushMessage(request);
        }

        /// <summary>
        /// Data sent while not connected is dropped.
        /// </summary>
        public static void SendData(byte[] data)
        {
            if (net == null || net.Send(data) == 0)
            {
                LogManager.LogError("Not connected, packet dropped");
            }
        }

        private static void OnRecievedPacket(object sender, MessagePacket packet, object state)
        {
            UnityMainThreadDispatcher.Enqueue(() =>
            {
                if (!LogManager.ListCodeIgnoreLog.Contains(packet.Code.ToUpper()))
                {
                    LogManager.LogNetwork(System.DateTime.Now.ToString("hh:mm:ss") + " - [RECV] - " + packet.ToString());
                }

                Singleton<IncomeMessageProcessor>.Instance.PushMessage(packet);
            });
        }

        private static void OnConnectError(object sender, NetSocketEventArgs e)
        {
            LogManager.LogError("Connect error: " + e.Data);
            if (OnConnectErrorCallback != null)
            {
                OnConnectErrorCallback();
            }
        }
    }
}
