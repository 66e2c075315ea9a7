// Game server stand-in (the real game server is not available here): Xoc Dia (lobby and room lists, tables, bets, seats, dealer, invitations, history).
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.HIS;
using Assets.Scripts.XocDia.Network.LBL;
using Assets.Scripts.XocDia.Network.ROL;
using Assets.Scripts.XocDia.Network.ROM;
using Assets.Scripts.XocDia.Network.XDG;

namespace GameServer
{
    /// <summary>
    /// lbl 0, rol 0/1, rom 0-4, XDG 3-5/7-11/15/16/30, HIS 0/1; a timer moves every table's round (State.XocDia)
    /// and pushes its steps. Table chat (CHA 0) is the lobby's chat handler, which reaches the users of the
    /// same room id.
    /// </summary>
    public class XocDiaHandlers : IHandlers
    {
        private static readonly string[] SlotNames = { "Chẵn", "Lẻ", "4 Trắng", "4 Đỏ", "3 Trắng", "3 Đỏ" };

        public void Register(HandlerTable table)
        {
            table.Add<LBL0_Request>("lbl", 0, Lobbies);
            table.Add<ROL0_Request>("rol", 0, Rooms);
            table.Add<ROL1_Request>("rol", 1, (context, request) => State.XocDiaBetLevels.ToList());
            table.Add<ROM0_Request>("rom", 0, Enter);
            table.Add<ROM1_Request>("rom", 1, Leave);
            table.Add<ROM2_Request>("rom", 2, Reconnect);
            table.Add<ROM3_Request>("rom", 3, Invite);
            table.Add<ROM4_Request>("rom", 4, EnterInvited);
            table.Add<XDG3_Request>("XDG", 3, Bet);
            table.Add<XDG4_Request>("XDG", 4, SitDown);
            table.Add<XDG17_Request>("XDG", 5, StandUp);
            table.Add<XDG23_Request>("XDG", 7, BuySlot);
            table.Add<XDG8_Request>("XDG", 8, CancelBet);
            table.Add<XDG12_Request>("XDG", 9, SellSlot);
            table.Add<XDG10_Request>("XDG", 10, MasterRequest);
            table.Add<XDG11_Request>("XDG", 11, Standing);
            table.Add<XDG15_Request>("XDG", 15, MultiBet);
            table.Add<XDG16_Request>("XDG", 16, OpenBowl);
            table.Add<XDG30_Request>("XDG", 30, SkipIdle);
            table.Add<HIS0_Request>("HIS", 0, (context, request) => context.State.XocDiaHistoryOf(Accounts.UserOf(context).userId, false, request.moneyType));
            table.Add<HIS0_Request>("HIS", 1, (context, request) => context.State.XocDiaHistoryOf(Accounts.UserOf(context).userId, true, request.moneyType));
            table.Every(100, "xoc dia round", host => host.State.XocDiaTick(DateTime.UtcNow));
        }

        private static string Money(long money)
        {
            return money.ToString("N0", System.Globalization.CultureInfo.GetCultureInfo("vi-VN"));
        }

        /// <summary>
        /// The room of the request with this connection's user at it.
        /// </summary>
        private static XocDiaMember Member(RequestContext context, int roomId, out XocDiaRoom room)
        {
            User user = Accounts.UserOf(context);
            XocDiaMember member = null;
            if (context.State.XocDiaRooms.TryGetValue(roomId, out room))
            {
                member = room.Find(user.userId);
            }

            if (member == null)
            {
                throw new GameError(20, "Đại gia không ở trong bàn chơi này");
            }

            member.Session = context.Session;
            return member;
        }

        private static XocDiaRoom RoomById(RequestContext context, int roomId)
        {
            XocDiaRoom room;
            if (!context.State.XocDiaRooms.TryGetValue(roomId, out room))
            {
                throw new GameError(8, "Bàn chơi không còn tồn tại");
            }

            return room;
        }

        private static void CheckEnterMoney(User user, int moneyType, long odds)
        {
            long need = State.XocDiaSeatUnits * odds;
            if (State.Balance(user, moneyType) < need)
            {
                throw new GameError(3, "Đại gia cần tối thiểu " + Money(need) + " để vào bàn này");
            }
        }

