// Game server stand-in (the real game server is not available here): the two Mari fruit machines (xes, xhk), their rooms, credit prices, spins, doubles, the HK bonus game and their pots.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.HUX;
using Assets.Scripts.XocDia.Network.SLO;
using Assets.Scripts.XocDia.Network.XES;
using Assets.Scripts.XocDia.Network.XHK;
using Newtonsoft.Json;
using XesSlot = Assets.Scripts.XocDia.Network.XES.Slot;
using XhkSlot = Assets.Scripts.XocDia.Network.XHK.Slot;

namespace GameServer
{
    /// <summary>
    /// One of the two machines: its board of 24 lights and a room per currency.
    /// </summary>
    public class MariGame
    {
        public string GameId;

        /// <summary>
        /// The symbol (bet id 0..7) under each of the 24 lights, or one of the special lights.
        /// </summary>
        public int[] Board;

        /// <summary>
        /// Room id per money type (0 Ring, 1 Xu).
        /// </summary>
        public int[] Rooms;

        /// <summary>
        /// Weight of each special light's outcome, out of State.MariWeightTotal with the symbols.
        /// </summary>
        public Dictionary<int, int> SpecialWeights;

        /// <summary>
        /// Net money the players have taken from this machine (wins and pots less stakes).
        /// </summary>
        public long WinUserMoney;

        public long PotBase;

        public int MoneyTypeOf(int roomId)
        {
            return Array.IndexOf(Rooms, roomId);
        }
    }

    /// <summary>
    /// A player's place in one Mari room: the credit price bought, the win that may still be
    /// doubled, the last round (given back on reconnect) and the HK bonus game.
    /// </summary>
    public class MariSeat
    {
        public User User;
        public int RoomId;
        public int CreditPrice;

        /// <summary>
        /// Credits the player may stake on big or small (up to twice this); 0 when there is none.
        /// </summary>
        public long LastWin;
        public bool CanDouble;
        public object LastRound;
        public MariBonus Bonus;
    }

    /// <summary>
    /// The HK tapping game: waits for xhk 5, then every tap (xhk 6) wins credits until EndsAt.
    /// </summary>
    public class MariBonus
    {
        public string Id;
        public long Unit;
        public long TotalCredit;
        public int Taps;

        /// <summary>
        /// 0 until the player enters it.
        /// </summary>
        public long EndsAt;
    }

    public partial class State
    {
        public const string XesGameId = "xes";
        public const string XhkGameId = "xhk";

        // Bet ids, as the views lay them out (lstBetResult: 0 bar, 1..3 big multiples, 4..6 small
        // multiples, 7 apple).
        public const int MariBar = 0;
        public const int MariSeven = 1;
        public const int MariStar = 2;
        public const int MariWatermelon = 3;
        public const int MariBell = 4;
        public const int MariMango = 5;
        public const int MariOrange = 6;
        public const int MariApple = 7;

        // Special lights.
        public const int MariLucky = -1;
        public const int MariBonusLight = -2;
        public const int MariUnlucky = -3;

        public const int MariFixBar = 50;
        public const int MariFixApple = 3;
        public static readonly List<int> MariBigMultiple = new List<int> { 20, 15, 10 };
        public static readonly List<int> MariSmallMultiple = new List<int> { 10, 8, 5 };

        /// <summary>
        /// Out of MariWeightTotal: each symbol comes up about 0.9 / its multiplier of the time.
        /// </summary>
        public static readonly int[] MariSymbolWeights = { 180, 450, 600, 900, 900, 1125, 1800, 3000 };
        public const int MariWeightTotal = 10000;

        public static readonly List<int> MariCreditPrices = new List<int> { 100, 1000, 10000 };
        public const int MariMaxCredit = 99;

        /// <summary>
        /// HK colour bets: a colour opens at MariMainPrice credits and pays MariColorMultiple times.
        /// </summary>
        public const int MariMainPrice = 10;
        public const int MariVicePrice = 1;
        public const int MariColors = 3;
        public const int MariColorMultiple = 3;

