// Game server stand-in (the real game server is not available here): the Tai Xiu mini game's rounds, bets, history and storm pool.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Api.HUX;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.HIS;
using Assets.Scripts.XocDia.Network.HUX;
using Assets.Scripts.XocDia.Network.TXM;

namespace GameServer
{
    /// <summary>
    /// One stake on one side. User is null for the house players who keep the table going.
    /// </summary>
    public class TaiXiuBet
    {
        public User User;
        public string UserId;
        public string DisplayName;
        public int SlotId;
        public long Bet;
        public long Refund;
        public long Created;

        public long Stake
        {
            get { return Bet - Refund; }
        }
    }

    public class TaiXiuRound
    {
        public string RoundId;
        public long Created;
        public long Date;
        public List<TaiXiuBet> Bets = new List<TaiXiuBet>();

        /// <summary>
        /// The three dice; null until the roll.
        /// </summary>
        public List<int> Dice;
        public int BigOrSmall;
        public HashSet<string> StormUsers = new HashSet<string>();

        public long Total(int slotId)
        {
            return Bets.Where(b => b.SlotId == slotId).Sum(b => b.Stake);
        }

        public long UserTotal(string userId, int slotId)
        {
            return Bets.Where(b => b.UserId == userId && b.SlotId == slotId).Sum(b => b.Bet);
        }

        public int Players(int slotId)
        {
            return Bets.Where(b => b.SlotId == slotId).Select(b => b.UserId).Distinct().Count();
        }
    }

    /// <summary>
    /// A room plays one currency: 696969 Ring (money), 969696 Xu (money_k).
    /// </summary>
    public class TaiXiuRoom
    {
        public int RoomId;
        public int MoneyType;
        public TaiXiuRound Round;

        /// <summary>
        /// Rolled rounds, oldest first.
        /// </summary>
        public List<TaiXiuRound> History = new List<TaiXiuRound>();
    }

    public partial class State
    {
        public const string TaiXiuGameId = "TXM";
        public const int TaiXiuRingRoom = 696969;
        public const int TaiXiuXuRoom = 969696;
        public const int TaiXiuBig = 0;
        public const int TaiXiuSmall = 1;

        /// <summary>
        /// Step lengths in milliseconds: betting, balancing, paying, waiting for the next round. The
        /// dice are rolled TaiXiuRollAt into balancing: the client shows a result only until PAY,
        /// after its dice roll (5 s) and, with the bowl kept closed ("nặn"), 7 s more.
        /// </summary>
        public long TaiXiuBetTime = 30000;
        public long TaiXiuBalanceTime = 15000;
        public long TaiXiuRollAt = 2000;
        public long TaiXiuPayTime = 3000;
        public long TaiXiuIdleTime = 3000;

        /// <summary>
        /// House players bet during BET so a lone player's stake is not all refunded by balancing.
        /// </summary>
        public bool TaiXiuHouseBets = true;

        /// <summary>
        /// The storm pool: paid out to the registered players when the Ring room rolls three of a
        /// kind, then it starts again from StormStart. Every Ring bet adds 1% of itself.
        /// </summary>
        public long StormStart = 1000000;
        public long StormPool = 1000000;

        /// <summary>
        /// Milliseconds of the round clock; the three dice of a roll.
        /// </summary>
        public Func<long> TaiXiuClock = () => Environment.TickCount64;
        public Func<List<int>> TaiXiuDice;

        public string TaiXiuStep;
        public long TaiXiuStepStart;
        public Dictionary<int, TaiXiuRoom> TaiXiuRooms;

        /// <summary>
        /// The rooms each connection (ClientSession.Id) entered; their pushes go there.
        /// </summary>
        public Dictionary<int, HashSet<int>> TaiXiuWatchers = new Dictionary<int, HashSet<int>>();

        private List<RoundPush> taiXiuPushes = new List<RoundPush>();
        private Random houseRandom;
        private int lastRoundId = 520000;
        private long lastTaiXiuTick;
        private bool taiXiuRolled;

        private static readonly string[] HouseNames =
        {
            "Hoàng Long", "Minh Tuấn", "Thu Hà", "Quốc Bảo", "Ngọc Lan", "Văn Nam", "Hải Yến", "Đức Anh",
            "Bảo Ngọc", "Thanh Tùng", "Kim Chi", "Trọng Hiếu"
        };

