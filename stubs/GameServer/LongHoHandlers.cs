// Game server stand-in (the real game server is not available here): Long Ho mini game handlers (lho 0/3/99, its
// history HIS 7 and round detail HIS 4) and its round timer; it also delivers the room pushes of dog racing.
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
        public void Register(HandlerTable table)
        {
            table.Add<TXM0_Request>("lho", 0, (context, request) => context.State.LongHoEnter(Accounts.UserOrNull(context), request.roomId, context.Session.Id));
            table.Add<TXM0_Request>("lho", 99, (context, request) => context.State.LongHoEnter(Accounts.UserOrNull(context), request.roomId, context.Session.Id));
            table.Add<TXM3_Request>("lho", 3, Bet);
            table.Add<HIS0_Request>("HIS", 7, (context, request) => context.State.LongHoHistory(Accounts.UserOf(context), request.moneyType));
            table.Add<HIS2_Request>("HIS", 4, (context, request) => context.State.LongHoRoundDetail(request.moneyType, request.roundId));
            table.Every(100, "long ho round", host =>
            {
                host.State.LongHoTick();
                Deliver(host);
            });
        }

        private static object Bet(RequestContext context, TXM3_Request request)
        {
            TXM3_Response response = context.State.LongHoBet(Accounts.UserOf(context), context.Session.Id, request.roomId, request.slotId, request.bet);
            Deliver(context.Host);
            return response;
        }

        /// <summary>
        /// The room pushes of Long Ho and dog racing.
        /// </summary>
        internal static void Deliver(GameServerHost host)
        {
            host.Deliver(host.State.TakeRoundPushes(), host.State.RoundWatchers);
        }
    }
}
