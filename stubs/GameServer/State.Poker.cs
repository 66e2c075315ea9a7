// Game server stand-in (the real game server is not available here): Mini Poker (pkm) and Super Poker (pkj):
// the shuffled deck, hand ranking, pay tables, jackpots, Super Poker rounds and the Mini Poker history.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.HIS;
using Assets.Scripts.XocDia.Network.HUX;
using Assets.Scripts.XocDia.Network.PKJ;
using Assets.Scripts.XocDia.Network.PKM;

namespace GameServer
{
    /// <summary>
    /// Poker hands, lowest first. A Super Poker resultType is the hand; a Mini Poker result is the hand
    /// less one (-1 for nothing), as the client shows result + 1.
    /// </summary>
    public enum PokerHand
    {
        Nothing,
        JacksOrBetter,
        TwoPair,
        ThreeOfAKind,
        Straight,
        Flush,
        FullHouse,
        FourOfAKind,
        StraightFlush,
        RoyalFlush
    }

    /// <summary>
    /// A ranked hand: the hand and the indices of the cards that make it.
    /// </summary>
    public class PokerRank
    {
        public PokerHand Hand;
        public List<int> Winning = new List<int>();
    }

    /// <summary>
    /// One Super Poker round of a user: the deal, the hold, then the double-up on a second deck.
    /// </summary>
    public class SuperPokerRound
    {
        public int RoomId;
        public int MoneyType;
        public long Bet;
        public List<string> Deck;
        public int Next;
        public List<string> Cards;
        public PKJGameState Step = PKJGameState.DEAL;

        /// <summary>
        /// The win not yet paid, while the round waits for collect or a double.
        /// </summary>
        public long Win;
        public List<string> DoubleCards;
        public int Guesses;
    }

    /// <summary>
    /// One Mini Poker spin as the history (HIS 3) lists it.
    /// </summary>
    public class MiniPokerSpin
    {
        public string UserId;
        public int MoneyType;
        public HIS3_Response Row;
    }

    public partial class State
    {
        public const int MiniPokerRingRoom = 701, MiniPokerXuRoom = 702;
        public const int SuperPokerRingRoom = 801, SuperPokerXuRoom = 802;

        public static readonly string[] PokerHandNames =
        {
            "Trượt", "Đôi J trở lên", "Hai đôi", "Sám cô", "Sảnh", "Thùng", "Cù lũ", "Tứ quý", "Thùng phá sảnh", "Thùng phá sảnh lớn"
        };

        /// <summary>
        /// The three stakes; the client ties them to the pot levels 0, 1, 2.
        /// </summary>
        public static readonly long[] MiniPokerBets = { 100, 1000, 10000 };

        /// <summary>
        /// Mini Poker pays these tenths of the stake per hand; a royal flush pays the pot in Ring and
        /// MiniPokerXuRoyal times the stake in Xu.
        /// </summary>
        public static readonly int[] MiniPokerPayTenths = { 0, 25, 50, 80, 130, 200, 500, 1500, 10000, 0 };
        public const int MiniPokerXuRoyal = 2000;

        public static readonly long[] SuperPokerBets = { 100, 1000, 5000, 10000, 50000 };

        /// <summary>
        /// Super Poker pay table: the stake times winRates[hand - 1]. A royal flush in Ring adds the pot.
        /// </summary>
        public static readonly float[] SuperPokerWinRates = { 1, 2, 3, 4, 6, 9, 25, 50, 250 };

        /// <summary>
        /// Every deck comes from here; tests may set a fixed order (52 card codes, top first).
        /// </summary>
        public Func<List<string>> PokerDeck;

        public Dictionary<string, SuperPokerRound> SuperPokerRounds = new Dictionary<string, SuperPokerRound>();
        public List<MiniPokerSpin> MiniPokerSpins = new List<MiniPokerSpin>();

        /// <summary>
        /// Connections (ClientSession.Id) in each game, for its pushes.
        /// </summary>
        public HashSet<int> MiniPokerPlayers = new HashSet<int>();
        public HashSet<int> SuperPokerPlayers = new HashSet<int>();

