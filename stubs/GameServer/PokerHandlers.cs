// Game server stand-in (the real game server is not available here): Mini Poker (PKM/pkm, its history HIS 3) and
// Super Poker (pkj) handlers and their pushes.
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network.HIS;
using Assets.Scripts.XocDia.Network.PKJ;
using Assets.Scripts.XocDia.Network.PKM;
using Assets.Scripts.XocDia.Network.ROM;

namespace GameServer
{
    /// <summary>
    /// PKM 0 enter (sent upper case), pkm 99 reconnect, pkm 3 spin, HIS 3 history; pkj 0 enter, 1 deal,
    /// 8 hold, 6 double, 7 big or small, 9 collect, 99 reconnect. Pushes: pkm 2 step (index 0 lets the
    /// view spin), pkj 2 step (what the game has paid), hux 0 Super Poker's pot.
    /// </summary>
    public class PokerHandlers : IHandlers
    {
        public void Register(HandlerTable table)
        {
            table.Add<EmptyRequest>("PKM", 0, (context, request) => MiniPokerEnter(context));
            table.Add<PKM99_Request>("pkm", 99, (context, request) => MiniPokerEnter(context));
            table.Add<PKM3_Request>("pkm", 3, MiniPokerBet);
            table.Add<HIS3_Request>("HIS", 3, (context, request) => context.State.MiniPokerHistory(Accounts.UserOf(context), request.gameId, request.moneyType));

            table.Add<PKJ0_Request>("pkj", 0, (context, request) => SuperPokerEntered(context, context.State.SuperPokerEnter(Accounts.UserOf(context), request.moneyType, context.Session.Id)));
            table.Add<PKJ99_Request>("pkj", 99, (context, request) =>
            {
                // A hand left unfinished is paid here; the client hears its new balance (inf 0) before the room.
                User user = Accounts.UserOf(context);
                if (context.State.SuperPokerSettle(user) > 0)
                {
                    Accounts.PushUserInfo(context, user);
                }

                return SuperPokerEntered(context, context.State.SuperPokerReconnect(user, request.roomId, context.Session.Id));
            });
            table.Add<PKJ1_Request>("pkj", 1, SuperPokerDeal);
            table.Add<PKJ8_Request>("pkj", 8, (context, request) => SuperPokerPaid(context, context.State.SuperPokerHold(Accounts.UserOf(context), request.roomId, request.selection)));
            table.Add<PKJ6_Request>("pkj", 6, (context, request) => context.State.SuperPokerDouble(Accounts.UserOf(context), request.roomId));
            table.Add<PKJ7_Request>("pkj", 7, (context, request) => SuperPokerPaid(context, context.State.SuperPokerBigOrSmall(Accounts.UserOf(context), request.roomId, request.big)));
            table.Add<PKJ9_Request>("pkj", 9, (context, request) => SuperPokerPaid(context, context.State.SuperPokerCollect(Accounts.UserOf(context), request.roomId)));

            // Closing Super Poker leaves its room through rom 8, as the other mini rooms do; an unfinished
            // hand is paid first. Other rooms go on to the handler registered before.
            Handler otherRoomOut = table.Find("rom", 8);
            table.Add<ROM8_Request>("rom", 8, (context, request) =>
            {
                if (request.roomId != State.SuperPokerRingRoom && request.roomId != State.SuperPokerXuRoom)
                {
                    return otherRoomOut != null ? otherRoomOut(context) : Accounts.UserOf(context);
                }

                User user = Accounts.UserOf(context);
                if (context.State.SuperPokerSettle(user) > 0)
                {
                    Accounts.PushUserInfo(context, user);
                }

                return user;
            });
        }

        private static object MiniPokerEnter(RequestContext context)
        {
            Accounts.UserOf(context);
            context.Reply(context.State.MiniPokerEnter(context.Session.Id));
            context.Session.Push("pkm", 2, MiniPokerStep(context.State));
            return null;
        }

        private static object MiniPokerBet(RequestContext context, PKM3_Request request)
        {
            PKM3_Response response = context.State.MiniPokerBet(Accounts.UserOf(context), request.roomId, request.bet, request.moneyType);
            context.Host.PushTo(context.State.MiniPokerPlayers, "pkm", 2, MiniPokerStep(context.State));
            if (response.payHu > 0)
            {
                context.Host.PushAll("hux", 11, context.State.Pots());
            }

            return response;
        }

        private static PKM2_Push MiniPokerStep(State state)
        {
            long now = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            return new PKM2_Push { winUserMoney = state.MiniPokerPaid, step = new SPNStep { index = 0, state = "BET", time = 0, currentTime = now } };
        }

        private static object SuperPokerEntered(RequestContext context, PKJ0_Response response)
        {
            if (response != null)
            {
                context.Reply(response);
                context.Session.Push("hux", 0, context.State.SuperPokerPot());
                context.Session.Push("pkj", 2, new PKJ2_Push { winUserMoney = context.State.SuperPokerPaid });
            }

            return null;
        }

        private static object SuperPokerDeal(RequestContext context, PKJ1_Request request)
        {
            long paid = context.State.SuperPokerPaid;
            PKJ1_Response response = context.State.SuperPokerDeal(Accounts.UserOf(context), request.roomId, request.bet);
            SuperPokerPushes(context, paid != context.State.SuperPokerPaid);
            return response;
        }

        /// <summary>
        /// After a hold, a guess or a collect: the pot (a royal flush takes it) and what the game has paid.
        /// </summary>
        private static object SuperPokerPaid(RequestContext context, object response)
        {
            SuperPokerPushes(context, true);
            return response;
        }

        private static void SuperPokerPushes(RequestContext context, bool paid)
        {
            context.Host.PushTo(context.State.SuperPokerPlayers, "hux", 0, context.State.SuperPokerPot());
            if (paid)
            {
                context.Host.PushTo(context.State.SuperPokerPlayers, "pkj", 2, new PKJ2_Push { winUserMoney = context.State.SuperPokerPaid });
            }
        }
    }
}
