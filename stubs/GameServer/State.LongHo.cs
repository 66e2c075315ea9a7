// Game server stand-in (the real game server is not available here): the Long Ho (poker dragon-tiger) mini game's
// rounds, bets, deal, pay and history, and the room pushes it shares with dog racing.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Api.HIS;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.HIS;
using Assets.Scripts.XocDia.Network.TXM;

namespace GameServer
{
    /// <summary>
    /// A push a game's rounds want sent to the connections that entered RoomId (any connection when 0),
    /// except ExceptConnection: Data gives its content for the user logged in there (null when nobody
    /// is), or null to skip that connection (GameServerHost.Deliver).
    /// </summary>
    public class RoundPush
    {
        public int RoomId;
        public int ExceptConnection = -1;
        public string Code;
        public int Type;
        public Func<User, object> Data;
    }

    public class LongHoBet
    {
        public User User;
        public string DisplayName;
        public int SlotId;
        public long Bet;
        public long Created;
    }

    /// <summary>
    /// One round: five cards for Long, five for Ho, compared as poker hands.
    /// </summary>
    public class LongHoRound
    {
        public string RoundId;
        public long Created;
        public long Date;
        public List<LongHoBet> Bets = new List<LongHoBet>();
        public string[] Long;
        public string[] Ho;
        public int LongType;
        public int HoType;
        public bool Dragon;

        public long Total(int slotId)
        {
            return Bets.Where(b => b.SlotId == slotId).Sum(b => b.Bet);
        }

        public long UserTotal(User user, int slotId)
        {
            return user == null ? 0 : Bets.Where(b => b.User == user && b.SlotId == slotId).Sum(b => b.Bet);
        }

        public int Players(int slotId)
        {
            return Bets.Where(b => b.SlotId == slotId).Select(b => b.User).Distinct().Count();
        }

        /// <summary>
        /// What a user gets back: twice each stake on the winning side.
        /// </summary>
        public long Won(User user)
        {
            return Long == null ? 0 : Bets.Where(b => b.User == user && b.SlotId == (Dragon ? State.LongHoLong : State.LongHoHo)).Sum(b => b.Bet * 2);
        }
    }

    /// <summary>
    /// 869696 plays Ring (money), 896969 Xu (money_k).
    /// </summary>
    public class LongHoRoom
    {
        public int RoomId;
        public int MoneyType;
        public LongHoRound Round;
        public List<LongHoRound> History = new List<LongHoRound>();
    }

    /// <summary>
    /// The deal of one side: its five cards and the poker hand they make.
    /// </summary>
    public class LongHoHand
    {
        public string[] Cards;
        public int Type;
        public long Score;
    }

    public partial class State
    {
        public const int LongHoRingRoom = 869696;
        public const int LongHoXuRoom = 896969;
        public const int LongHoLong = 0;
        public const int LongHoHo = 1;

        /// <summary>
        /// Step lengths in milliseconds: betting, waiting for the deal ("CAN"), paying (the client spins
        /// its cards for a second and shows the win two seconds later), waiting for the next round.
        /// </summary>
        public long LongHoBetTime = 25000;
        public long LongHoWaitTime = 3000;
        public long LongHoPayTime = 6000;
        public long LongHoIdleTime = 3000;

        public Func<long> LongHoClock = () => Environment.TickCount64;

        /// <summary>
        /// The ten cards of a deal, Long's five first; null shuffles a deck with Random.
        /// </summary>
        public Func<List<string>> LongHoDeck;

        public string LongHoStep;
        public long LongHoStepStart;
        public Dictionary<int, LongHoRoom> LongHoRooms;

        /// <summary>
        /// The rooms (Long Ho and dog racing) each connection (ClientSession.Id) entered.
        /// </summary>
        public Dictionary<int, HashSet<int>> RoundWatchers = new Dictionary<int, HashSet<int>>();

        private List<RoundPush> roundPushes = new List<RoundPush>();
        private int lastLongHoRoundId = 310000;

