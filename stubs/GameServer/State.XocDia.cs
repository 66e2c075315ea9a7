// Game server stand-in (the real game server is not available here): Xoc Dia rooms, seats, the dealer, the round on a timer and its pay rule.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network.HIS;
using Assets.Scripts.XocDia.Network.SYS;

namespace GameServer
{
    /// <summary>
    /// A user at a Xoc Dia table: the connection that gets the room's pushes and the seat (-1 standing, 0 the
    /// dealer's seat).
    /// </summary>
    public class XocDiaMember
    {
        public User User;
        public ClientSession Session;
        public int SeatId = -1;

        /// <summary>
        /// Rounds in a row without a bet; the player is sent out of the room (rom 6) at State.XocDiaIdleRounds.
        /// </summary>
        public int IdleRounds;
    }

    /// <summary>
    /// One table: its bet unit and chips, the members, the bets of the round by slot and user, and the step the
    /// round is in (XocDiaGameState numbering).
    /// </summary>
    public class XocDiaRoom
    {
        public int Id;
        public int MoneyType;
        public long Odds;
        public long[] BetValues;
        public List<XocDiaMember> Members = new List<XocDiaMember>();

        public int Step;
        public DateTime StepEnd;
        public int Round;
        public string RoundId;
        public int[] Dices;

        /// <summary>
        /// slot id -> user id -> amount staked this round.
        /// </summary>
        public Dictionary<int, Dictionary<string, long>> Bets = new Dictionary<int, Dictionary<string, long>>();

        /// <summary>
        /// The user who asked to be dealer; takes seat 0 when the next round starts.
        /// </summary>
        public string MasterRequest;

        /// <summary>
        /// The side the dealer sold this round (-1 none), its buyer and what the buyer put up for it.
        /// </summary>
        public int SoldSlot = -1;
        public XocDiaMember Buyer;
        public long BuyerEscrow;

        public XocDiaMember Find(string userId)
        {
            return Members.FirstOrDefault(m => m.User.userId == userId);
        }

        public XocDiaMember Master
        {
            get { return Members.FirstOrDefault(m => m.SeatId == 0); }
        }

        public long SlotTotal(int slotId)
        {
            Dictionary<string, long> bets;
            return Bets.TryGetValue(slotId, out bets) ? bets.Values.Sum() : 0;
        }

        public long UserTotal(string userId)
        {
            long total = 0;
            foreach (Dictionary<string, long> bets in Bets.Values)
            {
                long bet;
                if (bets.TryGetValue(userId, out bet))
                {
                    total += bet;
                }
            }

            return total;
        }
    }

    /// <summary>
    /// A round as one user keeps it for HIS 0 (as a player) or HIS 1 (as the dealer).
    /// </summary>
    public class XocDiaHistory
    {
        public bool AsMaster;
        public int MoneyType;
        public HIS0_Response Entry;
    }

    public partial class State
    {
        public const int XocDiaSeats = 7;
        public const int XocDiaSlots = 6;
        public const int XocDiaMaxUsers = 20;

        /// <summary>
        /// Entering and sitting need this many bet units, registering as dealer XocDiaMasterUnits.
        /// </summary>
        public const int XocDiaSeatUnits = 10;
        public const int XocDiaMasterUnits = 50;

        /// <summary>
        /// The bet levels of the room list (rol 1) for both money types; a room's chips are its level times
        /// these.
        /// </summary>
        public static readonly long[] XocDiaBetLevels = { 1000, 5000, 10000, 50000, 100000 };
        public static readonly long[] XocDiaChipUnits = { 1, 5, 10, 50 };

        /// <summary>
        /// What a winning slot pays per unit staked, by slot id: even, odd, four white, four red, three white,
        /// three red.
        /// </summary>
        public static readonly int[] XocDiaPayRates = { 1, 1, 15, 15, 3, 3 };

        /// <summary>
        /// Length of each step in seconds (XocDiaGameState: 0 new round, 1 shake, 2 bet, 3 stop bet, 4 dealer
        /// balances, 5 buy the sold side, 6 dealer opens, 7 open, 8 pay); tests shorten them.
        /// </summary>
        public double[] XocDiaStepSeconds = { 3, 2, 15, 1, 6, 6, 5, 3, 4 };

        public int XocDiaIdleRounds = 10;

