// Game server stand-in (the real game server is not available here): Tai Xiu mini game handlers (TXM, its history HIS 2, its storm hux 1/9) and its round timer.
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
        public void Register(HandlerTable table)
        {
            table.Add<TXM0_Request>("TXM", 0, (context, request) => context.State.TaiXiuEnter(Accounts.UserOrNull(context), request.roomId, context.Session.Id));
            table.Add<TXM0_Request>("TXM", 99, (context, request) => context.State.TaiXiuEnter(Accounts.UserOrNull(context), request.roomId, context.Session.Id));
            table.Add<TXM3_Request>("TXM", 3, Bet);
            table.Add<EmptyRequest>("TXM", 7, (context, request) => context.State.TaiXiuGraph());
            table.Add<HIS2_Request>("HIS", 2, (context, request) => context.State.TaiXiuRoundDetail(request.moneyType, request.roundId));
            table.Add<HUX9_Request>("hux", 9, (context, request) => context.State.TaiXiuStorm());
            table.Add<HUX1_Request>("hux", 1, (context, request) => context.State.TaiXiuStormRegister(Accounts.UserOf(context), request.roundId));

            // The round stands still while nobody is connected.
            table.Every(100, "tai xiu round", host =>
            {
                host.State.TaiXiuTick(host.Clients().Count > 0);
                Deliver(host);
            });
        }

        private static object Bet(RequestContext context, TXM3_Request request)
        {
            TXM3_Response response = context.State.TaiXiuPlaceBet(Accounts.UserOf(context), request.roomId, request.slotId, request.bet);
            Deliver(context.Host);
            return response;
        }

        private static void Deliver(GameServerHost host)
        {
            host.Deliver(host.State.TakeTaiXiuPushes(), host.State.TaiXiuWatchers);
        }
    }
}