        /// <summary>
        /// The HK lucky ring (lstSlotsLucky): what each of its 8 lights multiplies the symbol
        /// stake by.
        /// </summary>
        public static readonly int[] MariLuckyMultipliers = { 0, 1, 2, 0, 3, 1, 5, 2 };

        /// <summary>
        /// Both light rings of the xes machine have 12 lights; BAR with both rings on the same
        /// light and at least MariPotCredits on BAR wins the pot.
        /// </summary>
        public const int MariLights = 12;
        public const int MariPotCredits = 10;

        /// <summary>
        /// The HK tapping game lasts this long once entered (milliseconds).
        /// </summary>
        public long MariBonusTime = 10000;

        public Func<long> MariClock = () => Environment.TickCount64;

        /// <summary>
        /// Tests: the next lit lights (positions 0..23), HK colours (0..2) and big/small draws
        /// (1..12), taken before the Random.
        /// </summary>
        public readonly Queue<int> MariResults = new Queue<int>();
        public readonly Queue<int> MariColorResults = new Queue<int>();
        public readonly Queue<int> MariDoubleValues = new Queue<int>();

        private Dictionary<string, MariGame> mariGames;
        private readonly Dictionary<string, MariSeat> mariSeats = new Dictionary<string, MariSeat>();
        private int lastBonusId = 7000;

        public MariGame MariGameOf(string gameId)
        {
            if (mariGames == null)
            {
                mariGames = new Dictionary<string, MariGame>();
                // Lucky lights at 6 and 18.
                mariGames[XesGameId] = new MariGame
                {
                    GameId = XesGameId,
                    Rooms = new[] { 3101, 3102 },
                    PotBase = 100000,
                    Board = new[]
                    {
                        MariApple, MariOrange, MariMango, MariBell, MariWatermelon, MariApple, MariLucky, MariApple,
                        MariStar, MariOrange, MariBell, MariMango, MariBar, MariApple, MariSeven, MariOrange,
                        MariWatermelon, MariApple, MariLucky, MariMango, MariBell, MariStar, MariSeven, MariApple
                    },
                    SpecialWeights = new Dictionary<int, int> { { MariLucky, 1045 } }
                };
                // Lucky at 0, the tapping game at 12, the light that loses everything at 16.
                mariGames[XhkGameId] = new MariGame
                {
                    GameId = XhkGameId,
                    Rooms = new[] { 3201, 3202 },
                    PotBase = 150000,
                    Board = new[]
                    {
                        MariLucky, MariApple, MariOrange, MariBell, MariWatermelon, MariApple, MariMango, MariStar,
                        MariApple, MariOrange, MariSeven, MariBell, MariBonusLight, MariApple, MariMango, MariBar,
                        MariUnlucky, MariApple, MariWatermelon, MariOrange, MariStar, MariMango, MariSeven, MariBell
                    },
                    SpecialWeights = new Dictionary<int, int> { { MariLucky, 500 }, { MariBonusLight, 300 }, { MariUnlucky, 245 } }
                };
            }

            return mariGames[gameId];
        }

        public static int MariMultiple(int symbol)
        {
            switch (symbol)
            {
                case MariBar:
                    return MariFixBar;
                case MariApple:
                    return MariFixApple;
                case MariSeven:
                case MariStar:
                case MariWatermelon:
                    return MariBigMultiple[symbol - MariSeven];
                default:
                    return MariSmallMultiple[symbol - MariBell];
            }
        }

        /// <summary>
        /// The seat of this user in this game's room; GameError 4 for a room of another game.
        /// </summary>
        public MariSeat MariSeatOf(User user, string gameId, int roomId)
        {
            MariGame game = MariGameOf(gameId);
            if (game.MoneyTypeOf(roomId) < 0)
            {
                throw new GameError(4, "Phòng không tồn tại");
            }

            string key = user.userId + "/" + roomId;
            MariSeat seat;
            if (!mariSeats.TryGetValue(key, out seat))
            {
                seat = new MariSeat { User = user, RoomId = roomId, CreditPrice = MariCreditPrices[0] };
                mariSeats[key] = seat;
            }

            return seat;
        }