        public Dictionary<int, XocDiaRoom> XocDiaRooms = new Dictionary<int, XocDiaRoom>();
        public Dictionary<string, List<XocDiaHistory>> XocDiaHistories = new Dictionary<string, List<XocDiaHistory>>();
        private int lastXocDiaRoomId = 100;

        /// <summary>
        /// Slots an opened bowl wins: the parity of the red coins (a dice value of 1), plus four white, four red,
        /// three white (one red) or three red.
        /// </summary>
        public static List<int> XocDiaWinSlots(int[] dices)
        {
            int red = dices.Count(d => d == 1);
            List<int> win = new List<int> { red % 2 == 0 ? 0 : 1 };
            switch (red)
            {
                case 0:
                    win.Add(2);
                    break;
                case 4:
                    win.Add(3);
                    break;
                case 1:
                    win.Add(4);
                    break;
                case 3:
                    win.Add(5);
                    break;
            }

            return win;
        }

        /// <summary>
        /// What a bet gains (positive) or loses (its stake) when the bowl opens.
        /// </summary>
        public static long XocDiaNet(int slotId, long bet, List<int> winSlots)
        {
            return winSlots.Contains(slotId) ? bet * XocDiaPayRates[slotId] : -bet;
        }

        public static long Balance(User user, int moneyType)
        {
            return moneyType == 0 ? user.money : user.money_k;
        }

        public static void SetBalance(User user, int moneyType, long value)
        {
            if (moneyType == 0)
            {
                user.money = value;
            }
            else
            {
                user.money_k = value;
            }
        }

        public XocDiaRoom XocDiaRoomOf(User user)
        {
            return XocDiaRooms.Values.FirstOrDefault(r => r.Find(user.userId) != null);
        }

        public XocDiaRoom NewXocDiaRoom(long odds, int moneyType)
        {
            lastXocDiaRoomId++;
            XocDiaRoom room = new XocDiaRoom { Id = lastXocDiaRoomId, Odds = odds, MoneyType = moneyType };
            room.BetValues = XocDiaChipUnits.Select(unit => unit * odds).ToArray();
            XocDiaRooms[room.Id] = room;
            return room;
        }

        /// <summary>
        /// The first table of that bet and money type with a place, so players of one bet meet at one table.
        /// </summary>
        public XocDiaRoom XocDiaRoomFor(long odds, int moneyType)
        {
            XocDiaRoom room = XocDiaRooms.Values.Where(r => r.Odds == odds && r.MoneyType == moneyType && r.Members.Count < XocDiaMaxUsers)
                .OrderBy(r => r.Id).FirstOrDefault();
            return room ?? NewXocDiaRoom(odds, moneyType);
        }

        /// <summary>
        /// The rooms of a money type for the room list, one per bet level at least.
        /// </summary>
        public List<XocDiaRoom> XocDiaRoomList(int moneyType)
        {
            foreach (long odds in XocDiaBetLevels)
            {
                if (!XocDiaRooms.Values.Any(r => r.Odds == odds && r.MoneyType == moneyType))
                {
                    NewXocDiaRoom(odds, moneyType);
                }
            }

            return XocDiaRooms.Values.Where(r => r.MoneyType == moneyType).OrderBy(r => r.Odds).ThenBy(r => r.Id).ToList();
        }

        public static Player XocDiaPlayer(XocDiaRoom room, XocDiaMember member)
        {
            User user = member.User;
            return new Player { userId = user.userId, displayName = user.displayName, avatar = user.avatar, money = Balance(user, room.MoneyType), seatId = member.SeatId, vip = user.vip };
        }

        public static int StandCount(XocDiaRoom room)
        {
            return room.Members.Count(m => m.SeatId < 0);
        }

        public static RoomPlayer XocDiaRoomPlayer(XocDiaRoom room, XocDiaMember member)
        {
            return new RoomPlayer { player = XocDiaPlayer(room, member), standCount = StandCount(room) };
        }

        public Step XocDiaStep(XocDiaRoom room, int index, DateTime now)
        {
            double left = index == room.Step ? (room.StepEnd - now).TotalSeconds : XocDiaStepSeconds[index];
            return new Step { index = index, time = Math.Max(0, (long)Math.Ceiling(left)) };
        }

