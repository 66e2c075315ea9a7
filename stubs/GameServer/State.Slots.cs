// Game server stand-in (the real game server is not available here): the slot machines (slo) with their bonus
// games, Slot 33 (sl3) and the VQMM lucky wheel (spn): reels from the seeded Random, pay tables, rooms, pots and
// the wheel's history.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.HIS;
using Assets.Scripts.XocDia.Network.HUX;
using Assets.Scripts.XocDia.Network.SLO;
using Assets.Scripts.XocDia.Network.SPN;
using SL3LineResult = Assets.Scripts.XocDia.Network.SL3_.LineResult;

namespace GameServer
{
    /// <summary>
    /// A user's seat at one machine (slo or sl3, index, money type): free spins and the bonus game it owes.
    /// </summary>
    public class SlotRoom
    {
        public int RoomId;
        public string GameId;
        public string SubGameId;
        public int MoneyType;
        public User User;
        public int FreeCount;
        public SlotBonus Bonus;

        /// <summary>
        /// Connections (ClientSession.Id) that entered it, for the pot push.
        /// </summary>
        public HashSet<int> Sessions = new HashSet<int>();
    }

    /// <summary>
    /// A bonus game opened by a spin: "0" treasure, "1" mini slot, "2" double, "4" the wheel.
    /// </summary>
    public class SlotBonus
    {
        public string Id;

        /// <summary>
        /// What the opening spin staked (lines times line price); prizes are multiples of it.
        /// </summary>
        public long Stake;

        /// <summary>
        /// Picks, spins or wheel turns left.
        /// </summary>
        public int Left;
        public long Win;

        /// <summary>
        /// Treasure: the hidden multiplier of each chest, and the chests opened.
        /// </summary>
        public List<int> Prizes;
        public List<int> Opened = new List<int>();

        /// <summary>
        /// Double: the free spins the opening spin gave, which a right guess doubles.
        /// </summary>
        public int FreeWon;
    }

    /// <summary>
    /// One VQMM wheel spin as the history (HIS 6) lists it.
    /// </summary>
    public class WheelSpin
    {
        public string UserId;
        public HIS6_Response Row;
    }

    public partial class State
    {
        public const string SlotMachineGameId = "slo", Slot33GameId = "sl3";

        /// <summary>
        /// Line prices of both slot games; their index is the pot level (100, 1.000, 10.000).
        /// </summary>
        public static readonly List<int> SlotLinePrices = new List<int> { 100, 1000, 10000 };

        // ---------------------------------------------------------------- slot machine tables

        /// <summary>
        /// Symbols: 0 expanding wild, 1-7 plain, 8 wild, 9 scatter, 10 free spin. Weights of the draw per cell.
        /// </summary>
        public static readonly int[] SlotWeights = { 3, 18, 16, 14, 12, 10, 8, 6, 5, 6, 5 };
        public const int SlotExpandWild = 0, SlotWild = 8, SlotScatter = 9, SlotFreeSpin = 10;

        /// <summary>
        /// The 20 lines of the 5x3 machine: the row (0 top, 1 middle, 2 bottom) on each reel; line n is [n - 1].
        /// </summary>
        public static readonly int[][] SlotLines =
        {
            new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 },
            new[] { 2, 1, 0, 1, 2 }, new[] { 1, 0, 0, 0, 1 }, new[] { 1, 2, 2, 2, 1 }, new[] { 0, 0, 1, 2, 2 },
            new[] { 2, 2, 1, 0, 0 }, new[] { 1, 2, 1, 0, 1 }, new[] { 1, 0, 1, 2, 1 }, new[] { 0, 1, 1, 1, 0 },
            new[] { 2, 1, 1, 1, 2 }, new[] { 0, 1, 0, 1, 0 }, new[] { 2, 1, 2, 1, 2 }, new[] { 1, 1, 0, 1, 1 },
            new[] { 1, 1, 2, 1, 1 }, new[] { 0, 0, 2, 0, 0 }, new[] { 2, 2, 0, 2, 2 }, new[] { 0, 2, 2, 2, 0 }
        };