        private object Lobbies(RequestContext context, LBL0_Request request)
        {
            LBL0_Response response = new LBL0_Response();
            response.data = new List<Lobby>
            {
                new Lobby { lobbyId = "0", lobbyName = "Kim", gameId = "XDG" },
                new Lobby { lobbyId = "1", lobbyName = "Kim khoá", gameId = "XDG" }
            };
            response.online = context.Host.Clients().Count(c => c.SessionId != null && !c.IsClosed);
            return response;
        }

        /// <summary>
        /// A lobby's id is its money type.
        /// </summary>
        private object Rooms(RequestContext context, ROL0_Request request)
        {
            int moneyType;
            if (!int.TryParse(request.lobbyId, out moneyType) || moneyType < 0 || moneyType > 1)
            {
                throw new GameError(16, "Sảnh không tồn tại");
            }

            return context.State.XocDiaRoomList(moneyType).Select(room => new Room
            {
                roomEntity = new RoomEntity { roomId = room.Id, name = "Bàn " + room.Id, maxUser = State.XocDiaMaxUsers, minBet = room.Odds, minMoney = State.XocDiaSeatUnits * room.Odds, lobbyId = request.lobbyId },
                count = room.Members.Count
            }).ToList();
        }

        /// <summary>
        /// The first table of the chosen bet with a place (the user's own table if already at one of that bet).
        /// </summary>
        private object Enter(RequestContext context, ROM0_Request request)
        {
            User user = Accounts.UserOf(context);
            if (request.odds <= 0 || request.moneyType < 0 || request.moneyType > 1)
            {
                throw new GameError(6, "Mức cược không hợp lệ");
            }

            CheckEnterMoney(user, request.moneyType, request.odds);
            State state = context.State;
            XocDiaRoom room = state.XocDiaRoomOf(user);
            if (room == null || room.Odds != request.odds || room.MoneyType != request.moneyType)
            {
                room = state.XocDiaRoomFor(request.odds, request.moneyType);
            }

            state.XocDiaJoin(room, user, context.Session, -1, DateTime.UtcNow);
            return state.XocDiaSnapshot(room, user, DateTime.UtcNow);
        }

        /// <summary>
        /// Back to the table after a new login; the room must still be there.
        /// </summary>
        private object Reconnect(RequestContext context, ROM2_Request request)
        {
            User user = Accounts.UserOf(context);
            XocDiaRoom room;
            if (!context.State.XocDiaRooms.TryGetValue(request.roomId, out room))
            {
                user.roomId = 0;
                user.gameId = string.Empty;
                throw new GameError(8, "Bàn chơi không còn tồn tại");
            }

            context.State.XocDiaJoin(room, user, context.Session, -1, DateTime.UtcNow);
            return context.State.XocDiaSnapshot(room, user, DateTime.UtcNow);
        }

        /// <summary>
        /// Accepting an invitation: the inviter's table, on the offered seat if it is still free.
        /// </summary>
        private object EnterInvited(RequestContext context, ROM4_Request request)
        {
            User user = Accounts.UserOf(context);
            XocDiaRoom room = RoomById(context, request.roomId);
            CheckEnterMoney(user, room.MoneyType, room.Odds);
            if (room.Find(user.userId) == null && room.Members.Count >= State.XocDiaMaxUsers)
            {
                throw new GameError(8, "Bàn chơi đã đủ người");
            }

            context.State.XocDiaJoin(room, user, context.Session, request.seatId, DateTime.UtcNow);
            return context.State.XocDiaSnapshot(room, user, DateTime.UtcNow);
        }

        /// <summary>
        /// Not while the user's chips are on the table, nor for the dealer before the round is over.
        /// </summary>
        private object Leave(RequestContext context, ROM1_Request request)
        {
            User user = Accounts.UserOf(context);
            XocDiaRoom room;
            XocDiaMember member = context.State.XocDiaRooms.TryGetValue(request.roomId, out room) ? room.Find(user.userId) : null;
            if (member == null)
            {
                return new OkResponse();
            }

            if (room.UserTotal(user.userId) > 0 || room.Buyer == member)
            {
                throw new GameError(9, "Đại gia đang có cược trên bàn, vui lòng chờ hết ván");
            }

            if (member.SeatId == 0 && room.Step >= 2 && room.Step <= 7)
            {
                throw new GameError(9, "Nhà cái không thể rời bàn khi ván chơi chưa kết thúc");
            }

            context.State.XocDiaLeave(room, member);
            return new OkResponse();
        }