        /// <summary>
        /// The table as one member sees it (rom 0/2/4 and the XDG 6 push).
        /// </summary>
        public XocDiaGamePlayInfo XocDiaSnapshot(XocDiaRoom room, User viewer, DateTime now)
        {
            XocDiaGamePlayInfo info = new XocDiaGamePlayInfo();
            info.roomId = room.Id;
            info.moneyType = room.MoneyType;
            info.betValues = room.BetValues;
            info.totalUserBet = room.UserTotal(viewer.userId);
            info.standCount = StandCount(room);
            info.players = room.Members.Select(m => XocDiaPlayer(room, m)).ToList();
            info.seats = new List<Seat>();
            for (int i = 0; i < XocDiaSeats; i++)
            {
                XocDiaMember seated = room.Members.FirstOrDefault(m => m.SeatId == i);
                info.seats.Add(new Seat { id = i, userId = seated == null ? null : seated.User.userId });
            }

            info.slots = new List<XDSlot>();
            for (int i = 0; i < XocDiaSlots; i++)
            {
                Dictionary<string, long> bets;
                info.slots.Add(new XDSlot { id = i, totalBet = room.SlotTotal(i), userBets = room.Bets.TryGetValue(i, out bets) ? new Dictionary<string, long>(bets) : new Dictionary<string, long>() });
            }

            info.steps = Enumerable.Range(0, XocDiaStepSeconds.Length).Select(i => new Step { index = i, time = (long)Math.Ceiling(XocDiaStepSeconds[i]) }).ToList();
            info.current = XocDiaStep(room, room.Step, now);
            return info;
        }

        /// <summary>
        /// Pushes to every member of the room but one (null for all).
        /// </summary>
        public static void XocDiaPush(XocDiaRoom room, string code, int type, object data, XocDiaMember except = null)
        {
            foreach (XocDiaMember member in room.Members.ToList())
            {
                if (member != except && !member.Session.IsClosed)
                {
                    member.Session.Push(code, type, data);
                }
            }
        }

        /// <summary>
        /// Seats the user (seatId if free and not the dealer's, else the first free seat, else standing) and
        /// tells the others (XDG 0). A member already at the table keeps the seat and takes the new connection.
        /// </summary>
        public XocDiaMember XocDiaJoin(XocDiaRoom room, User user, ClientSession session, int seatId, DateTime now)
        {
            XocDiaRoom old = XocDiaRoomOf(user);
            if (old != null && old != room)
            {
                XocDiaLeave(old, old.Find(user.userId));
            }

            XocDiaMember member = room.Find(user.userId);
            if (member != null)
            {
                member.Session = session;
                return member;
            }

            if (room.Members.Count == 0)
            {
                // An empty table starts a new round for the first comer.
                XocDiaEnterStep(room, 0, now);
            }

            member = new XocDiaMember { User = user, Session = session };
            member.SeatId = seatId > 0 && seatId < XocDiaSeats && room.Members.All(m => m.SeatId != seatId) ? seatId : XocDiaFreeSeat(room);
            room.Members.Add(member);
            user.gameId = "XDG";
            user.roomId = room.Id;
            XocDiaPush(room, "XDG", 0, XocDiaRoomPlayer(room, member), member);
            return member;
        }

