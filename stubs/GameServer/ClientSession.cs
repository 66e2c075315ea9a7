// Game server stand-in (the real game server is not available here): one connected game client.
using System;
using System.Net.Sockets;
using System.Threading;
using Assets.Scripts.Core.Network;
using Newtonsoft.Json;

namespace GameServer
{
    /// <summary>
    /// A client connection: its reading thread, its session key (set by the CRT 0 request) and
    /// the sending side. Packets are framed and encrypted by the game's own MessagePacket.
    /// </summary>
    public class ClientSession
    {
        private static int nextId;

        private readonly GameServerHost host;
        private readonly TcpClient tcp;
        private readonly NetworkStream stream;
        private readonly object sendLock = new object();
        private bool closed;

        public ClientSession(GameServerHost host, TcpClient tcp)
        {
            this.host = host;
            this.tcp = tcp;
            tcp.NoDelay = true;
            stream = tcp.GetStream();
            Id = Interlocked.Increment(ref nextId);
        }

        public int Id { get; private set; }

        /// <summary>
        /// The session key the client sent in CRT 0; null until then, so packets go plain.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Session id of the user logged in on this connection, if any.
        /// </summary>
        public string SessionId { get; set; }

        public bool IsClosed
        {
            get { return closed; }
        }

        internal void Start()
        {
            Thread thread = new Thread(ReadLoop);
            thread.IsBackground = true;
            thread.Name = "GameServer client " + Id;
            thread.Start();
        }

        private void ReadLoop()
        {
            try
            {
                while (true)
                {
                    byte[] body = MessagePacket.ReadFrame(stream);
                    if (body == null)
                    {
                        break;
                    }

                    MessagePacket packet;
                    try
                    {
                        packet = MessagePacket.Unpack(body, Key);
                    }
                    catch (Exception e)
                    {
                        // Typically a packet the client encrypted before its CRT 0 arrived here.
                        host.Log("[drop #" + Id + "] " + e.Message);
                        continue;
                    }

                    host.HandleRequest(this, packet);
                }
            }
            catch (Exception e)
            {
                if (!closed)
                {
                    host.Log("[error #" + Id + "] " + e.Message);
                }
            }

            Close();
        }

        /// <summary>
        /// Answers a request: senderid is the request's.
        /// </summary>
        public void Reply(MessagePacket request, ResponseObject response)
        {
            Send(request.Code, request.Type, request.senderid, response);
        }

        /// <summary>
        /// A push has senderid 0.
        /// </summary>
        public void Push(string code, int type, object data)
        {
            Send(code, type, 0, new ResponseObject { status = true, data = JsonConvert.SerializeObject(data) });
        }

        public void PushRaw(string code, int type, string json)
        {
            Send(code, type, 0, new ResponseObject { status = true, data = json });
        }

        public void Send(string code, int type, int senderId, ResponseObject response)
        {
            MessagePacket packet = new MessagePacket();
            packet.Code = code;
            packet.Type = type;
            packet.senderid = senderId;
            packet.Content = JsonConvert.SerializeObject(response);
            lock (sendLock)
            {
                if (closed)
                {
                    return;
                }

                try
                {
                    byte[] frame = packet.Pack(Key);
                    stream.Write(frame, 0, frame.Length);
                    host.Log("[send #" + Id + "] " + packet);
                }
                catch (Exception e)
                {
                    host.Log("[error #" + Id + "] send " + code + "/" + type + ": " + e.Message);
                }
            }
        }

        public void Close()
        {
            lock (sendLock)
            {
                if (closed)
                {
                    return;
                }

                closed = true;
            }

            tcp.Close();
            host.OnClosed(this);
        }
    }
}