        public MariSeat MariSeatOf(User user, string gameId, string roomId)
        {
            int id;
            if (!int.TryParse(roomId, out id))
            {
                throw new GameError(4, "Phòng không tồn tại");
            }

            return MariSeatOf(user, gameId, id);
        }

        public bool IsMariRoom(int roomId)
        {
            return MariGameOf(XesGameId).MoneyTypeOf(roomId) >= 0 || MariGameOf(XhkGameId).MoneyTypeOf(roomId) >= 0;
        }

        private static string MariMoneyName(int moneyType)
        {
            return moneyType == 0 ? "Ring" : "Xu";
        }

        private static long MariBalance(User user, int moneyType)
        {
            return moneyType == 0 ? user.money : user.money_k;
        }

        private static UserResult MariResultOf(User user)
        {
            return new UserResult { userId = user.userId, money = user.money, money_k = user.money_k };
        }

        /// <summary>
        /// The room of that currency; the user is now in it (a reconnect brings them back).
        /// </summary>
        private MariSeat EnterMari(User user, string gameId, int moneyType)
        {
            MariGame game = MariGameOf(gameId);
            if (moneyType != 0 && moneyType != 1)
            {
                throw new GameError(4, "Loại tiền không hợp lệ");
            }

            return ReturnToMari(user, gameId, game.Rooms[moneyType]);
        }

        private MariSeat ReturnToMari(User user, string gameId, int roomId)
        {
            MariSeat seat = MariSeatOf(user, gameId, roomId);
            user.gameId = gameId.ToUpper();
            user.roomId = roomId;
            MariPot(gameId);
            return seat;
        }

        /// <summary>
        /// rom 8: the user leaves the room; the win already is in the balance, so it can no longer
        /// be doubled. A running bonus game still ends on its time.
        /// </summary>
        public User LeaveMari(User user, int roomId)
        {
            string gameId = MariGameOf(XesGameId).MoneyTypeOf(roomId) >= 0 ? XesGameId : XhkGameId;
            MariSeat seat = MariSeatOf(user, gameId, roomId);
            seat.CanDouble = false;
            seat.LastWin = 0;
            seat.LastRound = null;
            if (user.roomId == roomId)
            {
                user.roomId = 0;
                user.gameId = string.Empty;
            }

            return user;
        }

        /// <summary>
        /// xes 1 / xhk 1: the price of one credit in this room. Credits are the balance in that
        /// price, so nothing is taken here; at least one credit must be affordable.
        /// </summary>
        public MariSeat MariBuyIn(User user, string gameId, string roomId, long creditPrice)
        {
            MariSeat seat = MariSeatOf(user, gameId, roomId);
            int moneyType = MariGameOf(gameId).MoneyTypeOf(seat.RoomId);
            if (!MariCreditPrices.Contains((int)Math.Min(creditPrice, int.MaxValue)))
            {
                throw new GameError(4, "Mức credit không hợp lệ");
            }

            if (seat.Bonus != null)
            {
                throw new GameError(4, "Đại gia đang chơi mini game");
            }

            if (MariBalance(user, moneyType) < creditPrice)
            {
                throw new GameError(3, "Bạn không đủ " + MariMoneyName(moneyType) + " để mua credit");
            }

            seat.CreditPrice = (int)creditPrice;
            seat.CanDouble = false;
            seat.LastWin = 0;
            seat.LastRound = null;
            return seat;
        }

        /// <summary>
        /// Takes credits × price from the balance (GameError 3 when it is short) and returns the
        /// balance after the bet.
        /// </summary>
        private long TakeMariStake(MariSeat seat, int moneyType, long credits)
        {
            long stake = credits * seat.CreditPrice;
            if (MariBalance(seat.User, moneyType) < stake)
            {
                throw new GameError(3, "Bạn không đủ " + MariMoneyName(moneyType) + " để cược");
            }

            return Accounts.ChangeMoney(seat.User, -stake, moneyType);
        }

