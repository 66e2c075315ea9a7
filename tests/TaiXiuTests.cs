/*
 * Exercises Tai Xiu mini against a server whose step timers are stretched to an hour, so the tests
 * move each round forward themselves. EndStep backdates the step start so the server's timer ends
 * the current step, and Roll backdates it only to the roll point inside balancing. Bets go through
 * the bet panel handlers, while house bets are written straight into the server state under
 * world.Server.Sync. Balances are checked in both ClientConfigs.User and the server's User record.
 * The last three tests call the server's betting, balancing and Tai/Xiu rules directly, without a
 * client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Entity;
using GameServer;
using Xunit;
using XocDia.Models.TaiXiu.Classes;
using static Tests.World;

namespace Tests
{
    /// <summary>
    /// Tai Xiu mini: open, bet, balance, result and pay, history and round detail, storm,
    /// top players, reconnect and the lobby badge, through the views' own handlers against the
    /// server stand-in. The round's steps only move when a test ends them.
    /// </summary>
    public class TaiXiuTests
    {
        /// <summary>
        /// Every client-side round below is played in the Ring room.
        /// </summary>
        const int Ring = State.TaiXiuRingRoom;

        // ---- helpers ----

        /// <summary>A server whose round waits for the test; no house players; these dice.</summary>
        static World Fresh(params int[] dice)
        {
            var server = World.StartServer(s =>
            {
                // An hour per step keeps the round from advancing while a test works, so only
                // EndStep and Roll move it.
                s.TaiXiuBetTime = s.TaiXiuBalanceTime = s.TaiXiuPayTime = s.TaiXiuIdleTime = 3600000;
                // The dice come out this far into a step, which Roll reaches by backdating the
                // step start by the same amount.
                s.TaiXiuRollAt = 1800000;
                s.TaiXiuHouseBets = false;
                // With no dice given, as in Fresh(), the server keeps its own dice.
                if (dice.Length == 3) s.TaiXiuDice = () => dice.ToList();
                // Both rooms start without bets, so the totals the tests read hold only their own
                // bets and house bets.
                s.FindTaiXiuRoom(Ring).Round.Bets.Clear();
                s.FindTaiXiuRoom(State.TaiXiuXuRoom).Round.Bets.Clear();
                // The storm pool restarts at its starting value, which the storm test reads as
                // 1.000.000.
                s.StormPool = s.StormStart;
            });
            return new World(server).InLobby();
        }

        /// <summary>Opens Tai Xiu from the lobby tile (the first click downloads its bundle) in the Ring room's BET step.</summary>
        static TaiXiuMiniView Open(World world)
        {
            // The first click may only fetch the bundle; the second, after it is available, opens
            // the game.
            world.Click("LobbyMainView.OnBtnTaiXiuClicked");
            world.Until(() => LobbyMainView.Instance.GameTXM.IsAvailable, "the Tai Xiu bundle");
            world.Click("LobbyMainView.OnBtnTaiXiuClicked");
            // The server's round id is read first, and the view must show it with a leading #
            // before the test goes on.
            string round = Round(world).RoundId;
            world.Until(() => TaiXiuMiniView.Instance != null && TaiXiuMiniView.Instance.gameObject.activeInHierarchy
                && MiniTaiXiuMainView.Instance.CurrentStep == Steps.Bet && TaiXiuMiniView.Instance.txtRoundId.text == "#" + round, "the Tai Xiu room");
            return TaiXiuMiniView.Instance;
        }

        static TaiXiuRound Round(World world)
        {
            lock (world.Server.Sync) return world.Server.State.FindTaiXiuRoom(Ring).Round;
        }

        /// <summary>Ends the server's step now (the round timer moves on within 0.1 s) and waits for the client's step.</summary>
        static void EndStep(World world, Steps next)
        {
            lock (world.Server.Sync)
            {
                State s = world.Server.State;
                // Backdating by the current step's length makes the elapsed time equal to it. For
                // example, with a 40.000 ms bet step the start becomes clock − 40.000, so the next
                // timer tick ends the step.
                s.TaiXiuStepStart = s.TaiXiuClock() - s.TaiXiuStepTime(s.TaiXiuStep);
            }
            world.Until(() => MiniTaiXiuMainView.Instance.CurrentStep == next, "the step " + next);
        }

        /// <summary>Rolls the dice now (balancing goes on).</summary>
        static void Roll(World world)
        {
            lock (world.Server.Sync)
            {
                State s = world.Server.State;
                // Backdating by TaiXiuRollAt makes the step 1.800.000 ms old, the roll point,
                // without reaching the 3.600.000 ms step end. Balancing therefore stays the
                // current step while the dice come out.
                s.TaiXiuStepStart = s.TaiXiuClock() - s.TaiXiuRollAt;
            }
        }

        static void Bet(World world, bool big, long money)
        {
            // The side and the amount are picked through world.Player directly, and only the send
            // goes through world.Click.
            world.Player.Click("TaiXiuMiniView.ShowBetPanel " + big, null);
            world.Player.Click("TaiXiuMiniView.BtnUserBetClicked " + money, null);
            world.Click("TaiXiuMiniView.SendUserBet");
        }

        static void HouseBet(World world, int slotId, long money)
        {
            lock (world.Server.Sync) world.Server.State.TaiXiuHouseBet(Ring, slotId, money);
        }

        /// <summary>A round of the Ring room: the user's bet, a house bet on the other side, balancing, these dice.</summary>
        static void PlayRound(World world, bool big, long money, long other)
        {
            Bet(world, big, money);
            // The expected balance is computed from the client's copy of the user before the reply
            // arrives.
            long left = ClientConfigs.User.money - money;
            world.Until(() => ClientConfigs.User.money == left, "the bet reply");
            // House slot 1 is Xiu and slot 0 is Tai, so the house bet is placed against the user's
            // side.
            HouseBet(world, big ? 1 : 0, other);
            EndStep(world, Steps.Balance);
            Roll(world);
            // Only the result panel is awaited, and checks on the pay are left to the caller.
            world.Until(() => TaiXiuMiniView.Instance.objResult.activeSelf, "the result");
        }

        // ---- open, bet, cancel, bet all; step push, refund, dice and pay ----

        [Fact]
        public void BetOnBigWinsItsStakeAgainAfterTheDice()
        {
            // 6 + 5 + 4 = 15, a Tai result.
            using (var world = Fresh(6, 5, 4))
            {
                User user = world.LogInAsNew("taixiu01");
                lock (world.Server.Sync)
                {
                    // A 40 s bet step starting now lets the countdown label be checked.
                    world.Server.State.TaiXiuBetTime = 40000;
                    world.Server.State.TaiXiuStepStart = world.Server.State.TaiXiuClock();
                }
                var view = Open(world);
                // Either value is accepted, since a second may tick before the label is read.
                Assert.Contains(view.txtCountDownTime.text, new[] { "00:40", "00:39" });

                world.Click("TaiXiuMiniView.ShowBetPanel true");
                world.Click("TaiXiuMiniView.BtnUserBetClicked 1000");
                // Chip clicks add up in the panel without being sent: 1.000 + 5.000 = 6.000.
                world.Click("TaiXiuMiniView.BtnUserBetClicked 5000");
                Assert.Equal("6.000", view.txtCurrentBetBig.text);
                world.Click("TaiXiuMiniView.BtnUserCancelBetClicked");
                // Cancelling clears the pending amount, and the label falls back to its prompt
                // text.
                Assert.Equal("Đặt cược", view.txtCurrentBetBig.text);
                // Bet all offers the whole 100.000 balance.
                world.Click("TaiXiuMiniView.BtnUserBetAllClicked");
                Assert.Equal("100.000", view.txtCurrentBetBig.text);
                world.Click("TaiXiuMiniView.BtnUserCancelBetClicked");
                world.Click("TaiXiuMiniView.BtnUserBetClicked 10000");
                // Only the 10.000 now in the panel is sent, and the balance drops to 90.000.
                world.Click("TaiXiuMiniView.SendUserBet");
                world.Until(() => ClientConfigs.User.money == 90000, "the bet reply");
                Assert.Equal("10.000", view.txtTotalUserBetBig.text);

                HouseBet(world, 1, 20000);
                world.Until(() => view.txtTotalBetSmall.text == "20.000", "the other player's bet push");
                EndStep(world, Steps.Balance);
                // Balancing trims Xiu's 20.000 down to Tai's 10.000.
                Assert.Equal("10.000", view.txtTotalBetSmall.text);
                Assert.Contains("Cân cửa", view.txtStepText.text);

                Roll(world);
                world.Until(() => view.txtTXResult.text == "15" && view.objTaiWin.activeSelf, "the dice");
                // The win pays the 10.000 stake back plus 10.000 more: 90.000 + 20.000 = 110.000,
                // shown as +20.000.
                world.Until(() => ClientConfigs.User.money == 110000, "the pay");
                Assert.Equal("+20.000 Ring", view.scrollDialog.txtMoney.text);
                lock (world.Server.Sync) Assert.Equal(110000, user.money);
            }
        }

        [Fact]
        public void BalancingRefundsTheExcessALossKeepsItAndABetBeyondTheMoneyIsRefused()
        {
            // 1 + 2 + 3 = 6, a Xiu result, so the Tai bet loses.
            using (var world = Fresh(1, 2, 3))
            {
                User user = world.LogInAsNew("taixiu02");
                var view = Open(world);

                // 200.000 is more than the 100.000 balance. The bet is refused with a dialog, and
                // after a short wait the server round still holds no bet.
                Bet(world, true, 200000);
                world.Until(() => world.Screen("DialogManager").Contains("Quý khách không đủ tiền để đặt cược."), "the refusal");
                world.Run(0.3);
                Assert.Empty(Round(world).Bets);

                Bet(world, true, 10000);
                world.Until(() => ClientConfigs.User.money == 90000, "the bet reply");
                HouseBet(world, 1, 4000);
                EndStep(world, Steps.Balance);
                // Tai's 10.000 is trimmed to Xiu's 4.000, and the 6.000 excess comes back: 90.000
                // + 6.000 = 96.000.
                world.Until(() => ClientConfigs.User.money == 96000, "the refund push");
                Assert.Equal("Hoàn trả 6.000 Ring", view.scrollDialog.txtMoney.text);

                Roll(world);
                world.Until(() => view.txtTXResult.text == "6" && view.objXiuWin.activeSelf, "the dice");
                // Six seconds of play let the round settle. The 4.000 left in the round is lost,
                // and nothing more is paid or taken.
                world.Run(6);
                Assert.Equal(96000, ClientConfigs.User.money);
                lock (world.Server.Sync) Assert.Equal(96000, user.money);
            }
        }

        [Fact]
        public void OpensFromTheMiniGameMenusAndCloses()
        {
            using (var world = Fresh())
            {
                world.LogInAsNew("taixiu03");
                Open(world);
                world.Click("MiniTaiXiuMainView.OnBtnCloseClicked");
                Assert.False(TaiXiuMiniView.Instance.gameObject.activeInHierarchy);

                // After closing, the game must also open from the drag menu and then from the mini
                // game menu.
                View<DragMiniGameView>();
                world.Click("DragMiniGameView.OnBtnTaiXiuClicked");
                world.Until(() => TaiXiuMiniView.Instance.gameObject.activeInHierarchy, "the game from the drag menu");
                world.Click("MiniTaiXiuMainView.OnBtnCloseClicked");

                // Its tile may download the bundle on the first click, as the lobby's does.
                for (int i = 0; i < 2 && !TaiXiuMiniView.Instance.gameObject.activeInHierarchy; i++)
                {
                    // The loop stops as soon as the game is visible, trying the tile at most
                    // twice.
                    View<MiniGameView>();
                    world.Click("MiniGameView.OnBtnTaiXiuClicked");
                    world.Run(1);
                }
                Assert.True(TaiXiuMiniView.Instance.gameObject.activeInHierarchy);
            }
        }

        // ---- history and round detail, storm, top players, reconnect ----

        [Fact]
        public void HistoryDotOpensTheRoundDetailAndTheGraphShowsTheTotals()
        {
            using (var world = Fresh(6, 5, 4))
            {
                world.LogInAsNew("taixiu04");
                var view = Open(world);
                string round = Round(world).RoundId;
                // A 10.000 Tai bet against 20.000 Xiu is balanced to 10.000 each, then the dice
                // come out as 15.
                PlayRound(world, true, 10000, 20000);

                var dot = view.lstHistory.Last().GetComponent<MiniTaiXiuHistoryItemView>();
                // The newest history dot is named after its side.
                Assert.Equal("Tai", dot.name);
                dot.OnHistoryClicked();
                var detail = view.miniHistoryDetail;
                world.Until(() => detail.contentDetail.activeSelf && detail.txtResult.text == "15 - TÀI", "the round detail");
                Assert.Equal("#" + round, detail.txtRoundId.text);
                Assert.Equal("10.000", detail.txtTotalTai.text);
                // The user's bet is the only Tai bet, so it is listed first.
                Assert.Equal("Ba taixiu04", detail.lstSlotTai[0].txtName.text);
                // The house's Xiu slot shows its full 20.000 stake and the 10.000 that balancing
                // gave back.
                Assert.Equal("20.000", detail.lstSlotXiu[0].txtBet.text);
                Assert.Equal("10.000", detail.lstSlotXiu[0].txtRefund.text);

                world.Click("MiniTaiXiuHistoryDetail.OnBtnPreviousClicked");
                var history = MiniTaiXiuMainView.Instance.txmEntity.HistoryKim;
                // The previous button moves to the round just before the newest in the client's
                // HistoryKim list.
                string previous = history[history.Count - 2].roundId;
                world.Until(() => detail.txtRoundId.text == "#" + previous && detail.contentDetail.activeSelf, "the previous round");

                world.Click("MiniTaiXiuMainView.OnBtnGraphClicked");
                var points = MiniTaiXiuMainView.Instance.graphTotalPoint;
                // The graph is awaited until it holds 13 points, and the newest point is this
                // round's total of 15.
                world.Until(() => points.GetComponentsInChildren<GrapthItemView>().Length == 13, "the graph");
                Assert.Equal("15", points.GetComponentsInChildren<GrapthItemView>().Last().txtValue.text);
            }
        }

        [Fact]
        public void StormRegistrationPaysThePoolOnThreeOfAKind()
        {
            // Three threes sum to 9, a Xiu result and three of a kind.
            using (var world = Fresh(3, 3, 3))
            {
                User user = world.LogInAsNew("taixiu05");
                Open(world);
                var main = MiniTaiXiuMainView.Instance;
                // The pool label shows the starting value set by Fresh once the hux 9 reply
                // arrives.
                world.Until(() => main.txtStorm.text == "1.000.000", "the storm pool (hux 9)");

                world.Click("MiniTaiXiuMainView.OnBtnStormClicked");
                world.Until(() => world.Screen("DialogManager").Contains("Đăng ký săn Bão phiên #"), "the registration");
                // A second registration for the same round is refused.
                world.Click("MiniTaiXiuMainView.OnBtnStormClicked");
                world.Until(() => world.Screen("DialogManager").Contains("Đại gia đã đăng ký Bão phiên này rồi"), "the second registration refused");

                // 1% of each Ring stake feeds the pool (hux 2 at balancing); three threes pay it to the registered player (hux 3).
                Bet(world, false, 10000);
                world.Until(() => ClientConfigs.User.money == 90000, "the bet reply");
                // Equal 10.000 stakes on both sides leave no excess for balancing to refund.
                HouseBet(world, 0, 10000);
                EndStep(world, Steps.Balance);
                // 1% of each of the two 10.000 stakes: 1.000.000 + 100 + 100 = 1.000.200.
                world.Until(() => main.txtStorm.text == "1.000.200", "the pool push");
                Roll(world);
                world.Until(() => main.txtStorm.text == "1.000.000", "the storm end push");
                // The Xiu win returns 20.000 and the storm adds the whole 1.000.200 pool: 90.000 +
                // 20.000 + 1.000.200 = 1.110.200.
                world.Until(() => ClientConfigs.User.money == 90000 + 20000 + 1000200, "the pay with the storm");
                lock (world.Server.Sync) Assert.Equal(1110200, user.money);
            }
        }

        [Fact]
        public void TopPlayersListTheWinner()
        {
            // 6 + 6 + 5 = 17, a Tai result.
            using (var world = Fresh(6, 6, 5))
            {
                world.LogInAsNew("taixiu06");
                Open(world);
                // 30.000 Tai against 50.000 Xiu is trimmed to 30.000. The win brings 70.000 +
                // 60.000 = 130.000.
                PlayRound(world, true, 30000, 50000);
                world.Until(() => ClientConfigs.User.money == 130000, "the pay");

                world.Click("TaiXiuMiniView.OnBtnTopPlayerClicked");
                // The top list shows the 60.000 the winning bet paid, next to the user's display
                // name.
                world.Until(() => world.Player.Show("TopHonorView").Contains("60.000"), "the winner in the top list");
                Assert.Contains("Ba taixiu06", world.Player.Show("TopHonorView"));
            }
        }

        [Fact]
        public void ReconnectRestoresTheRunningRound()
        {
            using (var world = Fresh())
            {
                world.LogInAsNew("taixiu07");
                var view = Open(world);
                Bet(world, false, 15000);
                world.Until(() => view.txtTotalUserBetSmall.text == "15.000", "the bet reply");

                // The client forgets the room, as after a lost connection, and asks for it again (TXM 99).
                MiniTaiXiuMainView.Instance.txmEntity = new TXMEntity();
                // With the labels zeroed, the waits below can only pass on values the reconnect
                // reply writes.
                view.txtTotalUserBetSmall.text = "0";
                view.txtTotalBetSmall.text = "0";
                world.Click("TopManager.CallAllGameReconnect");
                world.Until(() => view.txtTotalUserBetSmall.text == "15.000", "the reconnect reply");
                // With house bets off, the Xiu total is the user's 15.000 alone.
                Assert.Equal("15.000", view.txtTotalBetSmall.text);
                Assert.Equal(Steps.Bet, MiniTaiXiuMainView.Instance.CurrentStep);
            }
        }

        // ---- the lobby badge ----

        [Fact]
        public void LobbyBadgeCountsDownAndShowsTheLastResult()
        {
            using (var world = Fresh(5, 5, 1))
            {
                // The bet step lasts an hour and 45 s.
                lock (world.Server.Sync) world.Server.State.TaiXiuBetTime = 3600000 + 45000;
                world.LogInAsNew("taixiu08");
                var badge = MiniGameLauncher.Instance;
                // Backdating by an hour leaves 45 s of the bet step, so the badge reads 45, or 44
                // a second later.
                lock (world.Server.Sync) world.Server.State.TaiXiuStepStart = world.Server.State.TaiXiuClock() - 3600000;
                world.Click("MiniGameLauncher.SendRequestEnterRoom");
                world.Until(() => badge.txtTimer1.text == "44" || badge.txtTimer1.text == "45", "the countdown");

                Open(world);
                EndStep(world, Steps.Balance);
                // The badge's timer hides once the round leaves the bet step.
                Assert.False(badge.objTimer1.activeSelf);
                Roll(world);
                // 5 + 5 + 1 = 11, so the badge shows Tai and not Xiu.
                world.Until(() => badge.objShowResult.activeSelf && badge.objTai.activeSelf && !badge.objXiu.activeSelf, "the result, 11 is Tai");

                // Entering during PAY shows the last result from the dice.
                EndStep(world, Steps.Pay);
                // The badge is flipped to the wrong side so the wait below only passes if entering
                // the room sets it again from the last dice.
                badge.objTai.SetActive(false);
                badge.objXiu.SetActive(true);
                world.Click("MiniGameLauncher.SendRequestEnterRoom");
                world.Until(() => badge.objTai.activeSelf && !badge.objXiu.activeSelf, "the result on entering");
            }
        }

        // ---- the rules ----

        [Fact]
        public void TaiIsElevenToEighteenAndXiuThreeToTen()
        {
            // These cases test the bounds: totals of 3 and 10 are Xiu, 11 and 18 are Tai.
            Assert.Equal(State.TaiXiuSmall, State.TaiXiuBigOrSmall(new List<int> { 1, 1, 1 }));
            Assert.Equal(State.TaiXiuSmall, State.TaiXiuBigOrSmall(new List<int> { 2, 4, 4 }));
            Assert.Equal(State.TaiXiuBig, State.TaiXiuBigOrSmall(new List<int> { 3, 4, 4 }));
            Assert.Equal(State.TaiXiuBig, State.TaiXiuBigOrSmall(new List<int> { 6, 6, 6 }));
        }

        [Fact]
        public void BetsAreRefusedOutsideBetOnBothSidesAndBeyondTheBalance()
        {
            // No client is involved: the state is called directly with a user holding 50.000 Ring
            // and 100 Xu.
            var state = new State(1) { TaiXiuHouseBets = false };
            var user = new User { userId = "1", userName = "an", money = 50000, money_k = 100 };
            // Each refused call throws GameError, and this helper returns its Code.
            Func<Action, int> code = act => Assert.Throws<GameError>(act).Code;

            // Code 3 means an amount over the balance in the room's currency: 50.001 Ring here,
            // 101 Xu below.
            Assert.Equal(3, code(() => state.TaiXiuPlaceBet(user, Ring, 0, 50001)));
            Assert.Equal(3, code(() => state.TaiXiuPlaceBet(user, State.TaiXiuXuRoom, 0, 101)));
            // A zero amount is refused with code 5.
            Assert.Equal(5, code(() => state.TaiXiuPlaceBet(user, Ring, 0, 0)));
            // A valid bet returns the remaining cash: 50.000 − 10.000 = 40.000.
            Assert.Equal(40000, state.TaiXiuPlaceBet(user, Ring, 0, 10000).cash);
            // After betting slot 0, the same user cannot bet slot 1 in that round, which gives
            // code 6.
            Assert.Equal(6, code(() => state.TaiXiuPlaceBet(user, Ring, 1, 1000)));
            // Room 123 is not a Tai Xiu room, which gives code 1.
            Assert.Equal(1, code(() => state.TaiXiuPlaceBet(user, 123, 0, 1000)));
            state.TaiXiuStep = "CAN";
            // Outside the bet step, here "CAN", betting gives code 4.
            Assert.Equal(4, code(() => state.TaiXiuPlaceBet(user, Ring, 0, 1000)));
            // Only the one accepted bet came off the balance.
            Assert.Equal(40000, user.money);
        }

        [Fact]
        public void BalancingRefundsTheLargerSidesLatestStakesFirst()
        {
            var a = new User { userId = "a" };
            var b = new User { userId = "b" };
            var round = new TaiXiuRound();
            // Slot 0 totals 40.000 against 25.000, so 15.000 must go back, taken from the latest
            // slot 0 stakes first.
            round.Bets.Add(new TaiXiuBet { User = a, UserId = "a", SlotId = 0, Bet = 30000 });
            round.Bets.Add(new TaiXiuBet { UserId = "house", SlotId = 1, Bet = 25000 });
            round.Bets.Add(new TaiXiuBet { User = b, UserId = "b", SlotId = 0, Bet = 10000 });

            Dictionary<User, long> refunds = State.Balance(round);

            // b's 10.000, the last bet, is refunded in full, then 5.000 of a's 30.000.
            Assert.Equal(10000, refunds[b]);
            Assert.Equal(5000, refunds[a]);
            // After the refunds both sides total 25.000.
            Assert.Equal(25000, round.Total(0));
            Assert.Equal(25000, round.Total(1));
        }
    }
}