        /// <summary>
        /// The deals' own Random, taken from Random when the game starts, so the timer's deals do not
        /// draw from the other games' sequence.
        /// </summary>
        private Random longHoRandom;

        public LongHoRoom FindLongHoRoom(int roomId)
        {
            StartLongHo();
            LongHoRoom room;
            if (!LongHoRooms.TryGetValue(roomId, out room))
            {
                throw new GameError(1, "Phòng không tồn tại");
            }

            return room;
        }

        public LongHoRoom LongHoRoomOf(int moneyType)
        {
            return FindLongHoRoom(moneyType == 0 ? LongHoRingRoom : LongHoXuRoom);
        }

        /// <summary>
        /// The rooms open, with a few dealt rounds so the history has dots, when a player first enters.
        /// </summary>
        private void StartLongHo()
        {
            if (LongHoRooms != null)
            {
                return;
            }

            longHoRandom = new Random(Random.Next());
            LongHoRooms = new Dictionary<int, LongHoRoom>
            {
                { LongHoRingRoom, new LongHoRoom { RoomId = LongHoRingRoom, MoneyType = 0 } },
                { LongHoXuRoom, new LongHoRoom { RoomId = LongHoXuRoom, MoneyType = 1 } }
            };
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            foreach (LongHoRoom room in LongHoRooms.Values)
            {
                for (int i = 10; i > 0; i--)
                {
                    LongHoRound round = NewLongHoRound(now - i * 40);
                    Deal(round, ShuffledDeck());
                    room.History.Add(round);
                }
            }

            StartLongHoRounds(LongHoClock());
        }

        /// <summary>
        /// Moves the round on when its step is over; called about ten times a second, once the game
        /// has started.
        /// </summary>
        public void LongHoTick()
        {
            if (LongHoRooms == null)
            {
                return;
            }

            long now = LongHoClock();
            if (now - LongHoStepStart >= LongHoStepTime(LongHoStep))
            {
                LongHoNextStep();
            }
        }

        /// <summary>
        /// Ends the current step now: BET -> CAN -> deal and pay, PAY -> IDLENEWROUND -> a new round's BET.
        /// </summary>
        public void LongHoNextStep()
        {
            StartLongHo();
            long now = LongHoClock();
            switch (LongHoStep)
            {
                case "BET":
                    StartLongHoStep("CAN", now);
                    break;
                case "CAN":
                    foreach (LongHoRoom room in LongHoRooms.Values)
                    {
                        PayLongHo(room, LongHoDeck != null ? LongHoDeck() : ShuffledDeck());
                    }

                    StartLongHoStep("PAY", now);
                    break;
                case "PAY":
                    StartLongHoStep("IDLENEWROUND", now);
                    break;
                default:
                    StartLongHoRounds(now);
                    break;
            }
        }

        public long LongHoStepTime(string step)
        {
            switch (step)
            {
                case "BET":
                    return LongHoBetTime;
                case "CAN":
                    return LongHoWaitTime;
                case "PAY":
                    return LongHoPayTime;
                default:
                    return LongHoIdleTime;
            }
        }

        /// <summary>
        /// time is the step's length and currentTime how much of it has passed, in ms.
        /// </summary>
        public TXMStep CurrentLongHoStep()
        {
            StartLongHo();
            long time = LongHoStepTime(LongHoStep);
            return new TXMStep { state = LongHoStep, time = time, currentTime = Math.Min(time, Math.Max(0, LongHoClock() - LongHoStepStart)) };
        }

