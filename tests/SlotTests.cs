/*
 * Drives the slot games end to end. Each test logs in a fresh user and opens a game from its lobby
 * tile. It then clicks the views' handlers while the server's outcome hooks are replaced under
 * world.Server.Sync, so every payout is known beforehand. The replaced hooks are the reels,
 * scatter bonus, wheel slice, double number, Slot 33 bonus row and today's date. Results are read
 * back from the server's User record, under the same lock, and from the views' text fields, which
 * use dots as thousand separators. Waits go through world.Until with a label, and world.Run lets
 * time pass when a test checks that something did not happen.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Entity;
using GameServer;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Tests.World;

namespace Tests
{
    /// <summary>
    /// Slot machine N with its bonus games, Slot 33 and the VQMM lucky wheel, through the views' own
    /// handlers against the server stand-in; the reels are fixed by the test where the outcome matters.
    /// </summary>
    public class SlotTests
    {
        // ---- helpers ----

        static State Server(World world) { return world.Server.State; }

        /// <summary>Slot machine 1 from its lobby tile (the first click downloads it), Ring, every line at 100.</summary>
        static SlotMachineMainView OpenMachine(World world)
        {
            // The first click on the tile only makes the bundle available. The Until waits for
            // GameSLO[1] to report it, and the second click then opens the room selector.
            world.Click("LobbyMainView.OnBtnSlotMachineClicked 1");
            world.Until(() => LobbyMainView.Instance.GameSLO[1].IsAvailable, "the slot machine bundle");
            world.Click("LobbyMainView.OnBtnSlotMachineClicked 1");
            world.Click("LobbySlotSelectRoom.OnBtnMoneyTypeSelected 0");
            world.Click("LobbySlotSelectRoom.OnBtnAcceptClicked");
            // 2.000 is 20 lines at 100 each. Waiting for it as well as the scene means no test
            // starts before the view shows its default stake.
            world.Until(() => SceneManager.GetActiveScene().name == "SlotMachine1" && SlotMachineMainView.Instance != null
                && SlotMachineMainView.Instance.txtTotalBet.text == "2.000", "the slot machine room");
            return SlotMachineMainView.Instance;
        }

        /// <summary>Reels as columns: reel i shows rows[0][i], rows[1][i], rows[2][i] from the top.</summary>
        static List<List<int>> Reels(int[] top, int[] middle, int[] bottom)
        {
            // Turns three rows into one list per reel. With top {1,3,5,2,4}, middle all 7 and
            // bottom {2,4,6,1,3}, reel 0 is {1,7,2} and reel 4 is {4,7,3}. The three arrays must
            // share a length, and top's length sets the number of reels.
            return Enumerable.Range(0, top.Length).Select(i => new List<int> { top[i], middle[i], bottom[i] }).ToList();
        }

        /// <summary>
        /// A line counts as lit when its Image shows any sprite other than its disableSprite.
        /// </summary>
        static bool Lit(SlotLineRender line) { return line.GetComponent<Image>().sprite != line.disableSprite; }

        // ---- slot machine: lines, stake, line pay ----

        [Fact]
        public void SpinOfTheOddLinesTakesTheirStakeAndPaysTheLineOfSevens()
        {
            using (var world = new World().InLobby())
            {
                // A new user starts with 100.000 Ring, and every balance below is counted from it.
                User user = world.LogInAsNew("slot01");
                var main = OpenMachine(world);
                // The hook is called at spin time. Replacing it under the server lock fixes every
                // later spin of this room until it is replaced again.
                lock (world.Server.Sync)
                    Server(world).SlotMachineReels = () => Reels(new[] { 1, 3, 5, 2, 4 }, new[] { 7, 7, 7, 7, 7 }, new[] { 2, 4, 6, 1, 3 });

                world.Click("SlotMachineMainView.OnBtnSelectLineClicked");
                world.Click("SelectLineView.OnSelectAllOddLineClicked");
                world.Click("SelectLineView.OnBtnAcceptChangeClicked");
                // Ten odd lines at 100 each make the 1.000 total bet.
                Assert.Equal("10", main.txtLineCount.text);
                Assert.Equal("1.000", main.txtTotalBet.text);

                world.Click("SlotMachineMainView.OnBtnSpinClicked");
                world.Until(() => main.txtWin.text == "50.000", "the paid line");
                // 100.000 − 1.000 stake + 50.000 win = 149.000, checked on the server and on the
                // client label.
                lock (world.Server.Sync) Assert.Equal(149000, user.money);
                Assert.Equal("149.000", main.txtMoney.text);
                Assert.True(Lit(main.lstLineRender[0]));
                Assert.False(main.lstLineRender.Skip(1).Any(Lit));

                // Every line at the top price costs more than the balance: the client refuses before asking.
                world.Click("SlotMachineMainView.OnBtnSelectLineClicked");
                world.Click("SelectLineView.SelectAllLine");
                world.Click("SelectLineView.OnBtnAcceptChangeClicked");
                // Stake button 2 raises the price per line to 10.000. Twenty lines then total
                // 200.000 against a 149.000 balance.
                world.Click("SlotMachineMainView.OnBtnBetClicked 2");
                Assert.Equal("200.000", main.txtTotalBet.text);
                world.Click("SlotMachineMainView.OnBtnSpinClicked");
                world.Until(() => world.Player.Show("DialogManager").Contains("Quý khách không đủ tiền để quay."), "the refusal");
                // Time passes so that a spin request, had one been sent, would have been answered.
                // The balance staying at 149.000 shows none was charged.
                world.Run(0.5);
                lock (world.Server.Sync) Assert.Equal(149000, user.money);
            }
        }

        // ---- slot machine: the VQMM bonus wheel ----

        [Fact]
        public void ThreeScattersOpenTheBonusWheelWhoseThreeTurnsPayTheirSlices()
        {
            using (var world = new World().InLobby())
            {
                User user = world.LogInAsNew("slot02");
                var main = OpenMachine(world);
                lock (world.Server.Sync)
                {
                    // Symbol 9 sits on the top row of reels 0, 2 and 4, the three scatters. The
                    // balance afterwards shows the spin pays nothing itself and only costs its
                    // 2.000 stake: 100.000 − 2.000 = 98.000.
                    Server(world).SlotMachineReels = () => Reels(new[] { 9, 1, 9, 2, 9 }, new[] { 1, 2, 3, 4, 5 }, new[] { 2, 3, 4, 5, 6 });
                    // Bonus "4" makes the spin open the wheel. The slice hook ignores its
                    // arguments and returns 3 for every turn.
                    Server(world).SlotScatterBonus = () => "4";
                    Server(world).WheelSlice = (wheel, slices) => 3;
                }

                world.Click("SlotMachineMainView.OnBtnSpinClicked");
                world.Until(() => main.vqmmMiniView.gameObject.activeSelf, "the bonus wheel");
                lock (world.Server.Sync) Assert.Equal(98000, user.money);
                // A spin click while the wheel is open must not start another paid spin, so the
                // balance stays at 98.000.
                world.Click("SlotMachineMainView.OnBtnSpinClicked");
                world.Run(0.5);
                lock (world.Server.Sync) Assert.Equal(98000, user.money);

                // Slice 3 pays five stakes (5 x 2.000) on each of the three turns, which follow on their own.
                world.Click("VQMMMiniView.OnBtnSpinClicked");
                // The extra argument gives this wait more time, since the three turns run one
                // after another.
                world.Until(() => !main.vqmmMiniView.gameObject.activeSelf, "the wheel's three turns", 60);
                // 98.000 + 3 × 10.000 = 128.000.
                lock (world.Server.Sync) Assert.Equal(128000, user.money);
                Assert.Equal("128.000", main.txtMoney.text);
                // Field reads the view's currentMiniGameId by name, and it must be null once the
                // bonus is over.
                Assert.Null(Field<string>(main, "currentMiniGameId"));
            }
        }

        [Fact]
        public void TheMiniSlotSpinsThreeTimesAndPaysItsMiddleRow()
        {
            using (var world = new World().InLobby())
            {
                User user = world.LogInAsNew("slot06");
                var main = OpenMachine(world);
                lock (world.Server.Sync)
                {
                    // The same scatter layout as the wheel test, but bonus "1" opens the mini slot
                    // instead.
                    Server(world).SlotMachineReels = () => Reels(new[] { 9, 1, 9, 2, 9 }, new[] { 1, 2, 3, 4, 5 }, new[] { 2, 3, 4, 5, 6 });
                    Server(world).SlotScatterBonus = () => "1";
                    // The mini slot has three reels, and its middle row of 3s is the paying line,
                    // worth 10.000 on each spin.
                    Server(world).MiniSlotReels = () => Reels(new[] { 1, 4, 0 }, new[] { 3, 3, 3 }, new[] { 2, 5, 1 });
                }
                world.Click("SlotMachineMainView.OnBtnSpinClicked");
                world.Until(() => main.objMiniSlot.activeSelf, "the mini slot");
                for (int spin = 1; spin <= 3; spin++)
                {
                    world.Click("SlotMachineMainView.OnBtnMiniSlotSpinClicked");
                    // The win label accumulates: 10.000, 20.000 and 30.000 after spins one to
                    // three. The amount is formatted with the same helper the view uses for money.
                    string won = StringClass.FormatFormMoney(10000 * spin);
                    world.Until(() => main.txtMiniGameWin.text == won, "mini spin " + spin);
                }
                // After the third spin the mini slot closes by itself: 98.000 + 30.000 = 128.000.
                world.Until(() => !main.objMiniSlot.activeSelf, "the end of the mini slot");
                lock (world.Server.Sync) Assert.Equal(128000, user.money);
                Assert.Equal("128.000", main.txtMoney.text);
            }
        }

        // ---- slot machine: treasure and double; leaving and coming back keeps what is owed ----

        [Fact]
        public void TreasurePaysItsThreeChestsAndTheDoubleDoublesTheFreeSpins()
        {
            using (var world = new World().InLobby())
            {
                User user = world.LogInAsNew("slot03");
                var main = OpenMachine(world);
                lock (world.Server.Sync)
                {
                    Server(world).SlotMachineReels = () => Reels(new[] { 9, 1, 9, 2, 9 }, new[] { 1, 2, 3, 4, 5 }, new[] { 2, 3, 4, 5, 6 });
                    // Bonus "0" opens the treasure chests.
                    Server(world).SlotScatterBonus = () => "0";
                }
                world.Click("SlotMachineMainView.OnBtnSpinClicked");
                world.Until(() => main.objTreasure.activeSelf, "the treasure");
                SlotRoom room;
                // The chest prizes are held in the server's room for this user. Reading them lets
                // the test predict the pay however they were drawn.
                lock (world.Server.Sync) room = Server(world).SlotRooms.Values.Single(r => r.User == user);
                List<int> prizes = room.Bonus.Prizes;
                world.Click("SlotMachineMainView.OnBtnTreasureClicked 0");
                world.Click("SlotMachineMainView.OnBtnTreasureClicked 4");
                world.Click("SlotMachineMainView.OnBtnTreasureClicked 7");
                // Each prize is a multiple of the 2.000 total stake. For example, prizes 3, 5 and
                // 2 at chests 0, 4 and 7 would pay 2.000 × 10 = 20.000.
                long won = 2000L * (prizes[0] + prizes[4] + prizes[7]);
                world.Until(() => !main.objTreasure.activeSelf, "the third chest");
                lock (world.Server.Sync) Assert.Equal(98000 + won, user.money);
                Assert.Equal(StringClass.FormatFormMoney(98000 + won), main.txtMoney.text);

                // Three free-spin symbols give five free spins and the double; guessing big on a 7 makes them ten.
                lock (world.Server.Sync)
                {
                    // Symbol 10 on the top row of reels 0, 2 and 4 makes the three free-spin
                    // symbols.
                    Server(world).SlotMachineReels = () => Reels(new[] { 10, 1, 10, 2, 10 }, new[] { 1, 2, 3, 4, 5 }, new[] { 2, 3, 4, 5, 6 });
                    Server(world).DoubleNumber = () => 7;
                }
                world.Click("SlotMachineMainView.OnBtnSpinClicked");
                world.Until(() => main.objDouble.activeSelf, "the double");
                world.Click("SlotMachineMainView.OnBtnDoubleClicked 1");
                // Both conditions are needed, because the panel closing alone does not show
                // whether the guess doubled the count.
                world.Until(() => !main.objDouble.activeSelf && main.txtFreeSpin.text == "10", "the doubled free spins");

                // A free spin costs nothing; the room (slo 99) still has the other nine after coming back.
                long before = user.money;
                // The free spin must neither pay nor open a game, so the balance has to stay
                // exactly where it was.
                lock (world.Server.Sync) Server(world).SlotMachineReels = () => Reels(new[] { 1, 3, 5, 2, 4 }, new[] { 2, 4, 6, 1, 3 }, new[] { 3, 5, 1, 4, 2 });
                world.Click("SlotMachineMainView.OnBtnSpinClicked");
                world.Until(() => main.txtFreeSpin.text == "9", "the free spin");
                lock (world.Server.Sync) Assert.Equal(before, user.money);
                // Clearing the label first means the wait below can only pass once the reconnect
                // reply rewrites it.
                main.txtFreeSpin.text = "";
                world.Click("SlotMachineMainView.CallReconnect");
                world.Until(() => main.txtFreeSpin.text == "9", "the room again");
            }
        }

        // ---- Slot 33 ----

        [Fact]
        public void Slot33SpinsItsEightLinesAndTheBonusRowDoublesTheWin()
        {
            using (var world = new World().InLobby())
            {
                User user = world.LogInAsNew("slot04");
                lock (world.Server.Sync)
                {
                    Server(world).Slot33Reels = () => Reels(new[] { 1, 2, 3 }, new[] { 5, 5, 5 }, new[] { 3, 2, 1 });
                    Server(world).Slot33BonusRow = () => new List<int> { 1, 0, 0 };
                }
                // The same two-click pattern as the slot machine: the first click fetches the
                // bundle for tile 2, the second opens the room.
                world.Click("LobbyMainView.OnBtnSlot33Clicked 2");
                world.Until(() => LobbyMainView.Instance.GameSL3[2].IsAvailable, "the Slot 33 bundle");
                world.Click("LobbyMainView.OnBtnSlot33Clicked 2");
                // 800 is the starting total bet. A non-empty round id shows the room state has
                // been applied, and it is kept to check that the spin starts a new round.
                world.Until(() => Slot33MainView.Instance != null && Slot33MainView.Instance.gameObject.activeInHierarchy
                    && Slot33MainView.Instance.txtTotalBet.text == "800" && Slot33MainView.Instance.txtRoundId.text != "", "the Slot 33 room");
                var view = Slot33MainView.Instance;
                string round = view.txtRoundId.text;

                // Line 1 (the middle row) of 5s pays 5 line prices, doubled by the bonus row: 1.000.
                world.Click("Slot33MainView.OnBtnSpinClicked");
                world.Until(() => view.txtWin.text == "1.000", "the win");
                // 100.000 − 800 + 1.000 = 100.200.
                lock (world.Server.Sync) Assert.Equal(100000 - 800 + 1000, user.money);
                Assert.Equal("100.200", view.txtMoney.text);
                Assert.NotEqual(round, view.txtRoundId.text);
                Assert.True(Lit(view.lstLineRender[0]));
                Assert.False(view.lstLineRender.Skip(1).Any(Lit));
                // The server room records the clicked tile's index 2 as its SubGameId.
                lock (world.Server.Sync) Assert.Equal("2", Server(world).SlotRooms.Values.Single(r => r.User == user).SubGameId);
            }
        }

        // ---- VQMM lucky wheel: a free turn a day, then the bet; history ----

        [Fact]
        public void TheWheelGivesOneFreeTurnADayThenTakesItsBetAndListsTheSpins()
        {
            using (var world = new World().InLobby())
            {
                User user = world.LogInAsNew("slot05");
                // Wheel 0 lands on slice 3 and every other wheel on slice 4, on every turn.
                lock (world.Server.Sync) Server(world).WheelSlice = (wheel, slices) => wheel == 0 ? 3 : 4;
                world.Click("LobbyMainView.OnBtnVQMMClicked");
                world.Until(() => LobbyMainView.Instance.GameVQMM.IsAvailable, "the VQMM bundle");
                world.Click("LobbyMainView.OnBtnVQMMClicked");
                world.Until(() => VQMMMainView.Instance != null && VQMMMainView.Instance.gameObject.activeInHierarchy
                    && VQMMMainView.Instance.txtFreeTurn.text == "1", "the wheel");
                var view = VQMMMainView.Instance;
                // The paid turn costs this 5.000 Ring.
                Assert.Equal("5.000", view.txtBet.text);

                // Free: Ring slice 3 (5.000) and Xu slice 4 (5.000).
                world.Click("VQMMMainView.OnBtnSpinClicked");
                world.Until(() => view.txtResult.text == "+5.000 Ring, +5.000 Xu" && !Field<bool>(view, "isSpinning"), "the free turn");
                lock (world.Server.Sync) Assert.Equal(105000, user.money);
                // Both the server record and the client's own copy in ClientConfigs.User must show
                // 100.000 + 5.000.
                Assert.Equal(105000, ClientConfigs.User.money);
                Assert.Equal("0", view.txtFreeTurn.text);

                world.Click("VQMMMainView.OnBtnSpinClicked");
                // The paid turn costs 5.000 Ring and its Ring slice returns 5.000, so Ring stays
                // at 105.000. Xu grows by another 5.000 to 110.000.
                world.Until(() => !Field<bool>(view, "isSpinning") && ClientConfigs.User.money == 105000 && ClientConfigs.User.money_k == 110000, "the paid turn");
                lock (world.Server.Sync) Assert.Equal(105000, user.money);

                world.Click("VQMMMainView.OnBtnHistoryClicked");
                // The two turns fill entries 0 and 1, and entry 2 staying empty shows only those
                // two are listed.
                world.Until(() => view.lstHistoryText[1].text != "", "the history");
                Assert.EndsWith("+5.000 Ring, +5.000 Xu", view.lstHistoryText[0].text);
                Assert.Equal("", view.lstHistoryText[2].text);

                // The next day brings one free turn again.
                lock (world.Server.Sync) Server(world).Today = () => System.DateTime.Now.Date.AddDays(1);
                // Reconnecting makes the view ask for the wheel state again, which the server now
                // counts from the shifted date.
                world.Click("VQMMMainView.CallReconnect");
                world.Until(() => view.txtFreeTurn.text == "1", "the next day's free turn");
            }
        }
    }
}