        /// <summary>
        /// Line price multiples for 3, 4 and 5 of a symbol from the left (wilds stand in for 1-7); a line of
        /// wilds pays as symbol 8, and five 8s pay the machine's pot instead.
        /// </summary>
        public static readonly int[][] SlotPays =
        {
            null, new[] { 2, 5, 15 }, new[] { 3, 8, 25 }, new[] { 4, 10, 40 }, new[] { 5, 15, 60 },
            new[] { 8, 25, 100 }, new[] { 10, 40, 200 }, new[] { 15, 75, 500 }, new[] { 25, 150, 1000 }
        };

        /// <summary>
        /// Three or more scatters anywhere open one of these bonus games; three or more free-spin symbols give
        /// SlotFreeSpinsPerSymbol free spins for each past two and open the double.
        /// </summary>
        public static readonly string[] SlotScatterBonuses = { "0", "1", "4" };
        public const int SlotFreeSpinsPerSymbol = 5;

        public const int TreasureChests = 10, TreasurePicks = 3;
        public static readonly int[] TreasureMultipliers = { 1, 1, 2, 2, 3, 3, 5, 5, 10, 0 };

        /// <summary>
        /// Mini slot: three reels of symbols 0-5, three spins; the middle row pays the stake times
        /// MiniSlotPays[symbol] for three alike, half the stake for the first two alike.
        /// </summary>
        public const int MiniSlotSymbols = 6, MiniSlotSpins = 3;
        public static readonly int[] MiniSlotPays = { 2, 3, 4, 5, 8, 10 };

        /// <summary>
        /// The bonus wheel's ten slices: a positive number is that many stakes in the room's money, a negative
        /// one that many free spins. Three turns.
        /// </summary>
        public static readonly int[] BonusWheel = { 1, -5, 2, 5, 1, -10, 3, 10, 2, 20 };
        public const int BonusWheelTurns = 3;

        // ---------------------------------------------------------------- Slot 33 tables

        /// <summary>
        /// Slot 33: three reels of three rows, symbols 0-6 (0 the best), 8 lines; three alike on a line pay
        /// Slot33Pays[symbol] line prices, three 0s pay the pot. The bonus row (one per reel): 0 nothing,
        /// 1 doubles the win, 2 one free spin.
        /// </summary>
        public static readonly int[] Slot33Weights = { 2, 4, 6, 8, 10, 12, 14 };
        public static readonly int[] Slot33Pays = { 100, 50, 30, 20, 10, 5, 3 };
        public static readonly int[][] Slot33Lines =
        {
            new[] { 1, 1, 1 }, new[] { 0, 0, 0 }, new[] { 2, 2, 2 }, new[] { 0, 1, 2 },
            new[] { 2, 1, 0 }, new[] { 0, 1, 0 }, new[] { 2, 1, 2 }, new[] { 1, 0, 1 }
        };
        public static readonly int[] Slot33BonusWeights = { 7, 2, 1 };

        // ---------------------------------------------------------------- VQMM tables

        public const int VqmmRoom = 901;
        public const long VqmmBet = 5000;

        /// <summary>
        /// The two wheels (Ring, Xu), ten slices each; 0 is "good luck next time".
        /// </summary>
        public static readonly int[][] VqmmPrizes =
        {
            new[] { 0, 1000, 2000, 5000, 0, 10000, 3000, 20000, 1000, 50000 },
            new[] { 500, 0, 1000, 2000, 5000, 0, 10000, 1000, 20000, 2000 }
        };

        // ---------------------------------------------------------------- state

        /// <summary>
        /// Tests may fix the reels: results[reel][row] for the slot machine, Slot 33 and the mini slot, the
        /// Slot 33 bonus row, the bonus a scatter opens, the slice of a wheel (wheel, slices) and the double's
        /// number (0-9, 5 and up is big).
        /// </summary>
        public Func<List<List<int>>> SlotMachineReels;
        public Func<List<List<int>>> Slot33Reels;
        public Func<List<int>> Slot33BonusRow;
        public Func<List<List<int>>> MiniSlotReels;
        public Func<string> SlotScatterBonus;
        public Func<int, int, int> WheelSlice;
        public Func<int> DoubleNumber;

        /// <summary>
        /// The slot games' own stream of the server's seed (SlotHandlers sets it), so a seed replays the same
        /// spins whatever the lobby's timers draw meanwhile.
        /// </summary>
        public Random SlotRandom;

        public Dictionary<int, SlotRoom> SlotRooms = new Dictionary<int, SlotRoom>();
        private int nextSlotRoomId = 5000;
        private readonly Dictionary<string, long[]> slotPotSeeds = new Dictionary<string, long[]>();

