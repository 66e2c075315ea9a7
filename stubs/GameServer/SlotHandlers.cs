// Game server stand-in (the real game server is not available here): slot machine (slo, its pot hux 10), Slot 33
// (sl3) and VQMM lucky wheel (spn, its history HIS 6) handlers and their pushes.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network.HIS;
using Assets.Scripts.XocDia.Network.HUX;
using Assets.Scripts.XocDia.Network.ROM;
using Assets.Scripts.XocDia.Network.SL3;
using Assets.Scripts.XocDia.Network.SL3_;
using Assets.Scripts.XocDia.Network.SLO;
using Assets.Scripts.XocDia.Network.SPN;

namespace GameServer
{
    /// <summary>
    /// slo 0 enter, 1 spin, 2 open the bonus game, 3 play it, 99 reconnect; hux 10 a machine's pot; sl3 0 enter,
    /// 1 spin, 99 reconnect; spn 0 enter, 3 spin, 99 reconnect; HIS 6 the wheel's history; rom 8 for these rooms.
    /// Pushes: hux 10 (the machine's pot, after each spin to everyone at that machine), sl3 4 (the round), spn 2
    /// (the wheel's step and what it has paid).
    /// </summary>
    public class SlotHandlers : IHandlers
    {
        private Handler otherRoomOut;

        public void Register(HandlerTable table)
        {
            table.Host.State.SlotRandom = new Random(table.Host.Settings.Seed);
            table.Add<SLO0_Request>("slo", 0, (context, request) =>
                context.State.SlotMachineRoom(context.State.SlotEnter(Accounts.UserOf(context), State.SlotMachineGameId, request.subGameId, request.moneyType, context.Session.Id)));
            table.Add<SLO99_Request>("slo", 99, (context, request) =>
                context.State.SlotMachineRoom(context.State.SlotReconnect(Accounts.UserOf(context), State.SlotMachineGameId, request.roomId, context.Session.Id)));
            table.Add<SLO1_Request>("slo", 1, SlotMachineSpin);
            table.Add<SLO2_Request>("slo", 2, (context, request) => context.State.SlotBonusEnter(Accounts.UserOf(context), request.miniGameId, request.roomId));
            table.Add<SLO3_Request>("slo", 3, (context, request) => context.State.SlotBonusPlay(Accounts.UserOf(context), request.miniGameId, request.roomId, request.content));
            table.Add<HUX10_Request>("hux", 10, (context, request) => context.State.SlotPot(request.gameId, request.subGameId));

            table.Add<SL3_0_Request>("sl3", 0, (context, request) => Slot33Entered(context,
                context.State.SlotEnter(Accounts.UserOf(context), State.Slot33GameId, request.subGameId, request.moneyType, context.Session.Id)));
            table.Add<SL3_99_Request>("sl3", 99, (context, request) => Slot33Entered(context,
                context.State.SlotReconnect(Accounts.UserOf(context), State.Slot33GameId, request.roomId, context.Session.Id)));
            table.Add<SL3_1_Request>("sl3", 1, (context, request) =>
            {
                SL3_1_Response response = context.State.Slot33Spin(Accounts.UserOf(context), request.roomId, request.lines, request.oneLinePrice);
                return ReplyThenPush(context, response, () => context.Session.Push("sl3", 4, new SL3_4_Push { roundId = context.State.Slot33Round.ToString() }));
            });

            table.Add<EmptyRequest>("spn", 0, (context, request) => VqmmEntered(context, context.State.VqmmEnter(Accounts.UserOf(context), context.Session.Id)));
            table.Add<SPN99_Request>("spn", 99, (context, request) =>
            {
                User user = Accounts.UserOf(context);
                if (request.roomId != State.VqmmRoom)
                {
                    throw new GameError(1, "Phòng chơi không tồn tại.");
                }

                return VqmmEntered(context, context.State.VqmmEnter(user, context.Session.Id));
            });
            table.Add<SPN3_Request>("spn", 3, (context, request) =>
            {
                SPN3_Response response = context.State.VqmmSpin(Accounts.UserOf(context), request.roomId, request.bet);
                return ReplyThenPush(context, response, () => VqmmStep(context, context.State.VqmmPlayers));
            });
            table.Add<HIS6_Request>("HIS", 6, (context, request) => context.State.VqmmHistory(Accounts.UserOf(context)));

            // The Mari slots, mini poker and super poker rooms leave through the same rom 8.
            otherRoomOut = table.Find("rom", 8);
            table.Add<ROM8_Request>("rom", 8, RoomOut);
        }

        private object RoomOut(RequestContext context, ROM8_Request request)
        {
            if (!context.State.IsSlotRoom(request.roomId) && otherRoomOut != null)
            {
                return otherRoomOut(context);
            }

            return context.State.LeaveSlot(Accounts.UserOf(context), request.roomId, context.Session.Id);
        }

        /// <summary>
        /// After the spin's reply, the machine's pot goes to everyone at that machine (hux 10).
        /// </summary>
        private static object SlotMachineSpin(RequestContext context, SLO1_Request request)
        {
            User user = Accounts.UserOf(context);
            SLO1_Response response = context.State.SlotMachineSpin(user, request.roomId, request.lines, request.oneLinePrice);
            int roomId;
            int.TryParse(request.roomId, out roomId);
            SlotRoom room = context.State.SlotRoomOf(user, State.SlotMachineGameId, roomId);
            return ReplyThenPush(context, response, () =>
            {
                SLOPot_Response pot = context.State.SlotPot(room.GameId, room.SubGameId);
                HashSet<int> players = new HashSet<int>(context.State.SlotRooms.Values
                    .Where(r => r.GameId == room.GameId && r.SubGameId == room.SubGameId)
                    .SelectMany(r => r.Sessions));
                context.Host.PushTo(players, "hux", 10, pot);
            });
        }

        private static object Slot33Entered(RequestContext context, SlotRoom room)
        {
            return ReplyThenPush(context, context.State.Slot33Room(room), () =>
                context.Session.Push("sl3", 4, new SL3_4_Push { roundId = context.State.Slot33Round.ToString() }));
        }

        private static object VqmmEntered(RequestContext context, SPN0_Response response)
        {
            return ReplyThenPush(context, response, () => VqmmStep(context, new HashSet<int> { context.Session.Id }));
        }

        private static void VqmmStep(RequestContext context, HashSet<int> players)
        {
            State state = context.State;
            SPN2_Push push = new SPN2_Push
            {
                step = new SPNStep { state = "SPIN", index = 0, time = 0, currentTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
                roomId = State.VqmmRoom, winUserMoney = state.VqmmPaid, roundId = state.VqmmRound.ToString()
            };
            context.Host.PushTo(players, "spn", 2, push);
        }

        /// <summary>
        /// Answers now, so a push that follows the answer reaches the client after it; nothing more is sent.
        /// </summary>
        private static object ReplyThenPush(RequestContext context, object response, Action push)
        {
            context.Reply(response);
            push();
            return null;
        }
    }
}
