/*
 * Plays Mini Poker and Super Poker through the views' handlers against the in-process server, with
 * decks laid out by the tests so every deal is known in advance. LoggedIn installs a deck supplier
 * on the server that hands out the given decks in turn, and OpenMiniPoker and OpenSuperPoker bring
 * each game to a playable state. The UI tests check cards, hand results, payouts and balances on
 * both client and server, including across a reconnect. The last two tests call State directly to
 * check the hold rules' error codes and the hand ranking with the jackpot payout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Entity;
using GameServer;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Mini Poker and Super Poker: open, play, pay, history and reconnect through the views' own
    /// handlers against the server stand-in, with the decks the tests lay out; the server's hand ranking and
    /// the hold selection rules.
    /// </summary>
    public class PokerTests
    {
        // ---- helpers ----

        /// <summary>The 52 card codes with these on top, the rest in order.</summary>
        static List<string> Deck(params string[] top)
        {
            var all = new List<string>();
            // Builds all 52 codes suit by suit with ranks 1 to 13.
            for (int suit = 0; suit < 4; suit++) for (int n = 1; n <= 13; n++) all.Add(State.CardCode(n, suit));
            // Puts the requested codes first and the rest after them in build order; Except drops
            // the top codes from the rest so each card appears once, so Deck("d0") starts with
            // that code followed by the other 51.
            return top.Concat(all.Except(top)).ToList();
        }

        /// <summary>A logged-in user in the lobby; the server deals these decks in turn (the last one again).</summary>
        static World LoggedIn(string name, out User user, params List<string>[] decks)
        {
            // The queue is captured by the supplier closure: each deal takes the next deck until
            // one remains, then Peek keeps returning that last deck.
            var queue = new Queue<List<string>>(decks);
            var world = new World(World.StartServer(s =>
            {
                // ToList hands the server a new list on each deal, so changes to a dealt deck
                // leave the queued one intact; with no decks given, the server's own supplier
                // stays in place.
                if (decks.Length > 0) s.PokerDeck = () => (queue.Count > 1 ? queue.Dequeue() : queue.Peek()).ToList();
            })).InLobby();
            user = world.LogInAsNew(name);
            return world;
        }

        /// <summary>Opens Mini Poker from the lobby tile (the first click downloads its bundle).</summary>
        static MiniPokerMainView OpenMiniPoker(World world)
        {
            // The first click only downloads the bundle, so it is made just while the game is not
            // yet available.
            if (!LobbyMainView.Instance.GamePKM.IsAvailable)
            {
                world.Click("LobbyMainView.OnBtnMiniPokerClicked");
                world.Until(() => LobbyMainView.Instance.GamePKM.IsAvailable, "the Mini Poker bundle");
            }
            world.Click("LobbyMainView.OnBtnMiniPokerClicked");
            // activeInHierarchy waits for the view to be shown, not merely created.
            world.Until(() => MiniPokerMainView.Instance != null && MiniPokerMainView.Instance.gameObject.activeInHierarchy, "the Mini Poker view");
            return MiniPokerMainView.Instance;
        }

        static SuperPokerMainView OpenSuperPoker(World world)
        {
            world.Click("TopManager.ShowGameByGameId SuperPoker 0");
            world.Until(() => SuperPokerMainView.Instance != null && SuperPokerMainView.Instance.panelSelectRoom.gameObject.activeInHierarchy, "the room picker");
            // The half second lets the room picker finish appearing before room 0, the Ring room,
            // is chosen.
            world.Run(0.5);
            world.Click("SuperPokerMainView.OnBtnRoomSelect 0");
            world.Click("SuperPokerMainView.OnBtnAcceptRoomSelect");
            var view = SuperPokerMainView.Instance;
            // Ready once the deal button is enabled and the picker is hidden.
            world.Until(() => view.btnDeal.interactable && !view.panelSelectRoom.gameObject.activeSelf, "the Ring room");
            return view;
        }

        /// <summary>
        /// Returns the sprite's name, or null when none is set, so card and result assertions can
        /// compare names.
        /// </summary>
        static string Sprite(Image image) { return image.sprite == null ? null : image.sprite.name; }

        // ---- Mini Poker: enter, step push, spin, cards, hand, pay, history, not enough money ----

        [Fact]
        public void MiniPokerSpinShowsTheCardsAndTheHandPaysItAndListsItInTheHistory()
        {
            // The first five codes are the dealt hand; the sprite and history assertions below
            // show them as J, J, 2, 4 and 9, a pair of jacks.
            using (var world = LoggedIn("minipoker01", out User user, Deck("b0", "b2", "23", "41", "93")))
            {
                var view = OpenMiniPoker(world);
                world.Until(() => view.isCanPlayPush, "the step push (pkm 2)");
                world.Click("MiniPokerMainView.OnBtnSelectBetClicked 1000");
                world.Click("MiniPokerMainView.OnBtnPlayClicked");
                // A 1000 stake from the starting 100000 leaves 99000 before the result arrives.
                world.Until(() => ClientConfigs.User.money == 99000, "the stake taken (pkm 3)");
                world.Until(() => view.PopUpReceiveMoney.gameObject.activeSelf, "the win pop-up");

                Assert.Equal(new[] { "card_11_0", "card_11_2", "card_2_3", "card_4_1", "card_9_3" }, view.lstCardView.Select(c => Sprite(c.cardSprite)));
                Assert.Equal(new[] { "Đôi J trở lên" }, view.lstResult.Where(r => r.activeSelf).Select(r => r.name));
                // A pair of jacks or better pays 2500 on a 1000 stake: 99000 + 2500 = 101500, on
                // both client and server.
                Assert.Equal("+2.500", view.PopUpReceiveMoney.txtMoney.text);
                Assert.Equal(101500, ClientConfigs.User.money);
                Assert.Equal(101500, world.Money(user));
                world.Until(() => view.canPlay, "the end of the spin");

                // Dropping the server balance below the stake makes the next spin refused, and
                // canPlay stays true so the player can try again.
                lock (world.Server.Sync) user.money = 500;
                world.Click("MiniPokerMainView.OnBtnPlayClicked");
                world.Until(() => world.Screen("DialogManager").Contains("Đại gia không đủ tiền, vui lòng nạp thêm"), "the refusal");
                Assert.True(view.canPlay);

                world.Click("MiniPokerHistoryView.Show");
                // The history row lists the five cards, the stake 1000 and the win 2500.
                world.Until(() => world.Screen("MiniPokerHistoryView").Contains("J♠ J♦ 2♥ 4♣ 9♥"), "the history row (HIS 3)");
                string row = world.Screen("MiniPokerHistoryView");
                Assert.Contains("1.000", row);
                Assert.Contains("2.500", row);
            }
        }

        [Fact]
        public void MiniPokerReconnectBeforeTheRoomAnswersEntersTheRoomAgain()
        {
            using (var world = LoggedIn("minipoker02", out User user))
            {
                world.Click("LobbyMainView.OnBtnMiniPokerClicked");
                world.Until(() => LobbyMainView.Instance.GamePKM.IsAvailable, "the Mini Poker bundle");
                MiniPokerMainView view;
                // Holding the server lock while the room is opened and the reconnect sent keeps
                // the server from answering the entry first; both requests are answered once the
                // lock is released.
                lock (world.Server.Sync)
                {
                    // The server holds PKM 0 until the view has asked again, as after a dropped connection.
                    view = OpenMiniPoker(world);
                    world.Click("TopManager.CallAllGameReconnect");
                }
                world.Until(() => view.isCanPlayPush, "the room and its step push");
                world.Click("MiniPokerMainView.OnBtnPlayClicked");
                // Either side moving away from the starting balance shows that a spin was played
                // in the room.
                world.Until(() => world.Money(user) < State.StartMoney || ClientConfigs.User.money != State.StartMoney, "a spin in the room");

                // A second reconnect clears isCanPlayPush until the room sends its step push
                // again.
                world.Click("TopManager.CallAllGameReconnect");
                world.Until(() => !view.isCanPlayPush, "the reconnect sent (pkm 99)");
                world.Until(() => view.isCanPlayPush, "the step push after pkm 99");
            }
        }

        // ---- Super Poker: room, deal, hold, draw, double, big, collect ----

        [Fact]
        public void SuperPokerDealHoldDrawDoubleAndCollect()
        {
            // The first five codes are dealt and the next three are drawn; the second deck is used
            // for the double-up.
            var deal = Deck("b0", "b2", "23", "41", "93", "b3", "c0", "c1");
            using (var world = LoggedIn("superpoker01", out User user, deal, Deck("d0")))
            {
                var view = OpenSuperPoker(world);
                // The Ring room's stake is 100, and the row at index 5 of the pay table, the one
                // lit for the full house below, shows 900, nine times the stake.
                Assert.Equal("100", view.txtBetMoney.text);
                Assert.Equal("900", view.lstBetResult[5].text);

                world.Click("SuperPokerMainView.OnBtnDealClicked");
                // The deal takes the 100 stake: 100000 - 100 = 99900.
                world.Until(() => ClientConfigs.User.money == 99900, "the deal (pkj 1)");
                world.Run(1);
                // The two jacks come back already held, the others not.
                Assert.Equal(new[] { true, true, false, false, false }, view.lstCards.Select(c => c.objHold.activeSelf));
                Assert.Equal("99.900", view.txtAllMoney.text);

                // The pauses let the animations finish; clicking Deal again draws for the three
                // unheld cards.
                world.Run(3);
                world.Click("SuperPokerMainView.OnBtnDealClicked");
                world.Until(() => view.btnDouble.interactable, "the full house (pkj 8)");
                world.Run(1);
                // The draw replaces the last three cards with the next three codes, giving three
                // jacks and two queens, a full house that wins 900.
                Assert.Equal(new[] { "card_11_0", "card_11_2", "card_11_3", "card_12_0", "card_12_1" }, view.lstCards.Select(c => Sprite(c.cardSprite)));
                Assert.True(view.lstResultImage[5].activeSelf);
                Assert.True(view.objGoldEffect.activeSelf);
                Assert.Equal("900", view.txtWinMoney.text);

                world.Run(3);
                // The double-up deals from the second deck, whose first code d0 shows as
                // card_13_0; the Big guess wins and doubles 900 to 1800.
                world.Click("SuperPokerMainView.OnBtnDoubleClicked");
                world.Until(() => view.btnBig.interactable, "the double-up (pkj 6)");
                world.Run(1);
                world.Click("SuperPokerMainView.OnBtnBigClicked");
                world.Until(() => view.txtWinMoney.text == "1.800", "the right guess (pkj 7)");
                Assert.Equal("card_13_0", Sprite(view.lstCards[0].cardSprite));

                world.Run(1);
                world.Click("SuperPokerMainView.OnBtnCollectClicked");
                // Collecting adds the doubled win to the post-stake balance: 99900 + 1800 =
                // 101700.
                world.Until(() => ClientConfigs.User.money == 101700, "the collect (pkj 9)");
                Assert.Equal(101700, world.Money(user));
                Assert.Equal("101.700", view.txtAllMoney.text);
                world.Until(() => world.Screen("ScrollDialog").Contains("Thắng 1.800"), "the win message");
                world.Until(() => view.btnDeal.interactable, "the next deal");
            }
        }

        [Fact]
        public void AReconnectThatSettlesAHandShowsTheServersBalance()
        {
            using (var world = LoggedIn("superpoker04", out User user, Deck("b0", "b2", "23", "41", "93", "b3", "c0", "c1")))
            {
                var view = OpenSuperPoker(world);
                world.Click("SuperPokerMainView.OnBtnDealClicked");
                world.Until(() => ClientConfigs.User.money == 99900, "the deal (pkj 1)");
                world.Run(4);
                world.Click("SuperPokerMainView.OnBtnDealClicked");
                world.Until(() => view.btnDouble.interactable, "the full house waiting for collect (pkj 8)");

                // Reconnecting while the full house waits for collect settles it on the server at
                // the undoubled 900: 99900 + 900 = 100800, and the view shows that server balance.
                world.Click("TopManager.CallAllGameReconnect");
                world.Until(() => view.btnDeal.interactable, "the room again (pkj 99)");
                Assert.Equal(100800, world.Money(user));
                Assert.Equal("100.800", view.txtAllMoney.text);
            }
        }

        // ---- hold selection: taps toggle, sent sorted, held cards stay, the rest drawn in deck order ----

        [Fact]
        public void HoldSelectionKeepsTheTappedCardsAndDrawsTheOthers()
        {
            // The first five codes are dealt and the next three replace the cards not held.
            var deal = Deck("20", "51", "83", "a2", "c3", "31", "61", "d2");
            using (var world = LoggedIn("superpoker02", out User user, deal))
            {
                var view = OpenSuperPoker(world);
                // Tapping a card before any deal does not hold it.
                view.lstCards[2].OnCardClicked();
                Assert.False(view.lstCards[2].objHold.activeSelf);

                world.Click("SuperPokerMainView.OnBtnDealClicked");
                world.Until(() => ClientConfigs.User.money == 99900, "the deal");
                world.Run(1);
                // This hand holds nothing by itself, so every hold starts off.
                Assert.All(view.lstCards, c => Assert.False(c.objHold.activeSelf));
                // Card 3 is tapped twice and ends unheld, leaving cards 1 and 4 held.
                view.lstCards[3].OnCardClicked();
                view.lstCards[1].OnCardClicked();
                view.lstCards[3].OnCardClicked();
                view.lstCards[4].OnCardClicked();
                Assert.Equal(new[] { false, true, false, false, true }, view.lstCards.Select(c => c.objHold.activeSelf));

                world.Run(3);
                world.Click("SuperPokerMainView.OnBtnDealClicked");
                // The drawn hand has no paying rank, so the loss message ends the round.
                world.Until(() => world.Screen("ScrollDialog").Contains("Thua cuộc"), "the lost hand (pkj 8)");
                world.Run(0.8);
                // Held 51 and c3 stay at positions 1 and 4; positions 0, 2 and 3 take 31, 61 and
                // d2 in deck order, and the server's round matches the sprites shown.
                lock (world.Server.Sync) Assert.Equal(new[] { "31", "51", "61", "d2", "c3" }, world.Server.State.SuperPokerRounds[user.userId].Cards);
                Assert.Equal(new[] { "card_3_1", "card_5_1", "card_6_1", "card_13_2", "card_12_3" }, view.lstCards.Select(c => Sprite(c.cardSprite)));
            }
        }

        [Fact]
        public void HoldRefusesBadSelectionsAndAHoldOutsideItsStep()
        {
            // State is used directly, with no client or network.
            var state = new State(1);
            User user = state.CreateAccount("superpoker03", "secret1", "Ba", 0).User;
            state.SuperPokerEnter(user, 0, 1);
            // A hold before any deal is refused with code 5.
            Assert.Equal(5, Assert.Throws<GameError>(() => state.SuperPokerHold(user, State.SuperPokerRingRoom, new[] { 0 })).Code);
            state.SuperPokerDeal(user, State.SuperPokerRingRoom, 1000);
            // After a deal, an index past 4 and a repeated index are both refused with code 6.
            Assert.Equal(6, Assert.Throws<GameError>(() => state.SuperPokerHold(user, State.SuperPokerRingRoom, new[] { 5 })).Code);
            Assert.Equal(6, Assert.Throws<GameError>(() => state.SuperPokerHold(user, State.SuperPokerRingRoom, new[] { 1, 1 })).Code);
            // A deal of 1234 in the middle of the round is refused with code 4, and a double at
            // that point with code 5.
            Assert.Equal(4, Assert.Throws<GameError>(() => state.SuperPokerDeal(user, State.SuperPokerRingRoom, 1234)).Code);
            Assert.Equal(5, Assert.Throws<GameError>(() => state.SuperPokerDouble(user, State.SuperPokerRingRoom)).Code);
        }

        // ---- hand ranking and pay (the client only draws what the server ranks) ----

        [Fact]
        public void HandsRankWithAcesHighAndLowAndPairsFromJacks()
        {
            // Ranks five codes and checks both the hand and the indexes of the cards that make it.
            Action<PokerHand, int[], string[]> rank = (hand, winning, cards) =>
            {
                PokerRank r = State.RankHand(cards);
                Assert.Equal(hand, r.Hand);
                Assert.Equal(winning, r.Winning);
            };
            int[] all = { 0, 1, 2, 3, 4 };
            rank(PokerHand.RoyalFlush, all, new[] { "a2", "12", "c2", "b2", "d2" });
            rank(PokerHand.StraightFlush, all, new[] { "90", "a0", "b0", "c0", "d0" });
            // Only the four cards of the same rank count as winning; the odd card at index 1 is
            // left out.
            rank(PokerHand.FourOfAKind, new[] { 0, 2, 3, 4 }, new[] { "70", "21", "71", "72", "73" });
            rank(PokerHand.FullHouse, all, new[] { "30", "31", "d0", "32", "d1" });
            rank(PokerHand.Flush, all, new[] { "13", "33", "53", "73", "93" });
            // A straight counts with the ace low, from 1 to 5, and with the ace high, from 10 to
            // the ace.
            rank(PokerHand.Straight, all, new[] { "10", "21", "32", "43", "50" });
            rank(PokerHand.Straight, all, new[] { "a0", "b1", "c2", "d3", "10" });
            // A run that wraps past the ace is not a straight.
            rank(PokerHand.Nothing, new int[0], new[] { "b0", "c1", "d2", "13", "20" });
            rank(PokerHand.ThreeOfAKind, new[] { 1, 2, 4 }, new[] { "20", "81", "82", "d3", "83" });
            rank(PokerHand.TwoPair, new[] { 0, 1, 2, 4 }, new[] { "40", "41", "92", "b3", "90" });
            // A pair of 1s qualifies as jacks or better, while the pair of a-cards on the next
            // line does not.
            rank(PokerHand.JacksOrBetter, new[] { 1, 3 }, new[] { "20", "11", "52", "13", "90" });
            rank(PokerHand.Nothing, new int[0], new[] { "20", "a1", "52", "a3", "90" });

            var state = new State(1);
            User user = state.CreateAccount("minipoker03", "secret1", "Ba", 0).User;
            // Every deal opens with a royal flush.
            state.PokerDeck = () => Deck("a2", "b2", "c2", "d2", "12");
            // The test expects the 1000 stake to add 10 to the pot at index 1 before the royal
            // flush, result 8, pays that whole pot, and the pot afterwards to be lower than the
            // payout.
            long pot = state.PokerPot("pkm").money[1] + 10;
            var spin = state.MiniPokerBet(user, State.MiniPokerXuRoom, 1000, 0);
            Assert.Equal(8, spin.result);
            Assert.Equal(pot, spin.payHu);
            Assert.Equal(State.StartMoney - 1000 + pot, user.money);
            Assert.True(state.PokerPot("pkm").money[1] < pot);
        }
    }
}