        /// <summary>
        /// What each game has paid its players (winUserMoney), by game id.
        /// </summary>
        public Dictionary<string, long> SlotPaid = new Dictionary<string, long>();
        public int Slot33Round = 100000;

        public Dictionary<string, int> VqmmFreeTurns = new Dictionary<string, int>();
        private readonly Dictionary<string, DateTime> vqmmFreeDays = new Dictionary<string, DateTime>();
        public List<WheelSpin> VqmmSpins = new List<WheelSpin>();
        public HashSet<int> VqmmPlayers = new HashSet<int>();
        public long VqmmPaid;
        public int VqmmRound = 200000;

        // ---------------------------------------------------------------- rooms

        /// <summary>
        /// The user's room at this machine and money type, made on first entry; it keeps its free spins and an
        /// unfinished bonus game.
        /// </summary>
        public SlotRoom SlotEnter(User user, string gameId, string subGameId, int moneyType, int sessionId)
        {
            if (moneyType != 0 && moneyType != 1)
            {
                throw new GameError(1, "Loại tiền không hợp lệ.");
            }

            SlotPot(gameId, subGameId);
            SlotRoom room = SlotRooms.Values.FirstOrDefault(r => r.User == user && r.GameId == gameId && r.SubGameId == subGameId && r.MoneyType == moneyType);
            if (room == null)
            {
                room = new SlotRoom { RoomId = ++nextSlotRoomId, GameId = gameId, SubGameId = subGameId, MoneyType = moneyType, User = user };
                SlotRooms[room.RoomId] = room;
            }

            return JoinSlot(room, sessionId);
        }

        public SlotRoom SlotReconnect(User user, string gameId, int roomId, int sessionId)
        {
            return JoinSlot(SlotRoomOf(user, gameId, roomId), sessionId);
        }

        private SlotRoom JoinSlot(SlotRoom room, int sessionId)
        {
            room.Sessions.Add(sessionId);
            if (room.GameId == SlotMachineGameId)
            {
                room.User.gameId = SlotMachineGameId;
                room.User.roomId = room.RoomId;
            }

            return room;
        }

        public SlotRoom SlotRoomOf(User user, string gameId, int roomId)
        {
            SlotRoom room;
            if (!SlotRooms.TryGetValue(roomId, out room) || room.User != user || room.GameId != gameId)
            {
                throw new GameError(1, "Phòng chơi không tồn tại.");
            }

            return room;
        }

        public bool IsSlotRoom(int roomId)
        {
            return SlotRooms.ContainsKey(roomId) || roomId == VqmmRoom;
        }

        /// <summary>
        /// rom 8: the connection leaves the machine (or the wheel); the user is where the lobby finds them.
        /// </summary>
        public User LeaveSlot(User user, int roomId, int sessionId)
        {
            SlotRoom room;
            if (SlotRooms.TryGetValue(roomId, out room) && room.User == user)
            {
                room.Sessions.Remove(sessionId);
                if (user.gameId == room.GameId && user.roomId == roomId)
                {
                    user.gameId = string.Empty;
                    user.roomId = 0;
                }
            }

            VqmmPlayers.Remove(sessionId);
            return user;
        }

        public SLO0_Response SlotMachineRoom(SlotRoom room)
        {
            return new SLO0_Response
            {
                roomId = room.RoomId, moneyType = room.MoneyType, subGameId = room.SubGameId, freeCount = room.FreeCount,
                oneLinePrices = SlotLinePrices.ToList(), miniGameInfo = BonusInfo(room.Bonus), winUserMoney = PaidBy(room.GameId)
            };
        }

        public Assets.Scripts.XocDia.Network.SL3_.SL3_0_Response Slot33Room(SlotRoom room)
        {
            return new Assets.Scripts.XocDia.Network.SL3_.SL3_0_Response
            {
                roomId = room.RoomId, moneyType = room.MoneyType, subGameId = room.SubGameId, freeCount = room.FreeCount,
                oneLinePrices = SlotLinePrices.ToList(), winUserMoney = PaidBy(room.GameId)
            };
        }

        private long PaidBy(string gameId)
        {
            long paid;
            SlotPaid.TryGetValue(gameId, out paid);
            return paid;
        }

        private void AddPaid(string gameId, long win)
        {
            SlotPaid[gameId] = PaidBy(gameId) + win;
        }

        // ---------------------------------------------------------------- pots

