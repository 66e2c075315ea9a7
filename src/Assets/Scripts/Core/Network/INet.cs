/*
 * Declares a base network client: public UnityAction fields that callers assign to receive
 * connection, incoming data, send, error, close and packet events, plus virtual socket operations
 * that subclasses can override.
 */
using System.Text;
using UnityEngine.Events;

namespace Assets.Scripts.Core.Network
{
    public class INet
    {
        public UnityAction<object, NetSocketEventArgs> OnConnected;
        public UnityAction<object, NetSocketEventArgs> OnConnectError;
        public UnityAction<object, NetSocketEventArgs> OnIncommingData;
        public UnityAction<object, NetSocketEventArgs> OnSent;
        public UnityAction<object, NetSocketEventArgs> OnIOError;
        public UnityAction<object, NetSocketEventArgs> OnClose;

        public UnityAction<object, MessagePacket, object> OnRecievedPacket;

        public UnityAction<object, NetSocketEventArgs> OnNetworkReady;
        public UnityAction OnDisconnected;


        /// <summary>
        /// The base bodies do nothing: Connect has no effect, both Send overloads return 0, and
        /// Close and IsConnected return true.
        /// </summary>
        public virtual void Connect(string host, int port) { }
        public virtual int Send(byte[] byteData) { return 0; }
        public virtual int Send(string data, Encoding encoding) { return 0; }
        public virtual bool Close() { return true; }

        public virtual bool IsConnected() { return true; }
    }
}