        /// <summary>
        /// Credits per bet id; GameError 4 for an unknown slot, a credit outside 1..99 or twice
        /// the same slot.
        /// </summary>
        private static long[] ReadMariBets(IEnumerable<KeyValuePair<int, long>> bets, int slots, int min)
        {
            long[] credits = new long[slots];
            foreach (KeyValuePair<int, long> bet in bets)
            {
                if (bet.Key < 0 || bet.Key >= slots || credits[bet.Key] != 0 || bet.Value < min || bet.Value > MariMaxCredit)
                {
                    throw new GameError(4, "Cược không hợp lệ");
                }

                credits[bet.Key] = bet.Value;
            }

            return credits;
        }

        /// <summary>
        /// A light: by weight, a symbol or one of the game's special outcomes, then one of the
        /// lights showing it. allowSpecial false draws among the symbols only.
        /// </summary>
        private int DrawMariLight(MariGame game, bool allowSpecial)
        {
            if (MariResults.Count > 0)
            {
                return MariResults.Dequeue() % game.Board.Length;
            }

            int total = MariSymbolWeights.Sum() + (allowSpecial ? game.SpecialWeights.Values.Sum() : 0);
            int roll = Random.Next(total);
            int outcome = -100;
            for (int symbol = 0; symbol < MariSymbolWeights.Length && outcome == -100; symbol++)
            {
                if (roll < MariSymbolWeights[symbol])
                {
                    outcome = symbol;
                }
                else
                {
                    roll -= MariSymbolWeights[symbol];
                }
            }

            if (outcome == -100)
            {
                foreach (KeyValuePair<int, int> special in game.SpecialWeights)
                {
                    if (roll < special.Value)
                    {
                        outcome = special.Key;
                        break;
                    }

                    roll -= special.Value;
                }
            }

            List<int> lights = Enumerable.Range(0, game.Board.Length).Where(i => game.Board[i] == outcome).ToList();
            return lights[Random.Next(lights.Count)];
        }

        /// <summary>
        /// A light showing a symbol (lucky extras, free turns).
        /// </summary>
        private int DrawMariSymbolLight(MariGame game)
        {
            int light;
            do
            {
                light = DrawMariLight(game, false);
            }
            while (game.Board[light] < 0);
            return light;
        }

        private int DrawMariBigSmall()
        {
            return MariDoubleValues.Count > 0 ? MariDoubleValues.Dequeue() : Random.Next(1, 13);
        }

        private static long MariSymbolWin(MariGame game, int light, long[] bets)
        {
            int symbol = game.Board[light];
            return symbol >= 0 ? bets[symbol] * MariMultiple(symbol) : 0;
        }

        /// <summary>
        /// Books a round's money: the pot of that price level grows by 1% of the stake and counts
        /// what the players lost and the spins since it was last won; the players' net result; the
        /// leaderboard of big wins.
        /// </summary>
        private void SettleMari(MariGame game, MariSeat seat, long stake, long won, long payHu)
        {
            int level = MariCreditPrices.IndexOf(seat.CreditPrice);
            SLOPot_Response pot = MariPot(game.GameId);
            pot.money[level] += stake / 100;
            pot.loseMoney[level] += Math.Max(0, stake - won - payHu);
            if (stake > 0)
            {
                pot.position[level]++;
            }

            game.WinUserMoney += won + payHu - stake;
            if (payHu > 0)
            {
                AddHonor(game.GameId, seat.User.displayName, payHu, "Nổ hũ");
            }
            else if (won >= 50L * seat.CreditPrice)
            {
                AddHonor(game.GameId, seat.User.displayName, won, "Thắng lớn");
            }
        }

        /// <summary>
        /// The pot of that level, paid in full and started again from its base.
        /// </summary>
        private long PayMariPot(MariGame game, MariSeat seat, int moneyType)
        {
            int level = MariCreditPrices.IndexOf(seat.CreditPrice);
            SLOPot_Response pot = MariPot(game.GameId);
            long value = pot.money[level];
            pot.money[level] = game.PotBase * MariCreditPrices[level] / MariCreditPrices[0];
            pot.position[level] = 0;
            Accounts.ChangeMoney(seat.User, value, moneyType);
            return value;
        }