        private static readonly long[] HouseStakes = { 1000, 2000, 5000, 10000, 20000, 50000 };

        /// <summary>
        /// Tai (0) for a total of 11 to 18, Xiu (1) for 3 to 10.
        /// </summary>
        public static int TaiXiuBigOrSmall(List<int> dice)
        {
            return dice.Sum() >= 11 ? TaiXiuBig : TaiXiuSmall;
        }

        public TaiXiuRoom FindTaiXiuRoom(int roomId)
        {
            StartTaiXiu();
            TaiXiuRoom room;
            if (!TaiXiuRooms.TryGetValue(roomId, out room))
            {
                throw new GameError(1, "Phòng không tồn tại");
            }

            return room;
        }

        public TaiXiuRoom TaiXiuRoomOf(int moneyType)
        {
            return FindTaiXiuRoom(moneyType == 0 ? TaiXiuRingRoom : TaiXiuXuRoom);
        }

        /// <summary>
        /// The pushes made since the last call, in order.
        /// </summary>
        public List<RoundPush> TakeTaiXiuPushes()
        {
            List<RoundPush> pushes = taiXiuPushes;
            taiXiuPushes = new List<RoundPush>();
            return pushes;
        }

        /// <summary>
        /// The rooms open with a few rounds already played, so history and graph have rows.
        /// </summary>
        private void StartTaiXiu()
        {
            if (TaiXiuRooms != null)
            {
                return;
            }

            houseRandom = new Random(Random.Next());
            TaiXiuRooms = new Dictionary<int, TaiXiuRoom>
            {
                { TaiXiuRingRoom, new TaiXiuRoom { RoomId = TaiXiuRingRoom, MoneyType = 0 } },
                { TaiXiuXuRoom, new TaiXiuRoom { RoomId = TaiXiuXuRoom, MoneyType = 1 } }
            };
            long now = UnixNow();
            foreach (TaiXiuRoom room in TaiXiuRooms.Values)
            {
                for (int i = 12; i > 0; i--)
                {
                    TaiXiuRound round = NewRound(now - i * 60);
                    for (int j = 0; j < 6; j++)
                    {
                        round.Bets.Add(HouseBet(j % 2, round.Created + j * 3));
                    }

                    round.Dice = new List<int> { houseRandom.Next(1, 7), houseRandom.Next(1, 7), houseRandom.Next(1, 7) };
                    round.BigOrSmall = TaiXiuBigOrSmall(round.Dice);
                    round.Date = round.Created + 45;
                    room.History.Add(round);
                }
            }

            lastTaiXiuTick = TaiXiuClock();
            StartBet(lastTaiXiuTick);
        }

        /// <summary>
        /// Moves the round on; called about ten times a second. With nobody connected the round
        /// clock stands still.
        /// </summary>
        public void TaiXiuTick(bool anyoneConnected = true)
        {
            StartTaiXiu();
            long now = TaiXiuClock();
            if (!anyoneConnected)
            {
                TaiXiuStepStart += now - lastTaiXiuTick;
            }

            lastTaiXiuTick = now;
            if (!anyoneConnected)
            {
                return;
            }

            long elapsed = now - TaiXiuStepStart;
            switch (TaiXiuStep)
            {
                case "BET":
                    if (elapsed >= TaiXiuBetTime)
                    {
                        StartBalance(now);
                    }
                    else if (TaiXiuHouseBets)
                    {
                        foreach (TaiXiuRoom room in TaiXiuRooms.Values)
                        {
                            if (houseRandom.Next(100) < 4)
                            {
                                PlaceHouseBet(room);
                            }
                        }
                    }

                    break;
                case "CAN":
                    if (!taiXiuRolled && elapsed >= TaiXiuRollAt)
                    {
                        Roll();
                    }

                    if (elapsed >= TaiXiuBalanceTime)
                    {
                        if (!taiXiuRolled)
                        {
                            Roll();
                        }

                        StartStep("PAY", now);
                    }

                    break;
                case "PAY":
                    if (elapsed >= TaiXiuPayTime)
                    {
                        StartStep("IDLENEWROUND", now);
                    }

                    break;
                default:
                    if (elapsed >= TaiXiuIdleTime)
                    {
                        StartBet(now);
                    }

                    break;
            }
        }