        /// <summary>
        /// What each game has paid its players (the step pushes' winUserMoney).
        /// </summary>
        public long MiniPokerPaid;
        public long SuperPokerPaid;

        private readonly Dictionary<string, long[]> potSeeds = new Dictionary<string, long[]>();

        // ---------------------------------------------------------------- cards

        /// <summary>
        /// A card code as the client reads it: the number as a hex digit (1 ace .. d king), then the suit 0-3.
        /// </summary>
        public static string CardCode(int number, int suit)
        {
            return number.ToString("x") + suit;
        }

        public static int CardNumber(string card)
        {
            return Convert.ToInt32(card.Substring(0, 1), 16);
        }

        /// <summary>
        /// The 52 cards shuffled (Fisher-Yates on State.Random), or the test's deck.
        /// </summary>
        public List<string> NewDeck()
        {
            if (PokerDeck != null)
            {
                return PokerDeck();
            }

            List<string> deck = new List<string>();
            for (int suit = 0; suit < 4; suit++)
            {
                for (int number = 1; number <= 13; number++)
                {
                    deck.Add(CardCode(number, suit));
                }
            }

            for (int i = deck.Count - 1; i > 0; i--)
            {
                int j = Random.Next(i + 1);
                string card = deck[i];
                deck[i] = deck[j];
                deck[j] = card;
            }

            return deck;
        }

        /// <summary>
        /// Ranks five cards. Aces count high, and low in A-2-3-4-5; a pair wins only from jacks up.
        /// </summary>
        public static PokerRank RankHand(IList<string> cards)
        {
            int[] values = cards.Select(c => CardNumber(c) == 1 ? 14 : CardNumber(c)).ToArray();
            char[] suits = cards.Select(c => c[1]).ToArray();
            List<int> all = Enumerable.Range(0, cards.Count).ToList();
            List<IGrouping<int, int>> groups = all.GroupBy(i => values[i]).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).ToList();
            bool flush = suits.All(s => s == suits[0]);
            List<int> distinct = values.Distinct().OrderBy(v => v).ToList();
            bool straight = distinct.Count == 5 && (distinct[4] - distinct[0] == 4 || distinct.SequenceEqual(new[] { 2, 3, 4, 5, 14 }));

            PokerRank rank = new PokerRank();
            if (straight && flush)
            {
                rank.Hand = distinct[0] == 10 ? PokerHand.RoyalFlush : PokerHand.StraightFlush;
                rank.Winning = all;
            }
            else if (groups[0].Count() == 4)
            {
                rank.Hand = PokerHand.FourOfAKind;
                rank.Winning = groups[0].ToList();
            }
            else if (groups[0].Count() == 3 && groups[1].Count() == 2)
            {
                rank.Hand = PokerHand.FullHouse;
                rank.Winning = all;
            }
            else if (flush || straight)
            {
                rank.Hand = flush ? PokerHand.Flush : PokerHand.Straight;
                rank.Winning = all;
            }
            else if (groups[0].Count() == 3)
            {
                rank.Hand = PokerHand.ThreeOfAKind;
                rank.Winning = groups[0].ToList();
            }
            else if (groups[0].Count() == 2 && groups[1].Count() == 2)
            {
                rank.Hand = PokerHand.TwoPair;
                rank.Winning = groups[0].Concat(groups[1]).ToList();
            }
            else if (groups[0].Count() == 2 && groups[0].Key >= 11)
            {
                rank.Hand = PokerHand.JacksOrBetter;
                rank.Winning = groups[0].ToList();
            }

            rank.Winning.Sort();
            return rank;
        }

        // ---------------------------------------------------------------- jackpots

        /// <summary>
        /// A pot of the lobby's list (hux 11): "pkm" for Mini Poker, "spn" for Super Poker (the id its view shows).
        /// </summary>
        public SLOPot_Response PokerPot(string gameId)
        {
            SLOPot_Response pot = Pots().First(p => p.gameId == gameId && p.subGameId == null);
            if (!potSeeds.ContainsKey(gameId))
            {
                potSeeds[gameId] = (long[])pot.money.Clone();
            }

            return pot;
        }

