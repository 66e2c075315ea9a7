/*
 * Each connection attempt owns its own TcpClient and thread, while the shared fields name only the
 * current client. A thread checks that its client is still current before it changes state or
 * raises an event, so the thread of an earlier Connect, or one ended by Close, stops without
 * reporting anything. Send may be called from any thread.
 */
namespace Assets.Scripts.Core.Network
{
    using System;
    using System.IO;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// INet over TCP. Connect starts a background thread that connects, then reads frames and raises
    /// OnRecievedPacket for each packet on that thread. OnConnectError is raised when the connection
    /// cannot be made, OnDisconnected when an open connection ends other than by Close.
    /// </summary>
    public class TcpNet : INet
    {
        /// <summary>
        /// Guards client, stream, connecting and connected; it is held only briefly, never during
        /// socket I/O or event calls.
        /// </summary>
        private readonly object sync = new object();
        private TcpClient client;
        private NetworkStream stream;
        private bool connecting;
        private bool connected;

        public bool IsConnecting()
        {
            lock (sync)
            {
                return connecting;
            }
        }

        public override bool IsConnected()
        {
            lock (sync)
            {
                return connected;
            }
        }

        public override void Connect(string host, int port)
        {
            // Dropping the earlier client first makes its thread no longer current, so it ends
            // without raising events.
            Close();
            TcpClient newClient = new TcpClient();
            newClient.NoDelay = true;
            lock (sync)
            {
                client = newClient;
                connecting = true;
            }

            Thread thread = new Thread(() => Run(newClient, host, port));
            thread.IsBackground = true;
            thread.Name = "NetworkClient " + host + ":" + port;
            thread.Start();
        }

        private void Run(TcpClient tcp, string host, int port)
        {
            try
            {
                tcp.Connect(host, port);
            }
            catch (Exception e)
            {
                // A failed connect is reported only if no Close or newer Connect has replaced this
                // client meanwhile.
                bool current;
                lock (sync)
                {
                    current = client == tcp;
                    if (current)
                    {
                        connecting = false;
                        client = null;
                    }
                }

                tcp.Close();
                if (current && OnConnectError != null)
                {
                    OnConnectError(this, new NetSocketEventArgs(e.Message));
                }

                return;
            }

            NetworkStream tcpStream = tcp.GetStream();
            lock (sync)
            {
                if (client != tcp)
                {
                    // Closed while connecting.
                    tcp.Close();
                    return;
                }

                stream = tcpStream;
                connecting = false;
                connected = true;
            }

            // Raised on the reading thread, outside the lock.
            if (OnConnected != null)
            {
                OnConnected(this, new NetSocketEventArgs());
            }

            try
            {
                while (true)
                {
                    // A clean end before a frame gives null and leaves the loop; a bad length or a
                    // stream cut inside a frame throws and lands in the outer catch.
                    byte[] body = MessagePacket.ReadFrame(tcpStream);
                    if (body == null)
                    {
                        break;
                    }

                    MessagePacket packet;
                    try
                    {
                        // Unpack reads the static session key at each packet, so a key set after
                        // the exchange applies from the next packet on.
                        packet = MessagePacket.Unpack(body);
                    }
                    catch (Exception e)
                    {
                        // A bad packet is dropped; the connection stays up.
                        if (OnIOError != null)
                        {
                            OnIOError(this, new NetSocketEventArgs("Bad packet: " + e.Message));
                        }

                        continue;
                    }

                    if (OnRecievedPacket != null)
                    {
                        OnRecievedPacket(this, packet, null);
                    }
                }
            }
            catch (Exception e)
            {
                // Close shuts the socket and makes the blocked read throw; that case is not
                // current and stays silent.
                if (IsCurrent(tcp) && OnIOError != null)
                {
                    OnIOError(this, new NetSocketEventArgs(e.Message));
                }
            }

            bool wasCurrent;
            lock (sync)
            {
                // Only the current client clears shared state, so a stale thread cannot wipe out a
                // newer connection.
                wasCurrent = client == tcp;
                if (wasCurrent)
                {
                    connected = false;
                    client = null;
                    stream = null;
                }
            }

            tcp.Close();
            if (wasCurrent && OnDisconnected != null)
            {
                OnDisconnected();
            }
        }

        private bool IsCurrent(TcpClient tcp)
        {
            lock (sync)
            {
                return client == tcp;
            }
        }

        public override int Send(byte[] byteData)
        {
            NetworkStream current;
            lock (sync)
            {
                // The stream is taken under the lock but written outside it, so a slow write never
                // blocks state checks.
                current = connected ? stream : null;
            }

            if (current == null)
            {
                return 0;
            }

            try
            {
                // Locking the stream keeps frames from two sending threads from interleaving.
                lock (current)
                {
                    current.Write(byteData, 0, byteData.Length);
                }

                if (OnSent != null)
                {
                    OnSent(this, new NetSocketEventArgs(byteData.Length));
                }

                return byteData.Length;
            }
            catch (Exception e)
            {
                if (OnIOError != null)
                {
                    OnIOError(this, new NetSocketEventArgs(e.Message));
                }

                // A failed write closes the connection, so later sends return 0 at once;
                // NetworkClient treats 0 as a dropped packet.
                Close();
                return 0;
            }
        }

        public override int Send(string data, Encoding encoding)
        {
            return Send(encoding.GetBytes(data));
        }

        /// <summary>
        /// Closing on purpose raises no event; the reading thread ends on its own.
        /// </summary>
        public override bool Close()
        {
            TcpClient old;
            lock (sync)
            {
                // The old client is swapped out under the lock before it is closed, so its reading
                // thread finds itself no longer current.
                old = client;
                client = null;
                stream = null;
                connected = false;
                connecting = false;
            }

            if (old != null)
            {
                old.Close();
                if (OnClose != null)
                {
                    OnClose(this, new NetSocketEventArgs());
                }
            }

            return true;
        }
    }
}