        /// <summary>
        /// After a pause of the timer the round goes on where it stood.
        /// </summary>
        public void TaiXiuResume()
        {
            if (TaiXiuRooms != null)
            {
                long now = TaiXiuClock();
                TaiXiuStepStart += now - lastTaiXiuTick;
                lastTaiXiuTick = now;
            }
        }

        public long TaiXiuStepTime(string step)
        {
            switch (step)
            {
                case "BET":
                    return TaiXiuBetTime;
                case "CAN":
                    return TaiXiuBalanceTime;
                case "PAY":
                    return TaiXiuPayTime;
                default:
                    return TaiXiuIdleTime;
            }
        }

        /// <summary>
        /// time is the length of the step and currentTime how much of it has passed, both in ms.
        /// </summary>
        public TXMStep CurrentTaiXiuStep()
        {
            StartTaiXiu();
            long time = TaiXiuStepTime(TaiXiuStep);
            long passed = Math.Min(time, Math.Max(0, TaiXiuClock() - TaiXiuStepStart));
            return new TXMStep { state = TaiXiuStep, time = time, currentTime = passed };
        }

        private void StartBet(long now)
        {
            foreach (TaiXiuRoom room in TaiXiuRooms.Values)
            {
                room.Round = NewRound(UnixNow());
            }

            taiXiuRolled = false;
            StartStep("BET", now);
        }

        private void StartStep(string step, long now)
        {
            TaiXiuStep = step;
            TaiXiuStepStart = now;
            foreach (TaiXiuRoom room in TaiXiuRooms.Values)
            {
                TXM2_Push push = new TXM2_Push { step = CurrentTaiXiuStep(), roomId = room.RoomId, roundId = room.Round.RoundId };
                if (step == "PAY" || step == "IDLENEWROUND")
                {
                    push.winUserMoney = Paid(room.Round);
                }

                PushRoom(room.RoomId, "TXM", 2, push);
            }
        }

        private TaiXiuRound NewRound(long created)
        {
            lastRoundId++;
            return new TaiXiuRound { RoundId = lastRoundId.ToString(), Created = created };
        }

        // ---------------------------------------------------------------- bets

        /// <summary>
        /// A stake of the user on one side of the room; only in BET, one side per round, within the
        /// balance of the room's currency.
        /// </summary>
        public TXM3_Response TaiXiuPlaceBet(User user, int roomId, int slotId, long bet)
        {
            TaiXiuRoom room = FindTaiXiuRoom(roomId);
            if (TaiXiuStep != "BET")
            {
                throw new GameError(4, "Đã hết thời gian đặt cược, vui lòng chờ phiên sau");
            }

            if (slotId != TaiXiuBig && slotId != TaiXiuSmall)
            {
                throw new GameError(5, "Cửa đặt không hợp lệ");
            }

            if (bet <= 0)
            {
                throw new GameError(5, "Số tiền cược không hợp lệ");
            }

            if (room.Round.Bets.Any(b => b.UserId == user.userId && b.SlotId != slotId))
            {
                throw new GameError(6, "Đại gia chỉ được đặt một cửa trong mỗi phiên");
            }

            if (TaiXiuBalance(user, room.MoneyType) < bet)
            {
                throw new GameError(3, "Quý khách không đủ tiền để đặt cược.");
            }

            long cash = AddTaiXiuMoney(user, -bet, room.MoneyType);
            TaiXiuBet entry = new TaiXiuBet
            {
                User = user, UserId = user.userId, SlotId = slotId, Bet = bet, Created = UnixNow(),
                DisplayName = string.IsNullOrEmpty(user.displayName) ? user.userName : user.displayName
            };
            TXM3_Response response = AddBet(room, entry);
            response.cash = cash;
            return response;
        }

        /// <summary>
        /// A house player's stake (tests place them too).
        /// </summary>
        public TXM3_Response TaiXiuHouseBet(int roomId, int slotId, long bet)
        {
            TaiXiuRoom room = FindTaiXiuRoom(roomId);
            TaiXiuBet entry = HouseBet(slotId, UnixNow());
            entry.Bet = bet;
            return AddBet(room, entry);
        }

        /// <summary>
        /// House players lean to the smaller side, as players chasing the balance do.
        /// </summary>
        private void PlaceHouseBet(TaiXiuRoom room)
        {
            long big = room.Round.Total(TaiXiuBig);
            long small = room.Round.Total(TaiXiuSmall);
            int lean = big == small ? 50 : 65;
            int smaller = big < small ? TaiXiuBig : TaiXiuSmall;
            int slotId = houseRandom.Next(100) < lean ? smaller : 1 - smaller;
            AddBet(room, HouseBet(slotId, UnixNow()));
        }