        public static int XocDiaFreeSeat(XocDiaRoom room)
        {
            for (int i = 1; i < XocDiaSeats; i++)
            {
                if (room.Members.All(m => m.SeatId != i))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// The member leaves the table (XDG 1 to the others); bets already on the table still open with the
        /// round.
        /// </summary>
        public void XocDiaLeave(XocDiaRoom room, XocDiaMember member)
        {
            if (member == null || !room.Members.Remove(member))
            {
                return;
            }

            if (room.MasterRequest == member.User.userId)
            {
                room.MasterRequest = null;
            }

            if (member.User.roomId == room.Id)
            {
                member.User.roomId = 0;
                member.User.gameId = string.Empty;
            }

            RoomPlayer left = XocDiaRoomPlayer(room, member);
            left.player.seatId = -1;
            XocDiaPush(room, "XDG", 1, left);
        }

        /// <summary>
        /// The member gets up from the seat (XDG 5 to everyone, the member included unless it asked itself).
        /// </summary>
        public void XocDiaStand(XocDiaRoom room, XocDiaMember member, XocDiaMember except)
        {
            member.SeatId = -1;
            XocDiaPush(room, "XDG", 5, XocDiaRoomPlayer(room, member), except);
        }

        /// <summary>
        /// Moves the rounds of every table whose step is over; connections that closed leave their table.
        /// </summary>
        public void XocDiaTick(DateTime now)
        {
            foreach (XocDiaRoom room in XocDiaRooms.Values.ToList())
            {
                foreach (XocDiaMember gone in room.Members.Where(m => m.Session.IsClosed).ToList())
                {
                    room.Members.Remove(gone);
                    XocDiaPush(room, "XDG", 1, XocDiaRoomPlayer(room, gone));
                }

                if (room.Members.Count > 0 && now >= room.StepEnd)
                {
                    XocDiaNextStep(room, now);
                }
            }
        }

        /// <summary>
        /// The step after the current one: the dealer's steps (4 balance, 5 buy, 6 open) only with a dealer, the
        /// buy step only after a sale.
        /// </summary>
        public void XocDiaNextStep(XocDiaRoom room, DateTime now)
        {
            bool master = room.Master != null;
            switch (room.Step)
            {
                case 3:
                    XocDiaEnterStep(room, master ? 4 : 7, now);
                    break;
                case 4:
                case 5:
                    XocDiaEnterStep(room, master ? 6 : 7, now);
                    break;
                case 8:
                    XocDiaEnterStep(room, 0, now);
                    break;
                default:
                    XocDiaEnterStep(room, room.Step + 1, now);
                    break;
            }
        }

        public void XocDiaEnterStep(XocDiaRoom room, int index, DateTime now)
        {
            room.Step = index;
            room.StepEnd = now.AddSeconds(XocDiaStepSeconds[index]);
            switch (index)
            {
                case 0:
                    XocDiaNewRound(room, now);
                    XocDiaPush(room, "XDG", 2, XocDiaStep(room, 0, now));
                    break;
                case 1:
                    room.Dices = Enumerable.Range(0, 4).Select(i => Random.Next(2)).ToArray();
                    XocDiaPush(room, "XDG", 2, XocDiaStep(room, 1, now));
                    break;
                case 5:
                    XocDiaPush(room, "XDG", 24, new BuySlotStepPush { step = XocDiaStep(room, 5, now), slotId = room.SoldSlot });
                    break;
                case 6:
                    XocDiaPush(room, "XDG", 2, XocDiaStep(room, 6, now));
                    XocDiaPush(room, "XDG", 10, XocDiaBowl(room));
                    break;
                case 7:
                    XocDiaPush(room, "XDG", 2, XocDiaStep(room, 7, now));
                    XocDiaPush(room, "XDG", 11, new DiceInfo { step = XocDiaStep(room, 7, now), dices = room.Dices, userBowl = XocDiaBowl(room) });
                    break;
                case 8:
                    PayResponse pay = XocDiaPay(room, now);
                    XocDiaPush(room, "XDG", 2, XocDiaStep(room, 8, now));
                    XocDiaPush(room, "XDG", 12, pay);
                    break;
                default:
                    XocDiaPush(room, "XDG", 2, XocDiaStep(room, index, now));
                    break;
            }
        }

        private static UserBowl XocDiaBowl(XocDiaRoom room)
        {
            XocDiaMember master = room.Master;
            return master == null ? new UserBowl { userId = string.Empty, userName = string.Empty } : new UserBowl { userId = master.User.userId, userName = master.User.displayName };
        }

        /// <summary>
        /// A new round: bets cleared; then the checks of who may stay: a dealer short of money leaves seat 0
        /// (sys 0), a player who cannot stake the smallest chip leaves the room (sys 4), a seated player short
        /// of the seat money stands up (sys 2), an idle player is sent out (rom 6); a registered dealer takes
        /// seat 0 (XDG 6).
        /// </summary>
        private void XocDiaNewRound(XocDiaRoom room, DateTime now)
        {
            foreach (XocDiaMember member in room.Members)
            {
                member.IdleRounds = room.UserTotal(member.User.userId) > 0 || member.SeatId == 0 ? 0 : member.IdleRounds + 1;
            }

            room.Round++;
            room.RoundId = room.Id.ToString("D4") + room.Round.ToString("D6");
            room.Bets.Clear();
            room.SoldSlot = -1;
            room.Buyer = null;
            room.BuyerEscrow = 0;

            XocDiaMember master = room.Master;
            if (master != null && Balance(master.User, room.MoneyType) < XocDiaMasterUnits * room.Odds)
            {
                master.Session.Push("sys", 0, new SYS0_Push { message = "Nhà cái không đủ tiền để tiếp tục làm cái, vui lòng nạp thêm." });
                XocDiaStand(room, master, null);
            }

            foreach (XocDiaMember member in room.Members.ToList())
            {
                if (member.SeatId == 0)
                {
                    continue;
                }

                long balance = Balance(member.User, room.MoneyType);
                if (balance < room.Odds)
                {
                    member.Session.Push("sys", 4, new ServerMessage { message = "Đại gia không đủ tiền để tiếp tục chơi tại bàn này, vui lòng nạp thêm." });
                    XocDiaLeave(room, member);
                }
                else if (member.IdleRounds >= XocDiaIdleRounds)
                {
                    member.Session.Push("rom", 6, new ROM6_Push { user = member.User, gameId = "XDG", subGameId = string.Empty });
                    XocDiaLeave(room, member);
                }
                else if (member.SeatId > 0 && balance < XocDiaSeatUnits * room.Odds)
                {
                    member.Session.Push("sys", 2, new ServerMessage { message = "Đại gia không đủ tiền để ngồi ghế, vui lòng nạp thêm." });
                    XocDiaStand(room, member, null);
                }
            }

            XocDiaTakeMaster(room, now);
        }

        /// <summary>
        /// The registered dealer takes seat 0; everyone gets the table again (XDG 6).
        /// </summary>
        public void XocDiaTakeMaster(XocDiaRoom room, DateTime now)
        {
            XocDiaMember asked = room.MasterRequest == null ? null : room.Find(room.MasterRequest);
            room.MasterRequest = null;
            if (asked != null && room.Master == null && Balance(asked.User, room.MoneyType) >= XocDiaMasterUnits * room.Odds)
            {
                asked.SeatId = 0;
                foreach (XocDiaMember member in room.Members.ToList())
                {
                    if (!member.Session.IsClosed)
                    {
                        member.Session.Push("XDG", 6, XocDiaSnapshot(room, member.User, now));
                    }
                }
            }
        }

        /// <summary>
        /// Opens the round: each bet wins its slot's rate or loses its stake. The side the dealer sold is paid
        /// by its buyer (who put up the side's total), the rest by the dealer, or the house without one; a
        /// dealer's balance does not go below zero. Balances change here; the push carries the players still
        /// at the table.
        /// </summary>
        public PayResponse XocDiaPay(XocDiaRoom room, DateTime now)
        {
            List<int> win = XocDiaWinSlots(room.Dices);
            XocDiaMember master = room.Master;
            Dictionary<User, long> net = new Dictionary<User, long>();
            Dictionary<User, Dictionary<int, long>> staked = new Dictionary<User, Dictionary<int, long>>();
            long buyerNet = 0, masterNet = 0;

            foreach (KeyValuePair<int, Dictionary<string, long>> slot in room.Bets)
            {
                foreach (KeyValuePair<string, long> bet in slot.Value)
                {
                    User user = XocDiaUser(room, bet.Key);
                    if (user == null)
                    {
                        continue;
                    }

                    long gain = XocDiaNet(slot.Key, bet.Value, win);
                    if (gain > 0)
                    {
                        SetBalance(user, room.MoneyType, Balance(user, room.MoneyType) + bet.Value + gain);
                    }

                    net[user] = (net.ContainsKey(user) ? net[user] : 0) + gain;
                    if (!staked.ContainsKey(user))
                    {
                        staked[user] = new Dictionary<int, long>();
                    }

                    staked[user][slot.Key] = bet.Value;
                    if (slot.Key == room.SoldSlot && room.Buyer != null)
                    {
                        buyerNet -= gain;
                    }
                    else
                    {
                        masterNet -= gain;
                    }
                }
            }

            if (room.Buyer != null)
            {
                User buyer = room.Buyer.User;
                SetBalance(buyer, room.MoneyType, Balance(buyer, room.MoneyType) + room.BuyerEscrow + buyerNet);
                net[buyer] = (net.ContainsKey(buyer) ? net[buyer] : 0) + buyerNet;
            }

            if (master != null)
            {
                User dealer = master.User;
                long before = Balance(dealer, room.MoneyType);
                SetBalance(dealer, room.MoneyType, Math.Max(0, before + masterNet));
                net[dealer] = (net.ContainsKey(dealer) ? net[dealer] : 0) + Balance(dealer, room.MoneyType) - before;
            }

            XocDiaRecord(room, net, staked, master, masterNet, now);

            PayResponse pay = new PayResponse();
            pay.dices = room.Dices.ToList();
            pay.winSlots = win.Select(s => s.ToString()).ToList();
            pay.step = "8";
            pay.slotPlayerChips = new List<SlotPlayerChip>();
            pay.userToUser = new List<PlayerChip>();
            pay.players = new List<PlayerResult>();
            foreach (KeyValuePair<User, long> result in net)
            {
                XocDiaMember member = room.Find(result.Key.userId);
                if (member != null)
                {
                    pay.players.Add(new PlayerResult { userId = result.Key.userId, userName = result.Key.displayName, money = Balance(result.Key, room.MoneyType), winMoney = result.Value, seatId = member.SeatId });
                }
            }

            return pay;
        }

        /// <summary>
        /// The user of a bet: a member, or one who left the table with chips on it.
        /// </summary>
        private User XocDiaUser(XocDiaRoom room, string userId)
        {
            XocDiaMember member = room.Find(userId);
            if (member != null)
            {
                return member.User;
            }

            return AccountsByName.Values.Select(a => a.User).Concat(Sessions.Values).FirstOrDefault(u => u != null && u.userId == userId);
        }

        private void XocDiaRecord(XocDiaRoom room, Dictionary<User, long> net, Dictionary<User, Dictionary<int, long>> staked, XocDiaMember master, long masterNet, DateTime now)
        {
            int created = (int)new DateTimeOffset(now).ToUnixTimeSeconds();
            List<int> results = room.Dices.ToList();
            foreach (KeyValuePair<User, long> result in net)
            {
                if (master != null && result.Key == master.User)
                {
                    continue;
                }

                HIS0_Response entry = new HIS0_Response { created = created, roundId = room.RoundId, total = result.Value, refund = 0, results = results };
                Dictionary<int, long> bets;
                entry.bets = staked.TryGetValue(result.Key, out bets) ? bets.Select(b => new MyBet { slotId = b.Key, bet = b.Value }).ToList() : new List<MyBet>();
                if (room.Buyer != null && room.Buyer.User == result.Key)
                {
                    entry.buySlot = new BuySlot { slotId = room.SoldSlot, totalBet = room.BuyerEscrow };
                }

                XocDiaAddHistory(result.Key, new XocDiaHistory { AsMaster = false, MoneyType = room.MoneyType, Entry = entry });
            }

            if (master != null)
            {
                HIS0_Response entry = new HIS0_Response { created = created, roundId = room.RoundId, total = net[master.User], refund = 0, results = results };
                entry.bets = Enumerable.Range(0, XocDiaSlots).Where(s => room.SlotTotal(s) > 0).Select(s => new MyBet { slotId = s, bet = room.SlotTotal(s) }).ToList();
                if (room.SoldSlot >= 0)
                {
                    entry.buySlot = new BuySlot { slotId = room.SoldSlot, totalBet = room.BuyerEscrow };
                }

                XocDiaAddHistory(master.User, new XocDiaHistory { AsMaster = true, MoneyType = room.MoneyType, Entry = entry });
            }
        }

        private void XocDiaAddHistory(User user, XocDiaHistory history)
        {
            MissionPlayed(user);
            List<XocDiaHistory> list;
            if (!XocDiaHistories.TryGetValue(user.userId, out list))
            {
                list = new List<XocDiaHistory>();
                XocDiaHistories[user.userId] = list;
            }

            list.Insert(0, history);
            if (list.Count > 50)
            {
                list.RemoveAt(list.Count - 1);
            }
        }

        public List<HIS0_Response> XocDiaHistoryOf(string userId, bool asMaster, int moneyType)
        {
            List<XocDiaHistory> list;
            if (userId == null || !XocDiaHistories.TryGetValue(userId, out list))
            {
                return new List<HIS0_Response>();
            }

            return list.Where(h => h.AsMaster == asMaster && h.MoneyType == moneyType).Select(h => h.Entry).ToList();
        }
    }
}