        /// <summary>
        /// The machine's pot at each credit price (hux 11 entry with this game id), kept with the
        /// lobby's pots so their pushes carry it.
        /// </summary>
        public SLOPot_Response MariPot(string gameId)
        {
            Pots();
            SLOPot_Response pot;
            if (!pots.TryGetValue(gameId + "/", out pot))
            {
                MariGame game = MariGameOf(gameId);
                AddPot(gameId, null, 0, 97f);
                pot = pots[gameId + "/"];
                pot.money = MariCreditPrices.Select(price => game.PotBase * price / MariCreditPrices[0]).ToArray();
                pot.loseMoney = new long[MariCreditPrices.Count];
                pot.position = new int[MariCreditPrices.Count];
            }

            return pot;
        }

        // ---------------------------------------------------------------- xes

        private XES0_Response XesRoom(MariSeat seat)
        {
            MariGame game = MariGameOf(XesGameId);
            return new XES0_Response
            {
                roomId = seat.RoomId,
                moneyType = game.MoneyTypeOf(seat.RoomId),
                creditPrice = seat.CreditPrice,
                creditPrices = MariCreditPrices.ToList(),
                fixBar = MariFixBar,
                fixApple = MariFixApple,
                bigMultiple = MariBigMultiple.ToList(),
                smallMultiple = MariSmallMultiple.ToList(),
                winUserMoney = game.WinUserMoney,
                roundInfo = seat.CanDouble ? seat.LastRound as XES2_Response : null
            };
        }

        public XES0_Response XesEnter(User user, int moneyType)
        {
            return XesRoom(EnterMari(user, XesGameId, moneyType));
        }

        public XES0_Response XesReconnect(User user, int roomId)
        {
            return XesRoom(ReturnToMari(user, XesGameId, roomId));
        }

        /// <summary>
        /// xes 2: one light is lit; the credits on its symbol are paid by the symbol's multiplier.
        /// A lucky light pays nothing itself, but half the time it lights 1 to 4 more symbols
        /// (runType is how many), each paid the same way.
        /// </summary>
        public XES2_Response XesPlay(User user, string roomId, List<XesSlot> slotBets)
        {
            MariGame game = MariGameOf(XesGameId);
            MariSeat seat = MariSeatOf(user, XesGameId, roomId);
            int moneyType = game.MoneyTypeOf(seat.RoomId);
            long[] bets = ReadMariBets((slotBets ?? new List<XesSlot>()).Select(s => new KeyValuePair<int, long>(s.slotId, s.credit)), 8, 1);
            if (bets.Sum() == 0)
            {
                throw new GameError(4, "Đại gia chưa đặt cược");
            }

            long stakeCredits = bets.Sum();
            long afterBet = TakeMariStake(seat, moneyType, stakeCredits);

            XES2_Response response = new XES2_Response();
            response.result = DrawMariLight(game, true);
            response.bigMultip = Random.Next(MariLights);
            response.smallMultip = Random.Next(MariLights);
            response.luckys = new List<int>();
            long win = MariSymbolWin(game, response.result, bets);
            if (game.Board[response.result] == MariLucky && Random.Next(2) == 0)
            {
                response.runType = Random.Next(1, 5);
                while (response.luckys.Count < response.runType)
                {
                    int light = DrawMariSymbolLight(game);
                    if (!response.luckys.Contains(light))
                    {
                        response.luckys.Add(light);
                        win += MariSymbolWin(game, light, bets);
                    }
                }
            }

            long payHu = 0;
            if (game.Board[response.result] == MariBar && bets[MariBar] >= MariPotCredits && response.bigMultip == response.smallMultip)
            {
                payHu = PayMariPot(game, seat, moneyType);
            }

            Accounts.ChangeMoney(user, win * seat.CreditPrice, moneyType);
            SettleMari(game, seat, stakeCredits * seat.CreditPrice, win * seat.CreditPrice, payHu);
            MissionPlayed(user);

            response.win = (int)win;
            response.canDouble = win > 0;
            response.payHu = payHu;
            response.moneyAfterBet = afterBet;
            response.user = MariResultOf(user);
            response.winUserMoney = game.WinUserMoney;
            seat.LastWin = win;
            seat.CanDouble = win > 0;
            seat.LastRound = response;
            return response;
        }