        private TaiXiuBet HouseBet(int slotId, long created)
        {
            string name = HouseNames[houseRandom.Next(HouseNames.Length)];
            return new TaiXiuBet
            {
                UserId = "house:" + name, DisplayName = name, SlotId = slotId, Created = created,
                Bet = HouseStakes[houseRandom.Next(HouseStakes.Length)]
            };
        }

        private TXM3_Response AddBet(TaiXiuRoom room, TaiXiuBet entry)
        {
            room.Round.Bets.Add(entry);
            if (room.RoomId == TaiXiuRingRoom)
            {
                StormPool += entry.Bet / 100;
            }

            TXM3_Response response = new TXM3_Response
            {
                slotName = entry.SlotId == TaiXiuBig ? "Tài" : "Xỉu",
                userId = entry.UserId,
                userName = entry.DisplayName,
                slotId = entry.SlotId,
                bet = entry.Bet,
                totalUserBet = room.Round.UserTotal(entry.UserId, TaiXiuBig) + room.Round.UserTotal(entry.UserId, TaiXiuSmall),
                totalUserInSlotBet = room.Round.UserTotal(entry.UserId, entry.SlotId),
                totalBet = room.Round.Total(entry.SlotId),
                roomId = room.RoomId,
                userBetCount = room.Round.Players(entry.SlotId)
            };
            PushRoom(room.RoomId, "TXM", 3, response);
            return response;
        }

        // ---------------------------------------------------------------- balancing, roll, pay

        /// <summary>
        /// The larger side is cut down to the smaller one, refunding its latest stakes first
        /// (TXM 4 to each player refunded).
        /// </summary>
        private void StartBalance(long now)
        {
            StartStep("CAN", now);
            foreach (TaiXiuRoom room in TaiXiuRooms.Values)
            {
                foreach (KeyValuePair<User, long> refund in Balance(room.Round))
                {
                    User user = refund.Key;
                    AddTaiXiuMoney(user, refund.Value, room.MoneyType);
                    TXM4_Push push = new TXM4_Push { user = user, refundMoney = refund.Value, roomId = room.RoomId };
                    PushTo(user, "TXM", 4, push);
                }
            }

            PushRoom(TaiXiuRingRoom, "hux", 2, new HUX2_Push { start = StormStart, current = StormPool });
        }

        /// <summary>
        /// Sets each bet's refund and returns the players' refunds.
        /// </summary>
        public static Dictionary<User, long> Balance(TaiXiuRound round)
        {
            long big = round.Total(TaiXiuBig);
            long small = round.Total(TaiXiuSmall);
            int larger = big > small ? TaiXiuBig : TaiXiuSmall;
            long excess = Math.Abs(big - small);
            Dictionary<User, long> refunds = new Dictionary<User, long>();
            for (int i = round.Bets.Count - 1; i >= 0 && excess > 0; i--)
            {
                TaiXiuBet bet = round.Bets[i];
                if (bet.SlotId != larger)
                {
                    continue;
                }

                long part = Math.Min(excess, bet.Stake);
                bet.Refund += part;
                excess -= part;
                if (bet.User != null && part > 0)
                {
                    long sum;
                    refunds.TryGetValue(bet.User, out sum);
                    refunds[bet.User] = sum + part;
                }
            }

            return refunds;
        }