        /// <summary>
        /// Pays out the pot at a level and starts it again from its first value.
        /// </summary>
        private long WinPot(string gameId, int level)
        {
            SLOPot_Response pot = PokerPot(gameId);
            long value = pot.money[level];
            pot.money[level] = potSeeds[gameId][level];
            return value;
        }

        // ---------------------------------------------------------------- Mini Poker

        public PKM0_Response MiniPokerEnter(int sessionId)
        {
            MiniPokerPlayers.Add(sessionId);
            return new PKM0_Response { info = MiniPokerInfo(MiniPokerRingRoom, 0), infoK = MiniPokerInfo(MiniPokerXuRoom, 1) };
        }

        private static PKMInfo MiniPokerInfo(int roomId, int moneyType)
        {
            return new PKMInfo
            {
                roomId = roomId, moneyType = moneyType, betValues = MiniPokerBets.ToList(), currentStep = 0,
                steps = new List<Step> { new Step { index = 0, time = 0 } }
            };
        }

        /// <summary>
        /// One spin: the stake is taken, five cards are dealt and the hand is paid. Either room id is
        /// taken; moneyType picks the currency.
        /// </summary>
        public PKM3_Response MiniPokerBet(User user, int roomId, long bet, int moneyType)
        {
            if (roomId != MiniPokerRingRoom && roomId != MiniPokerXuRoom)
            {
                throw new GameError(1, "Phòng chơi không tồn tại");
            }

            int level = Array.IndexOf(MiniPokerBets, bet);
            if (level < 0 || (moneyType != 0 && moneyType != 1))
            {
                throw new GameError(4, "Mức cược không hợp lệ");
            }

            long afterBet = Accounts.ChangeMoney(user, -bet, moneyType);
            List<string> cards = NewDeck().Take(5).ToList();
            PokerRank rank = RankHand(cards);
            long payHu = 0;
            long received = bet * MiniPokerPayTenths[(int)rank.Hand] / 10;
            if (moneyType == 0)
            {
                PokerPot("pkm").money[level] += bet / 100;
            }

            if (rank.Hand == PokerHand.RoyalFlush)
            {
                payHu = moneyType == 0 ? WinPot("pkm", level) : 0;
                received = moneyType == 0 ? payHu : bet * MiniPokerXuRoyal;
            }

            if (received > 0)
            {
                Accounts.ChangeMoney(user, received, moneyType);
                MiniPokerPaid += received;
            }

            if (rank.Hand >= PokerHand.FourOfAKind)
            {
                AddHonor("pkm", user.displayName, received, payHu > 0 ? "Nổ hũ" : PokerHandNames[(int)rank.Hand]);
            }

            HIS3_Response row = new HIS3_Response
            {
                created = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(), results = cards, bet = bet, winMoney = received, payHu = payHu
            };
            MiniPokerSpins.Add(new MiniPokerSpin { UserId = user.userId, MoneyType = moneyType, Row = row });
            MissionPlayed(user);

            return new PKM3_Response
            {
                user = new UserResult { userId = user.userId, money = user.money, money_k = user.money_k },
                userReceived = (int)received, cards = cards, moneyType = moneyType, result = (int)rank.Hand - 1,
                moneyAfterBet = afterBet, payHu = payHu
            };
        }

        /// <summary>
        /// The user's last spins in one currency, newest first (HIS 3 for game id PKM).
        /// </summary>
        public List<HIS3_Response> MiniPokerHistory(User user, string gameId, int moneyType)
        {
            if (!string.Equals(gameId, "pkm", StringComparison.OrdinalIgnoreCase))
            {
                return new List<HIS3_Response>();
            }

            return MiniPokerSpins.Where(s => s.UserId == user.userId && s.MoneyType == moneyType)
                .Select(s => s.Row).Reverse().Take(30).ToList();
        }

        // ---------------------------------------------------------------- Super Poker

        public PKJ0_Response SuperPokerEnter(User user, int moneyType, int sessionId)
        {
            if (moneyType != 0 && moneyType != 1)
            {
                throw new GameError(1, "Phòng chơi không tồn tại");
            }

            SuperPokerSettle(user);
            SuperPokerPlayers.Add(sessionId);
            return new PKJ0_Response
            {
                roomId = moneyType == 0 ? SuperPokerRingRoom : SuperPokerXuRoom,
                betValues = SuperPokerBets.ToArray(), winRates = SuperPokerWinRates.ToArray()
            };
        }