        public XES3_Response XesDouble(User user, string roomId, int big, long credit)
        {
            MariSeat seat = MariSeatOf(user, XesGameId, roomId);
            long value;
            long win;
            long afterBet = MariDouble(seat, XesGameId, big, credit, out value, out win);
            XES2_Response round = seat.LastRound as XES2_Response;
            if (round != null)
            {
                round.win = (int)win;
                round.canDouble = seat.CanDouble;
            }

            return new XES3_Response { user = MariResultOf(user), value = value, win = win, moneyAfterBet = afterBet, winUserMoney = MariGameOf(XesGameId).WinUserMoney };
        }

        /// <summary>
        /// Big (1) wins on 7..12, small (0) on 1..6: the stake comes back doubled. The stake may be
        /// up to twice the win being doubled; the part above the win comes from the balance like
        /// the rest.
        /// </summary>
        private long MariDouble(MariSeat seat, string gameId, int big, long credit, out long value, out long win)
        {
            MariGame game = MariGameOf(gameId);
            int moneyType = game.MoneyTypeOf(seat.RoomId);
            if (!seat.CanDouble || seat.Bonus != null)
            {
                throw new GameError(4, "Không có tiền thắng để gấp đôi");
            }

            if (big != 0 && big != 1 || credit < 1 || credit > seat.LastWin * 2)
            {
                throw new GameError(4, "Cược không hợp lệ");
            }

            long afterBet = TakeMariStake(seat, moneyType, credit);
            value = DrawMariBigSmall();
            bool isBig = value >= 7;
            win = isBig == (big == 1) ? credit * 2 : 0;
            Accounts.ChangeMoney(seat.User, win * seat.CreditPrice, moneyType);
            SettleMari(game, seat, credit * seat.CreditPrice, win * seat.CreditPrice, 0);
            seat.LastWin = win;
            seat.CanDouble = win > 0;
            return afterBet;
        }

        // ---------------------------------------------------------------- xhk

        private XHK0_Response XhkRoom(MariSeat seat)
        {
            MariGame game = MariGameOf(XhkGameId);
            Assets.Scripts.XocDia.Network.XHK.MiniGameInfo info = null;
            if (seat.Bonus != null)
            {
                info = new Assets.Scripts.XocDia.Network.XHK.MiniGameInfo { id = seat.Bonus.Id, time = MariBonusTimeLeft(seat.Bonus) };
            }

            return new XHK0_Response
            {
                roomId = seat.RoomId,
                moneyType = game.MoneyTypeOf(seat.RoomId),
                creditPrice = seat.CreditPrice,
                creditPrices = MariCreditPrices.ToList(),
                winUserMoney = game.WinUserMoney,
                mainPrice = MariMainPrice,
                vicePrice = MariVicePrice,
                miniGameInfo = info,
                roundInfo = seat.CanDouble ? seat.LastRound as XHK2_Response : null
            };
        }

        public XHK0_Response XhkEnter(User user, int moneyType)
        {
            return XhkRoom(EnterMari(user, XhkGameId, moneyType));
        }

        public XHK0_Response XhkReconnect(User user, int roomId)
        {
            return XhkRoom(ReturnToMari(user, XhkGameId, roomId));
        }