        /// <summary>
        /// Asks a logged-in player who is at no table and has the money for it; rom 3 reaches that player.
        /// </summary>
        private object Invite(RequestContext context, ROM3_Request request)
        {
            XocDiaRoom room;
            XocDiaMember member = Member(context, request.roomId, out room);
            State state = context.State;
            List<KeyValuePair<ClientSession, User>> free = new List<KeyValuePair<ClientSession, User>>();
            foreach (ClientSession client in context.Host.Clients())
            {
                User other = Accounts.UserOrNull(state, client);
                if (client.IsClosed || other == null)
                {
                    continue;
                }

                if (other != member.User && state.XocDiaRoomOf(other) == null && State.Balance(other, room.MoneyType) >= State.XocDiaSeatUnits * room.Odds)
                {
                    free.Add(new KeyValuePair<ClientSession, User>(client, other));
                }
            }

            if (free.Count == 0)
            {
                throw new GameError(17, "Hiện không có người chơi nào phù hợp để mời");
            }

            KeyValuePair<ClientSession, User> invited = free[state.Random.Next(free.Count)];
            ROM3_Push push = new ROM3_Push();
            push.sender = member.User.displayName;
            push.receiver = invited.Value.displayName;
            push.message = member.User.displayName + " mời đại gia vào bàn " + room.Id + " (cược " + Money(room.Odds) + ")";
            push.gameId = "XDG";
            push.roomId = room.Id;
            push.seatId = request.seatId;
            push.moneyType = room.MoneyType;
            invited.Key.Push("rom", 3, push);
            return new OkResponse();
        }

        private static void CheckBet(XocDiaRoom room, XocDiaMember member, int slotId, long bet)
        {
            if (room.Step != 2)
            {
                throw new GameError(4, "Đã hết thời gian đặt cược");
            }

            if (member.SeatId == 0)
            {
                throw new GameError(5, "Nhà cái không được đặt cược");
            }

            if (slotId < 0 || slotId >= State.XocDiaSlots || bet <= 0)
            {
                throw new GameError(6, "Cửa cược không hợp lệ");
            }
        }

        /// <summary>
        /// Takes the stake from the balance and puts it on the slot.
        /// </summary>
        private static Bet PlaceBet(XocDiaRoom room, XocDiaMember member, int slotId, long bet)
        {
            User user = member.User;
            State.SetBalance(user, room.MoneyType, State.Balance(user, room.MoneyType) - bet);
            Dictionary<string, long> bets;
            if (!room.Bets.TryGetValue(slotId, out bets))
            {
                bets = new Dictionary<string, long>();
                room.Bets[slotId] = bets;
            }

            bets[user.userId] = (bets.ContainsKey(user.userId) ? bets[user.userId] : 0) + bet;
            member.IdleRounds = 0;
            return new Bet
            {
                slotName = SlotNames[slotId], userId = user.userId, slotId = slotId, bet = bet, totalUserBet = room.UserTotal(user.userId),
                totalUserInSlotBet = bets[user.userId], totalBet = room.SlotTotal(slotId), cash = State.Balance(user, room.MoneyType)
            };
        }

        private static void CheckMoney(XocDiaRoom room, XocDiaMember member, long total)
        {
            if (State.Balance(member.User, room.MoneyType) < total)
            {
                throw new GameError(3, "Đại gia không đủ tiền để đặt cược");
            }
        }

        private object Bet(RequestContext context, XDG3_Request request)
        {
            XocDiaRoom room;
            XocDiaMember member = Member(context, request.roomId, out room);
            CheckBet(room, member, request.slotId, request.bet);
            CheckMoney(room, member, request.bet);
            Bet bet = PlaceBet(room, member, request.slotId, request.bet);
            State.XocDiaPush(room, "XDG", 3, bet, member);
            return bet;
        }

        /// <summary>
        /// Re-bet and double: all the bets or none, within the balance.
        /// </summary>
        private object MultiBet(RequestContext context, XDG15_Request request)
        {
            XocDiaRoom room;
            XocDiaMember member = Member(context, request.roomId, out room);
            if (request.betInfo == null || request.betInfo.Length == 0)
            {
                throw new GameError(6, "Đại gia chưa có cược nào để đặt lại");
            }

            foreach (BetInfo info in request.betInfo)
            {
                CheckBet(room, member, info.slotId, info.bet);
            }

            CheckMoney(room, member, request.betInfo.Sum(info => info.bet));
            MultiBet multi = new MultiBet();
            multi.bets = request.betInfo.Select(info => PlaceBet(room, member, info.slotId, info.bet)).ToList();
            multi.cash = (int)State.Balance(member.User, room.MoneyType);
            State.XocDiaPush(room, "XDG", 15, multi, member);
            return multi;
        }