        /// <summary>
        /// Ends a round the user left unfinished: a held hand is paid as dealt, a win waiting for
        /// collect is paid. Returns what was paid.
        /// </summary>
        public long SuperPokerSettle(User user)
        {
            SuperPokerRound round;
            if (!SuperPokerRounds.TryGetValue(user.userId, out round) || round.Step == PKJGameState.DEAL)
            {
                return 0;
            }

            long win = round.Step == PKJGameState.HOLD ? SuperPokerWin(round, RankHand(round.Cards).Hand) : round.Win;
            SuperPokerPay(user, round, win);
            return win;
        }

        public PKJ1_Response SuperPokerDeal(User user, int roomId, long bet)
        {
            int moneyType = SuperPokerMoneyType(roomId);
            if (Array.IndexOf(SuperPokerBets, bet) < 0)
            {
                throw new GameError(4, "Mức cược không hợp lệ");
            }

            SuperPokerSettle(user);
            Accounts.ChangeMoney(user, -bet, moneyType);
            MissionPlayed(user);
            if (moneyType == 0)
            {
                PokerPot("spn").money[0] += bet / 100;
            }

            SuperPokerRound round = new SuperPokerRound { RoomId = roomId, MoneyType = moneyType, Bet = bet, Deck = NewDeck(), Next = 5, Step = PKJGameState.HOLD };
            round.Cards = round.Deck.Take(5).ToList();
            SuperPokerRounds[user.userId] = round;
            PokerRank rank = RankHand(round.Cards);
            return new PKJ1_Response
            {
                cards = round.Cards.ToList(), cardsWin = rank.Winning, resultType = (int)rank.Hand, state = new PKJState { index = (int)round.Step },
                totalUserWin = SuperPokerTable(bet, rank.Hand),
                userId = user.userId, money = user.money, moneyK = user.money_k, canDouble = false
            };
        }

        /// <summary>
        /// The held cards (indices 0-4, each once) stay; the others are drawn from the round's deck.
        /// A win waits for collect or a double.
        /// </summary>
        public PKJ8_Response SuperPokerHold(User user, int roomId, int[] selection)
        {
            SuperPokerRound round = SuperPokerRoundIn(user, roomId, PKJGameState.HOLD);
            int[] held = selection ?? new int[0];
            if (held.Any(i => i < 0 || i >= round.Cards.Count) || held.Distinct().Count() != held.Length)
            {
                throw new GameError(6, "Lựa chọn bài giữ không hợp lệ");
            }

            for (int i = 0; i < round.Cards.Count; i++)
            {
                if (!held.Contains(i))
                {
                    round.Cards[i] = round.Deck[round.Next++];
                }
            }

            PokerRank rank = RankHand(round.Cards);
            long win = SuperPokerWin(round, rank.Hand);
            if (rank.Hand >= PokerHand.FourOfAKind)
            {
                AddHonor("pkj", user.displayName, win, PokerHandNames[(int)rank.Hand]);
            }

            round.Win = win;
            round.Step = win > 0 ? PKJGameState.DOUBLE : PKJGameState.DEAL;
            return new PKJ8_Response
            {
                cards = round.Cards.ToList(), cardsWin = rank.Winning, resultType = (int)rank.Hand, state = new PKJState { index = (int)round.Step },
                totalUserWin = win, userId = user.userId, money = user.money, moneyK = user.money_k, canDouble = win > 0
            };
        }

        /// <summary>
        /// Double-up: five cards face down from a new deck, to be guessed big (8 to K) or small (A to 6)
        /// one by one; a 7 is neither.
        /// </summary>
        public PKJ6_Response SuperPokerDouble(User user, int roomId)
        {
            SuperPokerRound round = SuperPokerRoundIn(user, roomId, PKJGameState.DOUBLE);
            round.DoubleCards = NewDeck().Take(5).ToList();
            round.Guesses = 0;
            round.Step = PKJGameState.BIG_OR_SMALL;
            return new PKJ6_Response
            {
                cards = DoubleCardsShown(round), userId = user.userId, money = user.money, moneyK = user.money_k,
                totalUserWin = round.Win, canSelect = true, win = false
            };
        }