        /// <summary>
        /// xhk 2: symbols are paid as on xes; the colour ring (3 lights) pays the credits on its
        /// colour 3 times. Lucky (light 0) gives 2 to 4 free turns or spins the lucky ring, which
        /// multiplies the symbol stake; light 12 opens the tapping game; light 16 loses everything.
        /// </summary>
        public XHK2_Response XhkPlay(User user, string roomId, List<XhkSlot> slotBets, List<XhkSlot> slotColorBets)
        {
            MariGame game = MariGameOf(XhkGameId);
            MariSeat seat = MariSeatOf(user, XhkGameId, roomId);
            int moneyType = game.MoneyTypeOf(seat.RoomId);
            if (seat.Bonus != null)
            {
                throw new GameError(4, "Đại gia đang chơi mini game");
            }

            long[] bets = ReadMariBets((slotBets ?? new List<XhkSlot>()).Select(s => new KeyValuePair<int, long>(s.slotId, s.credit)), 8, 1);
            long[] colors = ReadMariBets((slotColorBets ?? new List<XhkSlot>()).Select(s => new KeyValuePair<int, long>(s.slotId, s.credit)), MariColors, MariMainPrice);
            long stakeCredits = bets.Sum() + colors.Sum();
            if (stakeCredits == 0)
            {
                throw new GameError(4, "Đại gia chưa đặt cược");
            }

            long afterBet = TakeMariStake(seat, moneyType, stakeCredits);
            XHK2_Response response = XhkTurn(game, DrawMariLight(game, true), bets);
            response.colorResult = MariColorResults.Count > 0 ? MariColorResults.Dequeue() : Random.Next(MariColors);
            response.moneyAfterBet = afterBet;
            int outcome = game.Board[response.result];
            if (outcome != MariUnlucky)
            {
                response.win += colors[response.colorResult] * MariColorMultiple;
            }

            long payHu = 0;
            if (outcome == MariBar && bets[MariBar] >= MariPotCredits && response.colorResult == 0)
            {
                payHu = PayMariPot(game, seat, moneyType);
            }

            long won = response.win;
            Accounts.ChangeMoney(user, response.win * seat.CreditPrice, moneyType);
            response.user = MariResultOf(user);
            XHK2_Response last = response;
            if (outcome == MariLucky && Random.Next(2) == 0)
            {
                int turns = Random.Next(2, 5);
                for (int i = 0; i < turns; i++)
                {
                    XHK2_Response turn = XhkTurn(game, DrawMariSymbolLight(game), bets);
                    turn.colorResult = response.colorResult;
                    turn.moneyAfterBet = MariBalance(user, moneyType);
                    Accounts.ChangeMoney(user, turn.win * seat.CreditPrice, moneyType);
                    turn.user = MariResultOf(user);
                    turn.winUserMoney = game.WinUserMoney;
                    won += turn.win;
                    response.turns.Add(turn);
                    last = turn;
                }

                response.freeCount = turns;
            }
            else if (outcome == MariLucky)
            {
                response.dainhan = Random.Next(MariLuckyMultipliers.Length);
                long lucky = bets.Sum() * MariLuckyMultipliers[response.dainhan];
                Accounts.ChangeMoney(user, lucky * seat.CreditPrice, moneyType);
                response.win += lucky;
                won += lucky;
                response.user = MariResultOf(user);
            }
            else if (outcome == MariBonusLight)
            {
                lastBonusId++;
                seat.Bonus = new MariBonus { Id = XhkGameId + lastBonusId, Unit = Math.Max(1, bets.Sum() / 4) };
                response.miniGameId = seat.Bonus.Id;
            }

            SettleMari(game, seat, stakeCredits * seat.CreditPrice, won * seat.CreditPrice, payHu);
            MissionPlayed(user);
            response.payHu = payHu;
            response.winUserMoney = game.WinUserMoney;
            last.canDouble = last.win > 0 && seat.Bonus == null;
            seat.LastWin = last.canDouble ? last.win : 0;
            seat.CanDouble = last.canDouble;
            seat.LastRound = response;
            return response;
        }

        private static XHK2_Response XhkTurn(MariGame game, int light, long[] bets)
        {
            return new XHK2_Response { result = light, win = MariSymbolWin(game, light, bets), turns = new List<XHK2_Response>() };
        }

        public XHK3_Response XhkDouble(User user, string roomId, int big, long credit)
        {
            MariSeat seat = MariSeatOf(user, XhkGameId, roomId);
            long value;
            long win;
            long afterBet = MariDouble(seat, XhkGameId, big, credit, out value, out win);
            XHK2_Response round = seat.LastRound as XHK2_Response;
            if (round != null)
            {
                round.win = win;
                round.canDouble = seat.CanDouble;
                round.turns = new List<XHK2_Response>();
            }

            return new XHK3_Response { user = MariResultOf(user), value = value, win = win, moneyAfterBet = afterBet, winUserMoney = MariGameOf(XhkGameId).WinUserMoney };
        }