        private void StartLongHoRounds(long now)
        {
            foreach (LongHoRoom room in LongHoRooms.Values)
            {
                room.Round = NewLongHoRound(DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            }

            StartLongHoStep("BET", now);
        }

        private void StartLongHoStep(string step, long now)
        {
            LongHoStep = step;
            LongHoStepStart = now;
            foreach (LongHoRoom room in LongHoRooms.Values)
            {
                LongHoRound round = room.Round;
                TXM2_Push push = new TXM2_Push { step = CurrentLongHoStep(), roomId = room.RoomId, roundId = round.RoundId };
                if (round.Long != null)
                {
                    push.winUserMoney = round.Bets.Sum(b => b.User != null ? round.Won(b.User) : 0);
                }

                PushRound(room.RoomId, "lho", 2, user => push);
            }
        }

        private LongHoRound NewLongHoRound(long created)
        {
            lastLongHoRoundId++;
            return new LongHoRound { RoundId = lastLongHoRoundId.ToString(), Created = created };
        }

        // ---------------------------------------------------------------- cards

        /// <summary>
        /// A card is its number in hex (1 ace .. d king) and its suit (0 hearts, 1 diamonds, 2 clubs,
        /// 3 spades), as the client's Card reads it.
        /// </summary>
        private List<string> ShuffledDeck()
        {
            List<string> deck = new List<string>();
            for (int number = 1; number <= 13; number++)
            {
                for (int suit = 0; suit < 4; suit++)
                {
                    deck.Add(number.ToString("x") + suit);
                }
            }

            for (int i = deck.Count - 1; i > 0; i--)
            {
                int j = longHoRandom.Next(i + 1);
                string card = deck[i];
                deck[i] = deck[j];
                deck[j] = card;
            }

            return deck;
        }

        /// <summary>
        /// The hand of five cards: Type 0 high card, 1 pair, 2 two pairs, 3 three of a kind, 4 straight,
        /// 5 flush, 6 full house, 7 four of a kind, 8 straight flush. Score orders two hands: the type,
        /// then the ranks by group (ace high), then the best suit of the top group (hearts over diamonds
        /// over clubs over spades), so two hands from one deck never tie.
        /// </summary>
        public static LongHoHand RankLongHo(IList<string> cards)
        {
            List<int> ranks = cards.Select(c => c[0] == '1' ? 14 : Convert.ToInt32(c.Substring(0, 1), 16)).ToList();
            List<IGrouping<int, int>> groups = ranks.GroupBy(r => r).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).ToList();
            List<int> order = groups.Select(g => g.Key).ToList();
            bool flush = cards.Select(c => c[1]).Distinct().Count() == 1;
            bool straight = groups.Count == 5 && (order[0] - order[4] == 4 || order.SequenceEqual(new[] { 14, 5, 4, 3, 2 }));
            if (straight && order[0] == 14 && order[1] == 5)
            {
                order = new List<int> { 5, 4, 3, 2, 1 };
            }

            int type;
            if (straight && flush) type = 8;
            else if (groups[0].Count() == 4) type = 7;
            else if (groups[0].Count() == 3 && groups[1].Count() == 2) type = 6;
            else if (flush) type = 5;
            else if (straight) type = 4;
            else if (groups[0].Count() == 3) type = 3;
            else if (groups[0].Count() == 2 && groups[1].Count() == 2) type = 2;
            else if (groups[0].Count() == 2) type = 1;
            else type = 0;

            long score = type;
            for (int i = 0; i < 5; i++)
            {
                score = score * 15 + (i < order.Count ? order[i] : 0);
            }

            int topRank = groups[0].Key;
            int bestSuit = Enumerable.Range(0, cards.Count).Where(i => ranks[i] == topRank).Max(i => 3 - (cards[i][1] - '0'));
            return new LongHoHand { Cards = cards.ToArray(), Type = type, Score = score * 4 + bestSuit };
        }