        /// <summary>
        /// The machine's pot (hux 10, and in the lobby's hux 11 list); GameError for a machine that does not exist.
        /// </summary>
        public SLOPot_Response SlotPot(string gameId, string subGameId)
        {
            string id = (gameId ?? string.Empty).ToLowerInvariant();
            SLOPot_Response pot = Pots().FirstOrDefault(p => p.gameId == id && p.subGameId != null && p.subGameId == subGameId);
            if (pot == null)
            {
                throw new GameError(1, "Máy không tồn tại.");
            }

            string key = id + "/" + subGameId;
            if (!slotPotSeeds.ContainsKey(key))
            {
                slotPotSeeds[key] = (long[])pot.money.Clone();
            }

            return pot;
        }

        /// <summary>
        /// One percent of a paid stake goes into the pot at its level.
        /// </summary>
        private void FeedPot(SlotRoom room, int level, long stake)
        {
            SLOPot_Response pot = SlotPot(room.GameId, room.SubGameId);
            pot.money[level] += stake / 100;
            pot.loseMoney[level] += stake;
        }

        /// <summary>
        /// Pays the pot at its level to the room's user and starts it again from its first value.
        /// </summary>
        private long WinSlotPot(SlotRoom room, int level)
        {
            SLOPot_Response pot = SlotPot(room.GameId, room.SubGameId);
            long value = pot.money[level];
            pot.money[level] = slotPotSeeds[room.GameId + "/" + room.SubGameId][level];
            pot.position[level] = 0;
            Accounts.ChangeMoney(room.User, value, room.MoneyType);
            AddHonor(room.GameId, room.User.displayName, value, "Nổ hũ máy " + room.SubGameId);
            return value;
        }

        // ---------------------------------------------------------------- spins

        /// <summary>
        /// Checks the lines and price of a spin and takes its stake, or a free spin; returns the stake (what the
        /// lines cost, free or not) and the balance after it.
        /// </summary>
        private long TakeStake(SlotRoom room, List<int> lines, int lineCount, int oneLinePrice, out long moneyAfterBet, out bool free)
        {
            if (room.Bonus != null)
            {
                throw new GameError(4, "Quý khách cần chơi hết lượt thưởng trước khi quay tiếp.");
            }

            if (lines == null || lines.Count == 0)
            {
                throw new GameError(1, "Quý khách phải chọn ít nhất 1 line.");
            }

            if (lines.Any(line => line < 1 || line > lineCount) || lines.Distinct().Count() != lines.Count)
            {
                throw new GameError(1, "Dòng cược không hợp lệ.");
            }

            int level = SlotLinePrices.IndexOf(oneLinePrice);
            if (level < 0)
            {
                throw new GameError(1, "Mức cược không hợp lệ.");
            }

            long stake = (long)oneLinePrice * lines.Count;
            free = room.FreeCount > 0;
            if (free)
            {
                room.FreeCount--;
                moneyAfterBet = room.MoneyType == 0 ? room.User.money : room.User.money_k;
            }
            else
            {
                moneyAfterBet = Accounts.ChangeMoney(room.User, -stake, room.MoneyType);
                FeedPot(room, level, stake);
            }

            MissionPlayed(room.User);
            return stake;
        }

        private UserResult ResultOf(User user)
        {
            return new UserResult { userId = user.userId, money = user.money, money_k = user.money_k };
        }