        /// <summary>
        /// Three dice; the winning side gets its stake back and as much again. Three of a kind in
        /// the Ring room pays the storm pool to the players registered for the round.
        /// </summary>
        private void Roll()
        {
            taiXiuRolled = true;
            long now = UnixNow();
            foreach (TaiXiuRoom room in TaiXiuRooms.Values)
            {
                TaiXiuRound round = room.Round;
                round.Dice = TaiXiuDice != null ? TaiXiuDice() : new List<int> { Random.Next(1, 7), Random.Next(1, 7), Random.Next(1, 7) };
                round.BigOrSmall = TaiXiuBigOrSmall(round.Dice);
                round.Date = now;
                room.History.Add(round);
                if (room.History.Count > 100)
                {
                    room.History.RemoveAt(0);
                }

                round.Bets.Where(b => b.User != null).Select(b => b.User).Distinct().ToList().ForEach(MissionPlayed);
                Dictionary<string, long> wins = new Dictionary<string, long>();
                foreach (TaiXiuBet bet in round.Bets.Where(b => b.SlotId == round.BigOrSmall && b.Stake > 0))
                {
                    if (bet.User != null)
                    {
                        AddTaiXiuMoney(bet.User, bet.Stake * 2, room.MoneyType);
                        long sum;
                        wins.TryGetValue(bet.UserId, out sum);
                        wins[bet.UserId] = sum + bet.Stake * 2;
                    }
                }

                if (room.RoomId == TaiXiuRingRoom && round.Dice.Distinct().Count() == 1)
                {
                    PayStorm(round, wins);
                }

                foreach (TaiXiuBet bet in round.Bets.Where(b => b.User != null && wins.ContainsKey(b.UserId)).GroupBy(b => b.UserId).Select(g => g.First()))
                {
                    if (room.RoomId == TaiXiuRingRoom)
                    {
                        AddHonor(TaiXiuGameId, bet.DisplayName, wins[bet.UserId], "Tài Xỉu");
                    }
                }

                Dictionary<string, long> refunds = round.Bets.Where(b => b.User != null && b.Refund > 0).GroupBy(b => b.UserId).ToDictionary(g => g.Key, g => g.Sum(b => b.Refund));
                PushRoom(room.RoomId, "TXM", 5, user =>
                {
                    TXM5_Push push = new TXM5_Push
                    {
                        result = round.Dice, bigOrSmall = round.BigOrSmall, roomId = room.RoomId, roundId = round.RoundId,
                        tai = round.Total(TaiXiuBig), xiu = round.Total(TaiXiuSmall)
                    };
                    if (user != null)
                    {
                        long win;
                        long refund;
                        wins.TryGetValue(user.userId, out win);
                        push.winMoney = win;
                        push.user = new UserResult { userId = user.userId, money = user.money, money_k = user.money_k };
                        if (refunds.TryGetValue(user.userId, out refund))
                        {
                            push.refund = new TXM4_Push { user = user, refundMoney = refund, roomId = room.RoomId };
                        }
                    }

                    return push;
                });
            }
        }

        private void PayStorm(TaiXiuRound round, Dictionary<string, long> wins)
        {
            List<TaiXiuBet> players = round.Bets.Where(b => b.User != null && round.StormUsers.Contains(b.UserId)).GroupBy(b => b.UserId).Select(g => g.First()).ToList();
            if (players.Count == 0)
            {
                return;
            }

            long share = StormPool / players.Count;
            foreach (TaiXiuBet player in players)
            {
                AddTaiXiuMoney(player.User, share, 0);
                long sum;
                wins.TryGetValue(player.UserId, out sum);
                wins[player.UserId] = sum + share;
            }

            StormPool = StormStart;
            PushRoom(TaiXiuRingRoom, "hux", 3, new HUX3_Push { end = true, start = StormStart, current = StormPool });
        }

        private static long Paid(TaiXiuRound round)
        {
            if (round.Dice == null)
            {
                return 0;
            }

            return round.Bets.Where(b => b.SlotId == round.BigOrSmall).Sum(b => b.Stake * 2);
        }

        // ---------------------------------------------------------------- enter, history, storm

        /// <summary>
        /// The room as a newcomer (or a reconnecting player) sees it; the connection gets its pushes
        /// from now on.
        /// </summary>
        public TXM0_Response TaiXiuEnter(User user, int roomId, int connectionId)
        {
            TaiXiuRoom room = FindTaiXiuRoom(roomId);
            HashSet<int> rooms;
            if (!TaiXiuWatchers.TryGetValue(connectionId, out rooms))
            {
                rooms = new HashSet<int>();
                TaiXiuWatchers[connectionId] = rooms;
            }

            rooms.Add(roomId);
            TaiXiuRound round = room.Round;
            TaiXiuRound last = room.History.Count > 0 ? room.History[room.History.Count - 1] : null;
            return new TXM0_Response
            {
                totalBetBig = round.Total(TaiXiuBig),
                totalBetSmall = round.Total(TaiXiuSmall),
                userBetBig = user != null ? round.UserTotal(user.userId, TaiXiuBig) : 0,
                userBetSmall = user != null ? round.UserTotal(user.userId, TaiXiuSmall) : 0,
                bigCount = round.Players(TaiXiuBig),
                smallCount = round.Players(TaiXiuSmall),
                step = CurrentTaiXiuStep(),
                storm = true,
                totalStorm = StormPool,
                history = room.History.Skip(Math.Max(0, room.History.Count - 16)).Select(r => new RoundHistory { roundId = r.RoundId, result = r.BigOrSmall }).ToList(),
                result = last != null ? new List<int>(last.Dice) : new List<int>(),
                betValues = new List<int> { 1000, 5000, 10000, 50000, 100000, 500000 },
                roomId = room.RoomId,
                roundId = round.RoundId
            };
        }

