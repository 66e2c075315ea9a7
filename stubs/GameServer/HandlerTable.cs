// Game server stand-in (the real game server is not available here): request handlers by (code, type).
using System;
using System.Collections.Generic;
using System.Threading;
using Assets.Scripts.Core.Network;
using Newtonsoft.Json;

namespace GameServer
{
    /// <summary>
    /// One request being answered.
    /// </summary>
    public class RequestContext
    {
        public GameServerHost Host;
        public ClientSession Session;
        public MessagePacket Packet;

        public State State
        {
            get { return Host.State; }
        }

        /// <summary>
        /// Answers now, so pushes sent after this reach the client after the reply; the handler then
        /// returns null so nothing more is sent.
        /// </summary>
        public void Reply(object response)
        {
            Session.Reply(Packet, new ResponseObject { status = true, data = JsonConvert.SerializeObject(response) });
        }
    }

    /// <summary>
    /// Returns the response object (sent as the data of ResponseObject{status=true}), or throws
    /// GameError for an error reply. Returning null sends no reply.
    /// </summary>
    public delegate object Handler(RequestContext context);

    /// <summary>
    /// A group of handlers. Every class of this assembly that implements it is created once per
    /// server and registers its handlers, so a new group is just a new file.
    /// </summary>
    public interface IHandlers
    {
        void Register(HandlerTable table);
    }

    public class HandlerTable
    {
        private readonly Dictionary<string, Handler> handlers = new Dictionary<string, Handler>();
        private readonly List<Timer> timers = new List<Timer>();

        public HandlerTable(GameServerHost host)
        {
            Host = host;
        }

        public GameServerHost Host { get; private set; }

        /// <summary>
        /// Codes match in any case, as the client's own push routing does.
        /// </summary>
        public void Add(string code, int type, Handler handler)
        {
            handlers[MessagePacket.BuildCommand(code, type)] = handler;
        }

        /// <summary>
        /// The request content is decoded into TRequest, the client's own request class.
        /// </summary>
        public void Add<TRequest>(string code, int type, Func<RequestContext, TRequest, object> handler)
        {
            Add(code, type, context =>
            {
                TRequest request = JsonConvert.DeserializeObject<TRequest>(string.IsNullOrEmpty(context.Packet.Content) ? "{}" : context.Packet.Content);
                return handler(context, request);
            });
        }

        public Handler Find(string code, int type)
        {
            Handler handler;
            handlers.TryGetValue(MessagePacket.BuildCommand(code, type), out handler);
            return handler;
        }

        public int Count
        {
            get { return handlers.Count; }
        }

        /// <summary>
        /// Runs tick every period (milliseconds) under the host's Sync, logging what fails as "[error] what: ...".
        /// It stops when the host stops; the timer holds the host weakly, so it also ends when the host is gone.
        /// </summary>
        public void Every(int milliseconds, string what, Action<GameServerHost> tick)
        {
            WeakReference<GameServerHost> server = new WeakReference<GameServerHost>(Host);
            Timer timer = null;
            timer = new Timer(unused =>
            {
                GameServerHost host;
                if (!server.TryGetTarget(out host))
                {
                    timer?.Dispose();
                    return;
                }

                try
                {
                    lock (host.Sync)
                    {
                        tick(host);
                    }
                }
                catch (Exception e)
                {
                    host.Log("[error] " + what + ": " + e);
                }
            }, null, milliseconds, milliseconds);
            lock (timers)
            {
                timers.Add(timer);
            }
        }

        /// <summary>
        /// Ends every timer of Every (when the server stops).
        /// </summary>
        public void StopTimers()
        {
            lock (timers)
            {
                foreach (Timer timer in timers)
                {
                    timer.Dispose();
                }

                timers.Clear();
            }
        }
    }
}
