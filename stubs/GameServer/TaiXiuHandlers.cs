// Game server stand-in (the real game server is not available here): Tai Xiu mini game handlers (TXM, its history HIS 2, its storm hux 1/9) and its round timer.
using System;
using System.Collections.Generic;
using System.Threading;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.HIS;
using Assets.Scripts.XocDia.Network.HUX;
using Assets.Scripts.XocDia.Network.TXM;

namespace GameServer
{
    /// <summary>
    /// TXM 0 enter, TXM 99 reconnect, TXM 3 bet, TXM 7 dice history, HIS 2 round detail, hux 9 storm
    /// pool, hux 1 storm registration. A timer runs the rounds (State.TaiXiuTick) and sends their
    /// pushes: TXM 2 steps, TXM 3 bets, TXM 4 refunds, TXM 5 results, hux 2/3 storm pool.
    /// </summary>
    public class TaiXiuHandlers : IHandlers
    {
        /// <summary>
        /// Weak, so the timer does not keep a stopped server alive; it ends when the server is gone.
        /// </summary>
        private WeakReference<GameServerHost> server;
        private Timer timer;

        public void Register(HandlerTable table)
        {
            table.Add<TXM0_Request>("TXM", 0, (context, request) => context.State.TaiXiuEnter(UserOrNull(context), request.roomId, context.Session.Id));
            table.Add<TXM0_Request>("TXM", 99, (context, request) => context.State.TaiXiuEnter(UserOrNull(context), request.roomId, context.Session.Id));
            table.Add<TXM3_Request>("TXM", 3, Bet);
            table.Add<EmptyRequest>("TXM", 7, (context, request) => context.State.TaiXiuGraph());
            table.Add<HIS2_Request>("HIS", 2, (context, request) => context.State.TaiXiuRoundDetail(request.moneyType, request.roundId));
            table.Add<HUX9_Request>("hux", 9, (context, request) => context.State.TaiXiuStorm());
            table.Add<HUX1_Request>("hux", 1, (context, request) => context.State.TaiXiuStormRegister(CurrentUser(context), request.roundId));
            server = new WeakReference<GameServerHost>(table.Host);
            timer = new Timer(Tick, null, 100, 100);
        }

        private static object Bet(RequestContext context, TXM3_Request request)
        {
            TXM3_Response response = context.State.TaiXiuPlaceBet(CurrentUser(context), request.roomId, request.slotId, request.bet);
            Deliver(context.Host);
            return response;
        }

        private static User UserOrNull(RequestContext context)
        {
            User user;
            if (context.Session.SessionId != null && context.State.Sessions.TryGetValue(context.Session.SessionId, out user))
            {
                return user;
            }

            return null;
        }

        private static User CurrentUser(RequestContext context)
        {
            User user = UserOrNull(context);
            if (user == null)
            {
                throw new GameError(2, "Đại gia cần phải đăng nhập");
            }

            return user;
        }

        /// <summary>
        /// The round stands still while nobody is connected.
        /// </summary>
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
                    host.State.TaiXiuTick(host.Clients().Count > 0);
                    Deliver(host);
                }
            }
            catch (Exception e)
            {
                host.Log("[error] tai xiu round: " + e);
            }
        }

        /// <summary>
        /// Sends the rounds' pushes, in order, to each connection that has its session key and
        /// entered the push's room.
        /// </summary>
        private static void Deliver(GameServerHost host)
        {
            List<TaiXiuPush> pushes = host.State.TakeTaiXiuPushes();
            if (pushes.Count == 0)
            {
                return;
            }

            foreach (ClientSession session in host.Clients())
            {
                if (session.Key == null)
                {
                    continue;
                }

                User user = null;
                if (session.SessionId != null)
                {
                    host.State.Sessions.TryGetValue(session.SessionId, out user);
                }

                HashSet<int> rooms;
                host.State.TaiXiuWatchers.TryGetValue(session.Id, out rooms);
                foreach (TaiXiuPush push in pushes)
                {
                    if (push.RoomId != 0 && (rooms == null || !rooms.Contains(push.RoomId)))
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