        /// <summary>
        /// Gives back every stake of the user in the bet step.
        /// </summary>
        private object CancelBet(RequestContext context, XDG8_Request request)
        {
            XocDiaRoom room;
            XocDiaMember member = Member(context, request.roomId, out room);
            if (room.Step != 2)
            {
                throw new GameError(4, "Đã hết thời gian đặt cược");
            }

            User user = member.User;
            CancelBetResponse response = new CancelBetResponse { userId = user.userId, slots = new List<BetSlot>() };
            foreach (KeyValuePair<int, Dictionary<string, long>> slot in room.Bets)
            {
                long bet;
                if (slot.Value.TryGetValue(user.userId, out bet))
                {
                    slot.Value.Remove(user.userId);
                    State.SetBalance(user, room.MoneyType, State.Balance(user, room.MoneyType) + bet);
                    long total = room.SlotTotal(slot.Key);
                    response.slots.Add(new BetSlot { slotId = slot.Key, received = bet, total = total, totalBet = total });
                }
            }

            if (response.slots.Count == 0)
            {
                throw new GameError(7, "Đại gia chưa đặt cược");
            }

            response.cash = State.Balance(user, room.MoneyType);
            State.XocDiaPush(room, "XDG", 8, response, member);
            return response;
        }

        /// <summary>
        /// Seat -1 is any free seat; seat 0 is only for a registered dealer.
        /// </summary>
        private object SitDown(RequestContext context, XDG4_Request request)
        {
            XocDiaRoom room;
            XocDiaMember member = Member(context, request.roomId, out room);
            if (member.SeatId == 0)
            {
                throw new GameError(10, "Đại gia đang ngồi ghế nhà cái");
            }

            if (request.seatId == 0)
            {
                throw new GameError(10, "Ghế nhà cái chỉ dành cho người đăng ký làm cái");
            }

            int seatId = request.seatId < 0 ? State.XocDiaFreeSeat(room) : request.seatId;
            if (seatId < 0 || seatId >= State.XocDiaSeats)
            {
                throw new GameError(10, request.seatId < 0 ? "Bàn đã hết ghế trống" : "Ghế không hợp lệ");
            }

            if (room.Members.Any(m => m.SeatId == seatId && m != member))
            {
                throw new GameError(10, "Ghế này đã có người ngồi");
            }

            long need = State.XocDiaSeatUnits * room.Odds;
            if (State.Balance(member.User, room.MoneyType) < need)
            {
                throw new GameError(3, "Đại gia cần tối thiểu " + Money(need) + " để ngồi ghế");
            }

            member.SeatId = seatId;
            RoomPlayer seated = State.XocDiaRoomPlayer(room, member);
            State.XocDiaPush(room, "XDG", 4, seated, member);
            return seated;
        }

        private object StandUp(RequestContext context, XDG17_Request request)
        {
            XocDiaRoom room;
            XocDiaMember member = Member(context, request.roomId, out room);
            if (member.SeatId < 0 || member.SeatId != request.seatId)
            {
                throw new GameError(11, "Đại gia chưa ngồi ghế này");
            }

            if (member.SeatId == 0 && room.Step >= 2 && room.Step <= 7)
            {
                throw new GameError(11, "Nhà cái không thể rời ghế khi ván chơi chưa kết thúc");
            }

            context.State.XocDiaStand(room, member, member);
            return State.XocDiaRoomPlayer(room, member);
        }

        /// <summary>
        /// The dealer's seat is taken when the next round starts (at once between rounds); code 1003 when the
        /// money is short, which the client answers with the quick cash-in.
        /// </summary>
        private object MasterRequest(RequestContext context, XDG10_Request request)
        {
            XocDiaRoom room;
            XocDiaMember member = Member(context, request.roomId, out room);
            if (member.SeatId == 0)
            {
                throw new GameError(12, "Đại gia đang làm cái");
            }

            if (room.Master != null || room.MasterRequest != null)
            {
                throw new GameError(12, "Bàn đã có người làm cái");
            }

            long need = State.XocDiaMasterUnits * room.Odds;
            if (State.Balance(member.User, room.MoneyType) < need)
            {
                throw new GameError(1003, "Đại gia cần tối thiểu " + Money(need) + " để làm cái. Nạp thêm ngay?");
            }