        /// <summary>
        /// The dice of the Ring room's last rounds, oldest first (TXM 7, the graph).
        /// </summary>
        public List<TXMHistory> TaiXiuGraph()
        {
            List<TaiXiuRound> history = FindTaiXiuRoom(TaiXiuRingRoom).History;
            return history.Skip(Math.Max(0, history.Count - 20)).Select(r => new TXMHistory { roundId = r.RoundId, result = new List<int>(r.Dice) }).ToList();
        }

        /// <summary>
        /// One round of the room of that currency with every stake on each side (HIS 2).
        /// </summary>
        public HIS2_Response TaiXiuRoundDetail(int moneyType, string roundId)
        {
            TaiXiuRoom room = TaiXiuRoomOf(moneyType);
            TaiXiuRound round = room.History.Concat(new[] { room.Round }).FirstOrDefault(r => r.RoundId == roundId);
            if (round == null)
            {
                throw new GameError(1, "Không tìm thấy phiên #" + roundId);
            }

            return new HIS2_Response
            {
                roundId = round.RoundId,
                created = (int)round.Created,
                date = (int)(round.Date > 0 ? round.Date : round.Created),
                results = round.Dice != null ? new List<int>(round.Dice) : new List<int>(),
                tai = Slots(round, TaiXiuBig),
                xiu = Slots(round, TaiXiuSmall)
            };
        }

        private static List<TXMBetSlot> Slots(TaiXiuRound round, int slotId)
        {
            return round.Bets.Where(b => b.SlotId == slotId)
                .Select(b => new TXMBetSlot { bet = b.Bet, refund = b.Refund, timeCreated = (int)b.Created, displayName = b.DisplayName }).ToList();
        }

        public HUX2_Push TaiXiuStorm()
        {
            StartTaiXiu();
            return new HUX2_Push { start = StormStart, current = StormPool };
        }

        /// <summary>
        /// Registers the user for the storm of the Ring room's round being bet.
        /// </summary>
        public StormRegisterResponse TaiXiuStormRegister(User user, string roundId)
        {
            TaiXiuRound round = FindTaiXiuRoom(TaiXiuRingRoom).Round;
            if (TaiXiuStep != "BET" || round.RoundId != roundId)
            {
                throw new GameError(4, "Phiên #" + roundId + " đã hết thời gian đăng ký Bão");
            }

            if (!round.StormUsers.Add(user.userId))
            {
                throw new GameError(6, "Đại gia đã đăng ký Bão phiên này rồi");
            }

            return new StormRegisterResponse
            {
                message = "Đăng ký săn Bão phiên #" + roundId + " thành công",
                total = (int)Math.Min(int.MaxValue, StormPool)
            };
        }

        // ---------------------------------------------------------------- money and pushes

        public static long TaiXiuBalance(User user, int moneyType)
        {
            return moneyType == 0 ? user.money : user.money_k;
        }

        private static long AddTaiXiuMoney(User user, long amount, int moneyType)
        {
            if (moneyType == 0)
            {
                user.money += amount;
            }
            else
            {
                user.money_k += amount;
            }

            return TaiXiuBalance(user, moneyType);
        }

        private void PushRoom(int roomId, string code, int type, object data)
        {
            PushRoom(roomId, code, type, user => data);
        }

        private void PushRoom(int roomId, string code, int type, Func<User, object> data)
        {
            taiXiuPushes.Add(new RoundPush { RoomId = roomId, Code = code, Type = type, Data = data });
        }

        private void PushTo(User target, string code, int type, object data)
        {
            PushRoom(0, code, type, user => user != null && user.userId == target.userId ? data : null);
        }

        private static long UnixNow()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