        /// <summary>
        /// 1.000.000 as the client writes money.
        /// </summary>
        private static string Money(long value)
        {
            return value.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture).Replace(",", ".");
        }

        private int Draw(int[] weights)
        {
            int roll = SlotRandom.Next(weights.Sum());
            for (int i = 0; i < weights.Length; i++)
            {
                roll -= weights[i];
                if (roll < 0)
                {
                    return i;
                }
            }

            return weights.Length - 1;
        }

        private List<List<int>> DrawReels(int reels, int rows, int[] weights)
        {
            List<List<int>> results = new List<List<int>>();
            for (int reel = 0; reel < reels; reel++)
            {
                List<int> column = new List<int>();
                for (int row = 0; row < rows; row++)
                {
                    column.Add(Draw(weights));
                }

                results.Add(column);
            }

            return results;
        }

        private static bool IsSlotWild(int symbol)
        {
            return symbol == SlotWild || symbol == SlotExpandWild;
        }

        /// <summary>
        /// The line's symbol (wilds count for the first plain symbol from the left, a line of wilds is symbol 8)
        /// and how many reels from the left carry it.
        /// </summary>
        public static int SlotLineRun(List<List<int>> results, int[] line, out int symbol)
        {
            symbol = SlotWild;
            for (int reel = 0; reel < line.Length; reel++)
            {
                int s = results[reel][line[reel]];
                if (!IsSlotWild(s))
                {
                    symbol = s;
                    break;
                }
            }

            if (symbol == SlotScatter || symbol == SlotFreeSpin)
            {
                symbol = SlotWild;
            }

            int count = 0;
            while (count < line.Length)
            {
                int s = results[count][line[count]];
                if (s != symbol && !IsSlotWild(s))
                {
                    break;
                }

                count++;
            }

            return count;
        }

        /// <summary>
        /// slo 1: a spin of the chosen lines (numbered from 1). Free spins go first. Each line pays by SlotPays,
        /// five 8s on a line pay the pot; scatters open a bonus game, free-spin symbols give free spins and the
        /// double.
        /// </summary>
        public SLO1_Response SlotMachineSpin(User user, string roomId, List<int> lines, int oneLinePrice)
        {
            int id;
            int.TryParse(roomId, out id);
            SlotRoom room = SlotRoomOf(user, SlotMachineGameId, id);
            long moneyAfterBet;
            bool free;
            long stake = TakeStake(room, lines, SlotLines.Length, oneLinePrice, out moneyAfterBet, out free);
            int level = SlotLinePrices.IndexOf(oneLinePrice);

            List<List<int>> results = SlotMachineReels != null ? SlotMachineReels() : DrawReels(5, 3, SlotWeights);
            List<LineResult> lineResults = new List<LineResult>();
            long win = 0, payHu = 0;
            foreach (int lineId in lines.OrderBy(l => l))
            {
                int[] line = SlotLines[lineId - 1];
                int symbol;
                int count = SlotLineRun(results, line, out symbol);
                if (count < 3)
                {
                    continue;
                }

                List<int> items = Enumerable.Range(0, count).Select(reel => results[reel][line[reel]]).ToList();
                lineResults.Add(new LineResult { lineId = lineId, count = count, items = items });
                if (count == 5 && items.All(s => s == SlotWild) && payHu == 0)
                {
                    payHu = WinSlotPot(room, level);
                }
                else
                {
                    win += (long)oneLinePrice * SlotPays[symbol][count - 3];
                }
            }

            int scatters = results.Sum(column => column.Count(s => s == SlotScatter));
            int freeSymbols = results.Sum(column => column.Count(s => s == SlotFreeSpin));
            if (scatters >= 3)
            {
                string bonus = SlotScatterBonus != null ? SlotScatterBonus() : SlotScatterBonuses[SlotRandom.Next(SlotScatterBonuses.Length)];
                room.Bonus = NewBonus(bonus, stake);
            }

            if (freeSymbols >= 3)
            {
                int freeWon = SlotFreeSpinsPerSymbol * (freeSymbols - 2);
                room.FreeCount += freeWon;
                if (room.Bonus == null)
                {
                    room.Bonus = NewBonus("2", stake);
                    room.Bonus.FreeWon = freeWon;
                }
            }

            if (win > 0)
            {
                Accounts.ChangeMoney(user, win, room.MoneyType);
            }

            AddPaid(room.GameId, win + payHu);
            return new SLO1_Response
            {
                results = results, user = ResultOf(user), win = win + payHu, freeCount = room.FreeCount,
                resultType = payHu > 0 ? 2 : win > 0 ? 1 : 0, lineResults = lineResults,
                miniGameId = room.Bonus != null ? room.Bonus.Id : string.Empty, payHu = payHu,
                winUserMoney = PaidBy(room.GameId), moneyAfterBet = moneyAfterBet
            };
        }

        /// <summary>
        /// sl3 1: a spin of Slot 33's lines (1-8). Three alike on a line pay, three 0s pay the pot; the bonus row
        /// doubles the win for each 1 and gives a free spin for each 2.
        /// </summary>
        public Assets.Scripts.XocDia.Network.SL3_.SL3_1_Response Slot33Spin(User user, string roomId, List<int> lines, int oneLinePrice)
        {
            int id;
            int.TryParse(roomId, out id);
            SlotRoom room = SlotRoomOf(user, Slot33GameId, id);
            long moneyAfterBet;
            bool free;
            TakeStake(room, lines, Slot33Lines.Length, oneLinePrice, out moneyAfterBet, out free);
            int level = SlotLinePrices.IndexOf(oneLinePrice);

            List<List<int>> results = Slot33Reels != null ? Slot33Reels() : DrawReels(3, 3, Slot33Weights);
            List<int> bonusRow = Slot33BonusRow != null ? Slot33BonusRow() : Enumerable.Range(0, 3).Select(i => Draw(Slot33BonusWeights)).ToList();
            List<SL3LineResult> lineResults = new List<SL3LineResult>();
            long win = 0, payHu = 0;
            foreach (int lineId in lines.OrderBy(l => l))
            {
                int[] line = Slot33Lines[lineId - 1];
                List<int> items = Enumerable.Range(0, 3).Select(reel => results[reel][line[reel]]).ToList();
                if (items.Any(s => s != items[0]))
                {
                    continue;
                }

                lineResults.Add(new SL3LineResult { lineId = lineId, count = 3, items = items });
                if (items[0] == 0 && payHu == 0)
                {
                    payHu = WinSlotPot(room, level);
                }
                else
                {
                    win += (long)oneLinePrice * Slot33Pays[items[0]];
                }
            }

            for (int i = 0; i < bonusRow.Count(s => s == 1); i++)
            {
                win *= 2;
            }

            room.FreeCount += bonusRow.Count(s => s == 2);
            if (win > 0)
            {
                Accounts.ChangeMoney(user, win, room.MoneyType);
            }

            AddPaid(room.GameId, win + payHu);
            Slot33Round++;
            return new Assets.Scripts.XocDia.Network.SL3_.SL3_1_Response
            {
                extraResult = bonusRow, results = results, user = ResultOf(user), win = win + payHu, freeCount = room.FreeCount,
                resultType = payHu > 0 ? 2 : win > 0 ? 1 : 0, lineResults = lineResults, miniGameId = string.Empty, payHu = payHu,
                winUserMoney = PaidBy(room.GameId), moneyAfterBet = moneyAfterBet
            };
        }

        // ---------------------------------------------------------------- bonus games

        private SlotBonus NewBonus(string id, long stake)
        {
            SlotBonus bonus = new SlotBonus { Id = id, Stake = stake };
            switch (id)
            {
                case "0":
                    bonus.Left = TreasurePicks;
                    bonus.Prizes = TreasureMultipliers.OrderBy(m => SlotRandom.Next()).ToList();
                    break;
                case "1":
                    bonus.Left = MiniSlotSpins;
                    break;
                case "4":
                    bonus.Left = BonusWheelTurns;
                    break;
                default:
                    bonus.Left = 1;
                    break;
            }

            return bonus;
        }

        private static SLO2_Response BonusInfo(SlotBonus bonus)
        {
            return bonus == null ? null : new SLO2_Response { id = bonus.Id, time = 60, info = bonus.Left.ToString() };
        }

        /// <summary>
        /// slo 2: the bonus game the room owes, as the view opens it.
        /// </summary>
        public SLO2_Response SlotBonusEnter(User user, string miniGameId, int roomId)
        {
            SlotRoom room = SlotRoomOf(user, SlotMachineGameId, roomId);
            if (room.Bonus == null || room.Bonus.Id != miniGameId)
            {
                throw new GameError(5, "Lượt thưởng không tồn tại hoặc đã kết thúc.");
            }

            return BonusInfo(room.Bonus);
        }

        /// <summary>
        /// slo 3: one move of the bonus game; its own reply goes in content. Winnings are paid as the game ends.
        /// </summary>
        public SLO3_Response SlotBonusPlay(User user, string miniGameId, int roomId, string content)
        {
            SlotRoom room = SlotRoomOf(user, SlotMachineGameId, roomId);
            SlotBonus bonus = room.Bonus;
            if (bonus == null || bonus.Id != miniGameId)
            {
                throw new GameError(5, "Lượt thưởng không tồn tại hoặc đã kết thúc.");
            }

            object reply;
            int result;
            switch (miniGameId)
            {
                case "0":
                    result = OpenTreasure(room, content, out reply);
                    break;
                case "1":
                    result = MiniSlotSpin(room, out reply);
                    break;
                case "2":
                    result = DoubleFreeSpins(room, content, out reply);
                    break;
                default:
                    result = BonusWheelTurn(room, out reply);
                    break;
            }

            bool finish = bonus.Left == 0;
            if (finish)
            {
                room.Bonus = null;
                AddPaid(room.GameId, bonus.Win);
            }

            return new SLO3_Response
            {
                user = ResultOf(user), win = (int)bonus.Win, result = result, finish = finish,
                content = Newtonsoft.Json.JsonConvert.SerializeObject(reply), miniGameId = miniGameId
            };
        }

        /// <summary>
        /// Treasure: content is the chest (0-9); each holds a hidden multiple of the stake; three picks, paid at
        /// the end.
        /// </summary>
        private int OpenTreasure(SlotRoom room, string content, out object reply)
        {
            SlotBonus bonus = room.Bonus;
            int index;
            if (!int.TryParse(content, out index) || index < 0 || index >= TreasureChests)
            {
                throw new GameError(1, "Rương không hợp lệ.");
            }

            if (bonus.Opened.Contains(index))
            {
                throw new GameError(1, "Rương này đã được mở.");
            }

            bonus.Opened.Add(index);
            bonus.Left--;
            bonus.Win += bonus.Stake * bonus.Prizes[index];
            if (bonus.Left == 0 && bonus.Win > 0)
            {
                Accounts.ChangeMoney(room.User, bonus.Win, room.MoneyType);
            }

            reply = new SLOOpenTreasure_Response { user = ResultOf(room.User), win = bonus.Win, index = index, finish = bonus.Left == 0, miniGameId = "0" };
            return bonus.Prizes[index];
        }

        private int MiniSlotSpin(SlotRoom room, out object reply)
        {
            SlotBonus bonus = room.Bonus;
            List<List<int>> results = MiniSlotReels != null ? MiniSlotReels() : DrawReels(3, 3, Enumerable.Repeat(1, MiniSlotSymbols).ToArray());
            List<int> middle = results.Select(column => column[1]).ToList();
            List<LineResult> lineResults = new List<LineResult>();
            long win = 0;
            if (middle.All(s => s == middle[0]))
            {
                win = bonus.Stake * MiniSlotPays[middle[0]];
                lineResults.Add(new LineResult { lineId = 1, count = 3, items = middle });
            }
            else if (middle[0] == middle[1])
            {
                win = bonus.Stake / 2;
                lineResults.Add(new LineResult { lineId = 1, count = 2, items = middle.Take(2).ToList() });
            }

            bonus.Left--;
            bonus.Win += win;
            if (bonus.Left == 0 && bonus.Win > 0)
            {
                Accounts.ChangeMoney(room.User, bonus.Win, room.MoneyType);
            }

            reply = new SLOSlotSpin_Response
            {
                results = results, user = ResultOf(room.User), win = bonus.Win, freeCount = bonus.Left, resultType = win > 0 ? 1 : 0,
                lineResults = lineResults, miniGameId = "1", winUserMoney = PaidBy(room.GameId), finish = bonus.Left == 0
            };
            return (int)win;
        }

        /// <summary>
        /// Double: content 1 guesses big (5-9), 0 small (0-4); a right guess doubles the free spins the spin
        /// gave, a wrong one keeps them.
        /// </summary>
        private int DoubleFreeSpins(SlotRoom room, string content, out object reply)
        {
            SlotBonus bonus = room.Bonus;
            if (content != "0" && content != "1")
            {
                throw new GameError(1, "Lựa chọn không hợp lệ.");
            }

            int number = DoubleNumber != null ? DoubleNumber() : SlotRandom.Next(10);
            if ((number >= 5) == (content == "1"))
            {
                room.FreeCount += bonus.FreeWon;
            }

            bonus.Left = 0;
            reply = new SLODouble_Response { user = ResultOf(room.User), win = 0, result = number, finish = true, freeCount = room.FreeCount };
            return number;
        }

        /// <summary>
        /// The bonus wheel: each turn stops on a slice (BonusWheel) and pays it at once.
        /// </summary>
        private int BonusWheelTurn(SlotRoom room, out object reply)
        {
            SlotBonus bonus = room.Bonus;
            int index = WheelSlice != null ? WheelSlice(-1, BonusWheel.Length) : SlotRandom.Next(BonusWheel.Length);
            int slice = BonusWheel[index];
            SLOVQMMItem item;
            if (slice > 0)
            {
                long value = bonus.Stake * slice;
                Accounts.ChangeMoney(room.User, value, room.MoneyType);
                bonus.Win += value;
                item = new SLOVQMMItem { type = room.MoneyType, value = value, description = "Trúng " + Money(value) + (room.MoneyType == 0 ? " Ring" : " Xu") };
            }
            else
            {
                room.FreeCount += -slice;
                item = new SLOVQMMItem { type = 2, value = -slice, description = "Trúng " + (-slice) + " Lượt quay miễn phí" };
            }

            bonus.Left--;
            reply = new SLOVQMMSpin_Response { index = index, user = ResultOf(room.User), item = item, freeCount = bonus.Left, finish = bonus.Left == 0 };
            return index;
        }

        // ---------------------------------------------------------------- VQMM

        /// <summary>
        /// spn 0 / spn 99: the wheel's room; each day brings one free turn.
        /// </summary>
        public SPN0_Response VqmmEnter(User user, int sessionId)
        {
            VqmmPlayers.Add(sessionId);
            return new SPN0_Response { roomId = VqmmRoom, bet = VqmmBet, freeTurn = VqmmFreeTurnsOf(user) };
        }

        public int VqmmFreeTurnsOf(User user)
        {
            DateTime day;
            if (!vqmmFreeDays.TryGetValue(user.userId, out day) || day != Today())
            {
                vqmmFreeDays[user.userId] = Today();
                VqmmFreeTurns[user.userId] = 1;
            }

            return VqmmFreeTurns[user.userId];
        }

        /// <summary>
        /// spn 3: a free turn if there is one, else the bet in Ring; both wheels turn and pay their slices.
        /// </summary>
        public SPN3_Response VqmmSpin(User user, int roomId, long bet)
        {
            if (roomId != VqmmRoom)
            {
                throw new GameError(1, "Phòng chơi không tồn tại.");
            }

            if (bet != VqmmBet)
            {
                throw new GameError(1, "Mức cược không hợp lệ.");
            }

            int freeTurns = VqmmFreeTurnsOf(user);
            long moneyAfterBet;
            if (freeTurns > 0)
            {
                VqmmFreeTurns[user.userId] = freeTurns - 1;
                moneyAfterBet = user.money;
            }
            else
            {
                moneyAfterBet = Accounts.ChangeMoney(user, -bet, 0);
            }

            VQMMItem[] items = new VQMMItem[VqmmPrizes.Length];
            for (int wheel = 0; wheel < VqmmPrizes.Length; wheel++)
            {
                int index = WheelSlice != null ? WheelSlice(wheel, VqmmPrizes[wheel].Length) : SlotRandom.Next(VqmmPrizes[wheel].Length);
                int value = VqmmPrizes[wheel][index];
                if (value > 0)
                {
                    Accounts.ChangeMoney(user, value, wheel);
                }

                items[wheel] = new VQMMItem
                {
                    index = index, type = wheel,
                    gift = new Gift { type = wheel, value = value, description = value > 0 ? "+" + Money(value) + (wheel == 0 ? " Ring" : " Xu") : "Chúc may mắn lần sau" }
                };
            }

            VqmmPaid += items[0].gift.value;
            VqmmRound++;
            MissionPlayed(user);
            VqmmSpins.Add(new WheelSpin
            {
                UserId = user.userId,
                Row = new HIS6_Response
                {
                    created = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(), roundId = VqmmRound.ToString(),
                    bets = new List<object> { freeTurns > 0 ? 0 : bet },
                    results = items.Select(i => new HIS6Result { index = i.index, type = i.type, gift = new HIS6Gift { type = i.gift.type, value = i.gift.value, description = i.gift.description } }).ToList(),
                    money = items[0].gift.value, refunds = 0
                }
            });
            return new SPN3_Response
            {
                user = ResultOf(user), winMoney = items[0].gift.value, winMoneyK = items[1].gift.value, items = items,
                freeTurn = VqmmFreeTurnsOf(user), payHu = 0, moneyAfterBet = moneyAfterBet
            };
        }

        /// <summary>
        /// HIS 6: the user's wheel spins, newest first (at most 20).
        /// </summary>
        public List<HIS6_Response> VqmmHistory(User user)
        {
            return VqmmSpins.Where(s => s.UserId == user.userId).Select(s => s.Row).Reverse().Take(20).ToList();
        }
    }
}
