// Game server stand-in (the real game server is not available here): Long Ho mini game handlers (lho 0/3/99, its
// history HIS 7 and round detail HIS 4) and its round timer; it also delivers the room pushes of dog racing.
using System;
using System.Collections.Generic;
using System.Threading;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.HIS;
using Assets.Scripts.XocDia.Network.TXM;

namespace GameServer
{
    /// <summary>
    /// lho 0 enter, lho 99 reconnect, lho 3 bet, HIS 7 the player's rounds, HIS 4 one round. A timer
    /// runs the rounds (State.LongHoTick) and sends their pushes: lho 2 steps, lho 3 bets, lho 5 deal
    /// and pay.
    /// </summary>
    public class LongHoHandlers : IHandlers
    {
        /// <summary>
        /// Weak, so the timer does not keep a stopped server alive; it ends when the server is gone.
        /// </summary>
        private WeakReference<GameServerHost> server;
        private Timer timer;

        public void Register(HandlerTable table)
        {
            table.Add<TXM0_Request>("lho", 0, (context, request) => context.State.LongHoEnter(UserOrNull(context), request.roomId, context.Session.Id));
            table.Add<TXM0_Request>("lho", 99, (context, request) => context.State.LongHoEnter(UserOrNull(context), request.roomId, context.Session.Id));
            table.Add<TXM3_Request>("lho", 3, Bet);
            table.Add<HIS0_Request>("HIS", 7, (context, request) => context.State.LongHoHistory(Accounts.UserOf(context), request.moneyType));
            table.Add<HIS2_Request>("HIS", 4, (context, request) => context.State.LongHoRoundDetail(request.moneyType, request.roundId));
            server = new WeakReference<GameServerHost>(table.Host);
            timer = new Timer(Tick, null, 100, 100);
        }

        private static object Bet(RequestContext context, TXM3_Request request)
        {
            TXM3_Response response = context.State.LongHoBet(Accounts.UserOf(context), context.Session.Id, request.roomId, request.slotId, request.bet);
            Deliver(context.Host);
            return response;
        }

        internal static User UserOrNull(RequestContext context)
        {
            User user;
            if (context.Session.SessionId != null && context.State.Sessions.TryGetValue(context.Session.SessionId, out user))
            {
                return user;
            }

            return null;
        }

        private void Tick(object unused)
        {
            GameServerHost host;
            if (!server.TryGetTarget(out host))
            {
                timer.Dispose();
                return;
            }

            try
            {
                lock (host.Sync)
                {
                    host.State.LongHoTick();
                    Deliver(host);
                }
            }
            catch (Exception e)
            {
                host.Log("[error] long ho round: " + e);
            }
        }

        /// <summary>
        /// Sends the rounds' pushes, in order, to each connection that has its session key and entered
        /// the push's room.
        /// </summary>
        internal static void Deliver(GameServerHost host)
        {
            List<RoundPush> pushes = host.State.TakeRoundPushes();
            if (pushes.Count == 0)
            {
                return;
            }

            foreach (ClientSession session in host.Clients())
            {
                HashSet<int> rooms;
                if (session.Key == null || !host.State.RoundWatchers.TryGetValue(session.Id, out rooms))
                {
                    continue;
                }

                User user = null;
                if (session.SessionId != null)
                {
                    host.State.Sessions.TryGetValue(session.SessionId, out user);
                }

                foreach (RoundPush push in pushes)
                {
                    if (!rooms.Contains(push.RoomId) || push.ExceptConnection == session.Id)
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