        private long MariBonusTimeLeft(MariBonus bonus)
        {
            return bonus.EndsAt == 0 ? MariBonusTime : Math.Max(0, bonus.EndsAt - MariClock());
        }

        private MariBonus FindMariBonus(MariSeat seat, string miniGameId)
        {
            // The tap sends the game's kind ("3"), not its id.
            if (seat.Bonus == null || miniGameId != seat.Bonus.Id && miniGameId != "3")
            {
                throw new GameError(4, "Mini game không tồn tại");
            }

            return seat.Bonus;
        }

        /// <summary>
        /// xhk 5: the tapping game's clock starts at the first entry; later entries give the time
        /// left.
        /// </summary>
        public SLO2_Response XhkBonusEnter(User user, string miniGameId, int roomId)
        {
            MariSeat seat = MariSeatOf(user, XhkGameId, roomId);
            MariBonus bonus = FindMariBonus(seat, miniGameId);
            if (bonus.EndsAt == 0)
            {
                bonus.EndsAt = MariClock() + MariBonusTime;
            }

            return new SLO2_Response { id = bonus.Id, time = (int)MariBonusTimeLeft(bonus), info = string.Empty };
        }

        /// <summary>
        /// xhk 6: one tap wins 1 to 5 units (a quarter of the symbol stake that opened the game);
        /// after the time GameError 1005.
        /// </summary>
        public XHK6_Response XhkBonusTap(User user, string miniGameId, int roomId)
        {
            MariSeat seat = MariSeatOf(user, XhkGameId, roomId);
            MariBonus bonus = FindMariBonus(seat, miniGameId);
            if (bonus.EndsAt == 0)
            {
                throw new GameError(4, "Mini game chưa bắt đầu");
            }

            if (MariClock() >= bonus.EndsAt)
            {
                throw new GameError(1005, "Hết thời gian chơi mini game");
            }

            int moneyType = MariGameOf(XhkGameId).MoneyTypeOf(seat.RoomId);
            long win = bonus.Unit * Random.Next(1, 6);
            bonus.TotalCredit += win;
            bonus.Taps++;
            Accounts.ChangeMoney(user, win * seat.CreditPrice, moneyType);
            XHKMiniGamePlayResponse play = new XHKMiniGamePlayResponse
            {
                user = MariResultOf(user),
                win = (int)win,
                totalCredit = bonus.TotalCredit,
                index = bonus.Taps,
                finish = false,
                miniGameId = bonus.Id
            };
            return new XHK6_Response { user = play.user, win = play.win, result = play.index, finish = false, content = JsonConvert.SerializeObject(play), miniGameId = bonus.Id };
        }

        /// <summary>
        /// Tapping games whose time is over: each ends, its total may be doubled, and its seat is
        /// returned so the player is told (mni 0).
        /// </summary>
        public List<MariSeat> EndMariBonuses()
        {
            List<MariSeat> ended = new List<MariSeat>();
            foreach (MariSeat seat in mariSeats.Values)
            {
                MariBonus bonus = seat.Bonus;
                if (bonus == null || bonus.EndsAt == 0 || MariClock() < bonus.EndsAt)
                {
                    continue;
                }

                seat.Bonus = null;
                MariGame game = MariGameOf(XhkGameId);
                SettleMari(game, seat, 0, bonus.TotalCredit * seat.CreditPrice, 0);
                seat.LastWin = bonus.TotalCredit;
                seat.CanDouble = bonus.TotalCredit > 0;
                seat.LastRound = new XHK2_Response { result = 12, win = bonus.TotalCredit, canDouble = seat.CanDouble, turns = new List<XHK2_Response>(), user = MariResultOf(seat.User) };
                ended.Add(seat);
            }

            return ended;
        }
    }
}