            room.MasterRequest = member.User.userId;
            if (room.Step == 0)
            {
                context.State.XocDiaTakeMaster(room, DateTime.UtcNow);
            }

            return new OkResponse();
        }

        /// <summary>
        /// sellType 2 sells even, 1 odd, 0 keeps both sides (the dealer covers all; slot -1).
        /// </summary>
        private object SellSlot(RequestContext context, XDG12_Request request)
        {
            XocDiaRoom room;
            XocDiaMember member = Member(context, request.roomId, out room);
            if (member.SeatId != 0)
            {
                throw new GameError(13, "Chỉ nhà cái được bán cửa");
            }

            if (room.Step != 4)
            {
                throw new GameError(13, "Chưa đến lúc nhà cái cân cửa");
            }

            DateTime now = DateTime.UtcNow;
            if (request.sellType == XDG12_Request.Can)
            {
                context.State.XocDiaEnterStep(room, 6, now);
                return new SellSlotResponse { slotId = -1 };
            }

            int slotId = request.sellType == XDG12_Request.Chan ? 0 : request.sellType == XDG12_Request.Le ? 1 : -1;
            if (slotId < 0)
            {
                throw new GameError(13, "Cửa bán không hợp lệ");
            }

            if (room.SlotTotal(slotId) == 0)
            {
                throw new GameError(13, "Cửa " + SlotNames[slotId] + " chưa có cược để bán");
            }

            room.SoldSlot = slotId;
            SellSlotResponse sold = new SellSlotResponse { slotId = slotId };
            State.XocDiaPush(room, "XDG", 9, sold, member);
            context.State.XocDiaEnterStep(room, 5, now);
            return sold;
        }

        /// <summary>
        /// The buyer puts up the sold side's total and pays or takes that side when the bowl opens.
        /// </summary>
        private object BuySlot(RequestContext context, XDG23_Request request)
        {
            XocDiaRoom room;
            XocDiaMember member = Member(context, request.roomId, out room);
            if (room.Step != 5 || room.SoldSlot < 0)
            {
                throw new GameError(14, "Đã hết thời gian mua cửa");
            }

            if (request.slotId != room.SoldSlot || member.SeatId == 0 || room.Buyer != null)
            {
                throw new GameError(14, room.Buyer != null ? "Cửa đã có người mua" : "Đại gia không thể mua cửa này");
            }

            long escrow = room.SlotTotal(room.SoldSlot);
            User user = member.User;
            if (State.Balance(user, room.MoneyType) < escrow)
            {
                throw new GameError(3, "Đại gia không đủ tiền để mua cửa");
            }

            State.SetBalance(user, room.MoneyType, State.Balance(user, room.MoneyType) - escrow);
            room.Buyer = member;
            room.BuyerEscrow = escrow;
            BuySlotPush push = new BuySlotPush { userName = user.userName, userId = user.userId, displayName = user.displayName, slotId = room.SoldSlot, decreaseMoney = escrow, money = State.Balance(user, room.MoneyType) };
            State.XocDiaPush(room, "XDG", 7, push, member);
            context.State.XocDiaEnterStep(room, 6, DateTime.UtcNow);
            return user;
        }

        private object OpenBowl(RequestContext context, XDG16_Request request)
        {
            XocDiaRoom room;
            XocDiaMember member = Member(context, request.roomId, out room);
            if (member.SeatId != 0 || room.Step != 6)
            {
                throw new GameError(15, "Chưa đến lúc mở bát");
            }

            context.State.XocDiaEnterStep(room, 7, DateTime.UtcNow);
            return new OkResponse();
        }

        /// <summary>
        /// The dealer shakes without waiting out the pause between rounds.
        /// </summary>
        private object SkipIdle(RequestContext context, XDG30_Request request)
        {
            XocDiaRoom room;
            XocDiaMember member = Member(context, request.roomId, out room);
            if (member.SeatId != 0 || room.Step != 0)
            {
                throw new GameError(15, "Chưa đến lúc xóc đĩa");
            }

            context.State.XocDiaEnterStep(room, 1, DateTime.UtcNow);
            return new OkResponse();
        }

        private object Standing(RequestContext context, XDG11_Request request)
        {
            int roomId;
            XocDiaRoom room = RoomById(context, int.TryParse(request.roomId, out roomId) ? roomId : 0);
            return room.Members.Where(m => m.SeatId < 0).Select(m => State.XocDiaPlayer(room, m)).ToList();
        }
    }
}