        /// <summary>
        /// A right guess doubles the win (paid at once after the fifth card); a wrong one loses it.
        /// </summary>
        public PKJ7_Response SuperPokerBigOrSmall(User user, int roomId, bool big)
        {
            SuperPokerRound round = SuperPokerRoundIn(user, roomId, PKJGameState.BIG_OR_SMALL);
            int number = CardNumber(round.DoubleCards[round.Guesses++]);
            bool right = big ? number >= 8 : number <= 6;
            bool more = right && round.Guesses < round.DoubleCards.Count;
            if (right)
            {
                round.Win *= 2;
            }
            else
            {
                round.Win = 0;
                round.Step = PKJGameState.DEAL;
            }

            long win = round.Win;
            if (right && !more)
            {
                SuperPokerPay(user, round, win);
            }

            return new PKJ7_Response
            {
                cards = DoubleCardsShown(round), userId = user.userId, money = user.money, moneyK = user.money_k,
                totalUserWin = win, canSelect = more, win = right
            };
        }

        public PKJ9_Response SuperPokerCollect(User user, int roomId)
        {
            SuperPokerRound round;
            if (!SuperPokerRounds.TryGetValue(user.userId, out round) || round.RoomId != roomId
                || (round.Step != PKJGameState.DOUBLE && round.Step != PKJGameState.BIG_OR_SMALL) || round.Win <= 0)
            {
                throw new GameError(7, "Đại gia không có tiền thắng để nhận");
            }

            long win = round.Win;
            SuperPokerPay(user, round, win);
            return new PKJ9_Response { winMoney = win, userId = user.userId, money = user.money, moneyK = user.money_k, userBet = round.Bet };
        }

        /// <summary>
        /// pkj 99: the room again (an unfinished round is settled), or nothing for a view not in a room.
        /// </summary>
        public PKJ0_Response SuperPokerReconnect(User user, int roomId, int sessionId)
        {
            if (roomId != SuperPokerRingRoom && roomId != SuperPokerXuRoom)
            {
                return null;
            }

            return SuperPokerEnter(user, SuperPokerMoneyType(roomId), sessionId);
        }

        public HuInfo SuperPokerPot()
        {
            return new HuInfo(PokerPot("spn"));
        }

        private static int SuperPokerMoneyType(int roomId)
        {
            if (roomId != SuperPokerRingRoom && roomId != SuperPokerXuRoom)
            {
                throw new GameError(1, "Phòng chơi không tồn tại");
            }

            return roomId == SuperPokerRingRoom ? 0 : 1;
        }

        private SuperPokerRound SuperPokerRoundIn(User user, int roomId, PKJGameState step)
        {
            SuperPokerRound round;
            if (!SuperPokerRounds.TryGetValue(user.userId, out round) || round.RoomId != roomId || round.Step != step)
            {
                throw new GameError(5, "Thao tác không hợp lệ ở bước này của ván chơi");
            }

            return round;
        }

        private static long SuperPokerTable(long bet, PokerHand hand)
        {
            return hand == PokerHand.Nothing ? 0 : (long)Math.Round(bet * (double)SuperPokerWinRates[(int)hand - 1]);
        }

        private long SuperPokerWin(SuperPokerRound round, PokerHand hand)
        {
            long win = SuperPokerTable(round.Bet, hand);
            if (hand == PokerHand.RoyalFlush && round.MoneyType == 0)
            {
                win += WinPot("spn", 0);
            }

            return win;
        }

        private void SuperPokerPay(User user, SuperPokerRound round, long win)
        {
            if (win > 0)
            {
                Accounts.ChangeMoney(user, win, round.MoneyType);
                SuperPokerPaid += win;
            }

            round.Win = 0;
            round.Step = PKJGameState.DEAL;
        }

        private static List<string> DoubleCardsShown(SuperPokerRound round)
        {
            return round.DoubleCards.Select((card, i) => i < round.Guesses ? card : null).ToList();
        }
    }
}
