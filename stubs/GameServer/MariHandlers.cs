// Game server stand-in (the real game server is not available here): Slots Mari (xes) and Slots Mari HK (xhk) handlers, leaving their rooms (rom 8) and the HK bonus game's time-out (mni 0).
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.HUX;
using Assets.Scripts.XocDia.Network.ROM;
using Assets.Scripts.XocDia.Network.SLO;
using Assets.Scripts.XocDia.Network.XES;
using Assets.Scripts.XocDia.Network.XHK;

namespace GameServer
{
    /// <summary>
    /// xes 0/1/2/3/99, xhk 0/1/2/3/5/6/99 and rom 8 for the Mari rooms (other rooms go to the rom 8
    /// handler registered before this one). Entering a room, every spin and every double push the
    /// machine's pot (hux 11); a timer ends the HK tapping games and pushes mni 0 {gameId:"xhk"}.
    /// </summary>
    public class MariHandlers : IHandlers
    {
        private Handler otherRoomOut;

        public void Register(HandlerTable table)
        {
            table.Add<XES0_Request>("xes", 0, (context, request) => WithPot(context, State.XesGameId, context.State.XesEnter(Accounts.UserOf(context), request.moneyType)));
            table.Add<XES99_Request>("xes", 99, (context, request) => WithPot(context, State.XesGameId, context.State.XesReconnect(Accounts.UserOf(context), request.roomId)));
            table.Add<XES1_Request>("xes", 1, (context, request) =>
            {
                User user = Accounts.UserOf(context);
                MariSeat seat = context.State.MariBuyIn(user, State.XesGameId, request.roomId, request.creditPrice);
                return new XES1_Response { user = user, creditPrice = seat.CreditPrice };
            });
            table.Add<XES2_Request>("xes", 2, (context, request) => WithPot(context, State.XesGameId, context.State.XesPlay(Accounts.UserOf(context), request.roomId, request.slotBets)));
            table.Add<XES3_Request>("xes", 3, (context, request) => WithPot(context, State.XesGameId, context.State.XesDouble(Accounts.UserOf(context), request.roomId, request.big, request.credit)));

            table.Add<XHK0_Request>("xhk", 0, (context, request) => WithPot(context, State.XhkGameId, context.State.XhkEnter(Accounts.UserOf(context), request.moneyType)));
            table.Add<XHK99_Request>("xhk", 99, (context, request) => WithPot(context, State.XhkGameId, context.State.XhkReconnect(Accounts.UserOf(context), request.roomId)));
            table.Add<XHK1_Request>("xhk", 1, (context, request) =>
            {
                User user = Accounts.UserOf(context);
                MariSeat seat = context.State.MariBuyIn(user, State.XhkGameId, request.roomId, request.creditPrice);
                return new XHK1_Response { user = user, creditPrice = seat.CreditPrice };
            });
            table.Add<XHK2_Request>("xhk", 2, (context, request) => WithPot(context, State.XhkGameId, context.State.XhkPlay(Accounts.UserOf(context), request.roomId, request.slotBets, request.slotColorBets)));
            table.Add<XHK3_Request>("xhk", 3, (context, request) => WithPot(context, State.XhkGameId, context.State.XhkDouble(Accounts.UserOf(context), request.roomId, request.big, request.credit)));
            table.Add<SLO2_Request>("xhk", 5, (context, request) => context.State.XhkBonusEnter(Accounts.UserOf(context), request.miniGameId, request.roomId));
            table.Add<XHK6_Request>("xhk", 6, BonusTap);

            // Other games' mini rooms (mini poker, super poker) leave through the same rom 8.
            otherRoomOut = table.Find("rom", 8);
            table.Add<ROM8_Request>("rom", 8, RoomOut);

            table.Every(100, "mari bonus", EndBonuses);
        }

        private object RoomOut(RequestContext context, ROM8_Request request)
        {
            if (!context.State.IsMariRoom(request.roomId) && otherRoomOut != null)
            {
                return otherRoomOut(context);
            }

            User user = Accounts.UserOf(context);
            return context.State.IsMariRoom(request.roomId) ? context.State.LeaveMari(user, request.roomId) : user;
        }

        /// <summary>
        /// A tap after the time ends the game at once (mni 0) and answers 1005.
        /// </summary>
        private static object BonusTap(RequestContext context, XHK6_Request request)
        {
            try
            {
                return context.State.XhkBonusTap(Accounts.UserOf(context), request.miniGameId, request.roomId);
            }
            catch (GameError error)
            {
                if (error.Code == 1005)
                {
                    EndBonuses(context.Host);
                }

                throw;
            }
        }

        /// <summary>
        /// The machine's pot goes to this connection with the answer, so the view shows it at once;
        /// the lobby's timer pushes it with the other pots afterwards.
        /// </summary>
        private static object WithPot(RequestContext context, string gameId, object response)
        {
            SLOPot_Response pot = context.State.MariPot(gameId);
            context.Session.Push("hux", 11, new List<SLOPot_Response> { pot });
            return response;
        }

        /// <summary>
        /// Tells each player whose tapping game is over, on every connection they are logged in on.
        /// </summary>
        private static void EndBonuses(GameServerHost host)
        {
            List<MariSeat> ended = host.State.EndMariBonuses();
            foreach (MariSeat seat in ended)
            {
                foreach (ClientSession session in host.Clients().Where(s => s.Key != null))
                {
                    if (Accounts.UserOrNull(host.State, session) == seat.User)
                    {
                        session.Push("mni", 0, new MiniGameTimeout { gameId = State.XhkGameId });
                    }
                }
            }
        }
    }
}