        private static void Deal(LongHoRound round, List<string> deck)
        {
            LongHoHand dragon = RankLongHo(deck.Take(5).ToList());
            LongHoHand tiger = RankLongHo(deck.Skip(5).Take(5).ToList());
            round.Long = dragon.Cards;
            round.Ho = tiger.Cards;
            round.LongType = dragon.Type;
            round.HoType = tiger.Type;
            round.Dragon = dragon.Score > tiger.Score;
            round.Date = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        // ---------------------------------------------------------------- bets and pay

        /// <summary>
        /// A stake on Long (slot 0) or Ho (slot 1) of the room, in the room's currency, during BET. The
        /// other players in the room see it (lho 3).
        /// </summary>
        public TXM3_Response LongHoBet(User user, int connectionId, int roomId, int slotId, long bet)
        {
            LongHoRoom room = FindLongHoRoom(roomId);
            if (LongHoStep != "BET")
            {
                throw new GameError(4, "Đã hết thời gian đặt cược, vui lòng chờ phiên sau");
            }

            if (slotId != LongHoLong && slotId != LongHoHo)
            {
                throw new GameError(5, "Cửa đặt không hợp lệ");
            }

            if (bet <= 0)
            {
                throw new GameError(5, "Số tiền cược không hợp lệ");
            }

            long cash = Accounts.ChangeMoney(user, -bet, room.MoneyType);
            LongHoRound round = room.Round;
            round.Bets.Add(new LongHoBet
            {
                User = user, SlotId = slotId, Bet = bet, Created = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                DisplayName = string.IsNullOrEmpty(user.displayName) ? user.userName : user.displayName
            });
            Func<TXM3_Response> response = () => new TXM3_Response
            {
                slotName = slotId == LongHoLong ? "Long" : "Hổ", userId = user.userId, userName = user.userName, slotId = slotId, bet = bet,
                totalUserBet = round.UserTotal(user, LongHoLong) + round.UserTotal(user, LongHoHo),
                totalUserInSlotBet = round.UserTotal(user, slotId), totalBet = round.Total(slotId), roomId = roomId,
                userBetCount = round.Players(slotId)
            };
            roundPushes.Add(new RoundPush { RoomId = roomId, ExceptConnection = connectionId, Code = "lho", Type = 3, Data = other => response() });
            TXM3_Response reply = response();
            reply.cash = cash;
            return reply;
        }

        /// <summary>
        /// Deals the room's round and pays twice each stake on the winning side; each player in the
        /// room gets the cards and their own win (lho 5).
        /// </summary>
        private void PayLongHo(LongHoRoom room, List<string> deck)
        {
            LongHoRound round = room.Round;
            Deal(round, deck);
            foreach (User user in round.Bets.Select(b => b.User).Distinct())
            {
                MissionPlayed(user);
                long won = round.Won(user);
                if (won > 0)
                {
                    Accounts.ChangeMoney(user, won, room.MoneyType);
                    if (room.MoneyType == 0)
                    {
                        AddHonor("LHO", round.Bets.First(b => b.User == user).DisplayName, won, "Long Hổ");
                    }
                }
            }

            room.History.Add(round);
            if (room.History.Count > 100)
            {
                room.History.RemoveAt(0);
            }

            long paid = round.Bets.Select(b => b.User).Distinct().Sum(u => round.Won(u));
            PushRound(room.RoomId, "lho", 5, user => new LongHoPayPush
            {
                dragon = round.Dragon, longResult = round.Long, hoResult = round.Ho,
                longResultRaw = string.Concat(round.Long), hoResultRaw = string.Concat(round.Ho),
                longResultType = round.LongType, hoResultType = round.HoType,
                totalLong = (int)Math.Min(int.MaxValue, round.Total(LongHoLong)), totalHo = (int)Math.Min(int.MaxValue, round.Total(LongHoHo)),
                winMoney = user != null ? (int)Math.Min(int.MaxValue, round.Won(user)) : 0,
                user = user != null ? new User { userId = user.userId, money = user.money, money_k = user.money_k } : null,
                roundId = round.RoundId, winUserMoney = paid, moneyType = room.MoneyType, roomId = room.RoomId
            });
        }

        // ---------------------------------------------------------------- enter and history

        /// <summary>
        /// The room as the player sees it on entering (lho 0) or reconnecting (lho 99); the connection
        /// gets the room's pushes from now on.
        /// </summary>
        public TXM0_Response LongHoEnter(User user, int roomId, int connectionId)
        {
            LongHoRoom room = FindLongHoRoom(roomId);
            WatchRoom(connectionId, roomId);
            LongHoRound round = room.Round;
            return new TXM0_Response
            {
                totalBetBig = round.Total(LongHoLong), totalBetSmall = round.Total(LongHoHo),
                userBetBig = round.UserTotal(user, LongHoLong), userBetSmall = round.UserTotal(user, LongHoHo),
                bigCount = round.Players(LongHoLong), smallCount = round.Players(LongHoHo),
                step = CurrentLongHoStep(),
                history = room.History.Skip(Math.Max(0, room.History.Count - 16)).Select(r => new RoundHistory { roundId = r.RoundId, result = r.Dragon ? LongHoLong : LongHoHo }).ToList(),
                result = new List<int>(),
                betValues = new List<int> { 1000, 5000, 10000, 50000, 100000, 500000 },
                roomId = room.RoomId, roundId = round.RoundId
            };
        }

        /// <summary>
        /// The user's dealt rounds in the room of that currency, newest first (HIS 7): stakes per side,
        /// what came back, both hands.
        /// </summary>
        public List<LhoHistoryResponse> LongHoHistory(User user, int moneyType)
        {
            return LongHoRoomOf(moneyType).History.Where(r => r.Bets.Any(b => b.User == user)).Reverse().Take(30)
                .Select(r => new LhoHistoryResponse
                {
                    roundId = r.RoundId, created = (int)r.Created, total = r.Won(user), refund = 0,
                    results = new List<string[]> { r.Long, r.Ho },
                    bets = new[] { LongHoLong, LongHoHo }.Where(s => r.UserTotal(user, s) > 0).Select(s => new MyBet { slotId = s, bet = r.UserTotal(user, s) }).ToList()
                }).ToList();
        }

        /// <summary>
        /// One dealt round with every stake on Long (tai) and on Ho (xiu) (HIS 4).
        /// </summary>
        public LHOHistory LongHoRoundDetail(int moneyType, string roundId)
        {
            LongHoRound round = LongHoRoomOf(moneyType).History.FirstOrDefault(r => r.RoundId == roundId);
            if (round == null)
            {
                throw new GameError(1, "Không tìm thấy phiên #" + roundId);
            }

            Func<int, List<TXMBetSlot>> slots = slotId => round.Bets.Where(b => b.SlotId == slotId)
                .Select(b => new TXMBetSlot { bet = b.Bet, timeCreated = (int)b.Created, displayName = b.DisplayName }).ToList();
            return new LHOHistory
            {
                created = (int)round.Created, date = (int)round.Date, results = new List<string[]> { round.Long, round.Ho },
                tai = slots(LongHoLong), xiu = slots(LongHoHo)
            };
        }

        // ---------------------------------------------------------------- pushes

        public void WatchRoom(int connectionId, int roomId)
        {
            HashSet<int> rooms;
            if (!RoundWatchers.TryGetValue(connectionId, out rooms))
            {
                rooms = new HashSet<int>();
                RoundWatchers[connectionId] = rooms;
            }

            rooms.Add(roomId);
        }

        /// <summary>
        /// The pushes made since the last call, in order.
        /// </summary>
        public List<RoundPush> TakeRoundPushes()
        {
            List<RoundPush> pushes = roundPushes;
            roundPushes = new List<RoundPush>();
            return pushes;
        }

        private void PushRound(int roomId, string code, int type, Func<User, object> data)
        {
            roundPushes.Add(new RoundPush { RoomId = roomId, Code = code, Type = type, Data = data });
        }
    }

    /// <summary>
    /// The lho 5 content: the client's LHO5_Push is a MonoBehaviour (it cannot be serialized off a
    /// GameObject), so the push is written from this plain class with the same fields.
    /// </summary>
    public class LongHoPayPush
    {
        public bool dragon;
        public User user;
        public int totalLong;
        public int totalHo;
        public int winMoney;
        public TXM4_Push refund;
        public string[] longResult;
        public string[] hoResult;
        public string longResultRaw;
        public string hoResultRaw;
        public string roundId;
        public long winUserMoney;
        public int moneyType;
        public int longResultType;
        public int hoResultType;
        public int roomId;
    }
}
