/*
 * Drives the Slots Mari and Slots Mari HK clients through their views' click handlers against an
 * in-process game server, then checks the server's credit rules by calling its State directly.
 * Every outcome is forced beforehand: the test enqueues the next light, colour or double value on
 * the server state under its lock, and the click that follows consumes it. The opening helpers
 * share one order: the lobby tile (download, then open), the room, then the credit price, each
 * step waiting until the view shows it. Money is asserted in both places, on the client's user and
 * on the server's, and credits are money divided by the chosen credit price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using GameServer;
using Xunit;
using XesSlot = Assets.Scripts.XocDia.Network.XES.Slot;
using XhkSlot = Assets.Scripts.XocDia.Network.XHK.Slot;
using static Tests.World;

namespace Tests
{
    /// <summary>
    /// Slots Mari and Slots Mari HK: room, credit, bets, spin, double, the HK tapping game
    /// and its time-out, reconnect, top and pots, through the views' own handlers against the server
    /// stand-in; plus the credit rules of the server.
    /// </summary>
    public class MariTests
    {
        // ---- helpers ----

        /// <summary>A client in the lobby; the lobby's pots stand still, so the pot values are the Mari players' own.</summary>
        static World InLobby()
        {
            // PotPushSeconds is set before the server starts, so the setting is in force from the
            // first lobby reply.
            return new World(World.StartServer(s => s.PotPushSeconds = 0)).InLobby();
        }

        /// <summary>
        /// Every change to server state goes through the server's Sync lock, so it cannot
        /// interleave with the server handling a client request on another thread.
        /// </summary>
        static void Server(World world, Action<State> change)
        {
            lock (world.Server.Sync) change(world.Server.State);
        }

        /// <summary>The lights whose highlight shows.</summary>
        static int[] Lit(List<MariSlotsItemView> lights)
        {
            // Ascending indices of lights whose Image alpha is above zero; with only light 5
            // highlighted the result is { 5 }, so SequenceEqual checks that no other light stays
            // on.
            return Enumerable.Range(0, lights.Count).Where(i => lights[i].GetComponent<UnityEngine.UI.Image>().color.a > 0).ToArray();
        }

        /// <summary>The lobby tile: the first click downloads the bundle, the next opens the game.</summary>
        static void OpenFromLobby(World world, string tile, Func<bool> open)
        {
            // The tile is clicked twice on purpose: the wait between the clicks covers the bundle
            // download, and only the second click opens the page.
            world.Click("LobbyMainView.OnBtn" + tile + "Clicked");
            // Any tile name other than "SlotsMari" waits on the HK game's availability.
            world.Until(() => (tile == "SlotsMari" ? LobbyMainView.Instance.GameXES : LobbyMainView.Instance.GameXHK).IsAvailable, "the " + tile + " bundle");
            world.Click("LobbyMainView.OnBtn" + tile + "Clicked");
            world.Until(open, "the " + tile + " page");
        }

        /// <summary>
        /// moneyType picks the room (0 plays money, 1 plays money_k), and priceIndex indexes the
        /// credit prices 100, 1.000 and 10.000. The buy-in panel is clicked only after roomData is
        /// set, because the price list comes with the room.
        /// </summary>
        static MariSlotsMainView OpenMari(World world, int moneyType, int priceIndex)
        {
            OpenFromLobby(world, "SlotsMari", () => MariSlotsMainView.Instance != null && MariSlotsMainView.Instance.gameObject.activeInHierarchy);
            var view = MariSlotsMainView.Instance;
            world.Click("MariSlotsMainView.OnBtnRoomSelect " + moneyType);
            world.Click("MariSlotsMainView.OnBtnAcceptRoomSelect");
            // Reads the view's roomData field; a non-null value means the room reply has arrived.
            world.Until(() => Field<object>(view, "roomData") != null && view.panelBuyIn.gameObject.activeSelf, "the room");
            world.Click("MariSlotsMainView.OnBtnSelectCreditPriceClicked " + priceIndex);
            world.Click("MariSlotsMainView.OnBtnAcceptCreditPriceClicked");
            // An empty credit text means the buy-in reply has not yet been applied.
            world.Until(() => view.contentGame.gameObject.activeSelf && view.txtTotalCredit.text != "", "the credit");
            return view;
        }

        /// <summary>
        /// Same steps as OpenMari, on the HK view.
        /// </summary>
        static SlotsMariHKMainView OpenHK(World world, int moneyType, int priceIndex)
        {
            OpenFromLobby(world, "SlotsMariHK", () => SlotsMariHKMainView.Instance != null && SlotsMariHKMainView.Instance.gameObject.activeInHierarchy);
            var view = SlotsMariHKMainView.Instance;
            world.Click("SlotsMariHKMainView.OnBtnRoomSelect " + moneyType);
            world.Click("SlotsMariHKMainView.OnBtnAcceptRoomSelect");
            world.Until(() => Field<object>(view, "roomData") != null && view.panelBuyIn.gameObject.activeSelf, "the room");
            world.Click("SlotsMariHKMainView.OnBtnSelectCreditPriceClicked " + priceIndex);
            world.Click("SlotsMariHKMainView.OnBtnAcceptCreditPriceClicked");
            world.Until(() => view.contentGame.gameObject.activeSelf && view.txtTotalCredit.text != "", "the credit");
            return view;
        }

        // ---- Slots Mari: room, credit, two bets, spin, double, top, leave ----

        [Fact]
        public void MariPaysTheLitSymbolByItsMultiplierAndDoublesOnBig()
        {
            using (var world = InLobby())
            {
                User user = world.LogInAsNew("mari01");
                user.debug = true;
                // Turned on before the page opens, so the view shows the loss counter that is
                // asserted later.
                ServerConfigs.IsShowWinUserMoney = true;
                // Ring room at price 1.000: the new user's 100000 becomes 100 credits.
                var view = OpenMari(world, 0, 1);
                Assert.Equal(new[] { "100", "1.000", "10.000" }, view.lstCreditPriceText.Select(t => t.text));
                // The payout multipliers by bet slot, 0 to 7; slot 7 pays 3 and slot 6 pays 5.
                Assert.Equal(new[] { "50", "20", "15", "10", "10", "8", "5", "3" }, view.lstBetResult.Select(t => t.text));
                Assert.Equal("1.000", view.txtBetMoney.text);
                Assert.Equal("100", view.txtTotalCredit.text);

                // Two credits on the apple (x3), one on the orange; the light stops on an apple.
                world.Click("MariSlotsMainView.OnBtnBetSlotClicked 7");
                world.Click("MariSlotsMainView.OnBtnBetSlotClicked 7");
                world.Click("MariSlotsMainView.OnBtnBetSlotClicked 6");
                // Stakes are taken from the credit as soon as they are placed: 100 minus 3 leaves
                // 97.
                Assert.Equal("97", view.txtTotalCredit.text);
                Assert.Equal("3", view.txtTotalBet.text);
                // The light is queued before the click, because the play request consumes it.
                Server(world, s => s.MariResults.Enqueue(5));
                world.Click("MariSlotsMainView.OnBtnPlayClicked");
                // Only the apple bet pays: 2 credits times 3 gives 6, and the orange credit is
                // lost.
                world.Until(() => !Field<bool>(view, "isSpn") && view.txtWinMoney.text == "6", "the spin");
                world.Until(() => Lit(view.lstSlots).SequenceEqual(new[] { 5 }), "the apple light on");
                // 100000 minus a 3000 stake plus a 6000 win gives 103000.
                Assert.Equal(103000, ClientConfigs.User.money);
                Assert.Equal("103", view.txtTotalCredit.text);
                lock (world.Server.Sync) Assert.Equal(103000, user.money);
                Assert.Equal("0", view.txtLoseUserMoney.text);
                Assert.Equal("1", view.txtPotPosition.text);

                // Big with the 6 credits won: a 9 doubles them.
                Server(world, s => s.MariDoubleValues.Enqueue(9));
                world.Click("MariSlotsMainView.OnBtnBigClicked");
                world.Until(() => !Field<bool>(view, "isSpn") && view.txtBigSmall.text == "9", "the double");
                Assert.Equal("12", view.txtWinMoney.text);
                Assert.Equal(109000, ClientConfigs.User.money);
                Assert.Equal("109", view.txtTotalCredit.text);

                // Small on a 10 loses the 12 credits.
                Server(world, s => s.MariDoubleValues.Enqueue(10));
                world.Click("MariSlotsMainView.OnBtnSmallClicked");
                world.Until(() => !Field<bool>(view, "isSpn") && view.txtBigSmall.text == "10", "the second double");
                Assert.Equal("0", view.txtWinMoney.text);
                Assert.Equal(97000, ClientConfigs.User.money);
                // The loss counter is updated only when the pot push arrives, so it needs a wait
                // of its own.
                world.Until(() => view.txtLoseUserMoney.text == "12.000", "the pot push");

                world.Click("MariSlotsMainView.OnBtnCloseClicked");
                world.Until(() => MariSlotsMainView.Instance == null, "the page to close");
                Assert.Equal(97000, ClientConfigs.User.money);
                // Leaving the page clears the user's room on the server.
                lock (world.Server.Sync) Assert.Equal(0, user.roomId);
            }
        }
    
        // ---- Slots Mari HK: symbol and colour bets, then the tapping game, its time-out and a double ----

        [Fact]
        public void MariHKPaysSymbolAndColourThenTheTappingGameUntilItsTimeOut()
        {
            using (var world = InLobby())
            {
                User user = world.LogInAsNew("marihk01");
                // A short tapping-game time, so the test can wait out the time-out push.
                Server(world, s => s.MariBonusTime = 3000);
                // Price index 0 is 100, so 100000 becomes 1000 credits.
                var view = OpenHK(world, 0, 0);
                Assert.Equal("1.000", view.txtTotalCredit.text);

                // Two credits on the apple (x3) and the red colour (10 credits, x3): apple and red.
                world.Click("SlotsMariHKMainView.OnBtnBetSlotClicked 7");
                world.Click("SlotsMariHKMainView.OnBtnBetSlotClicked 7");
                world.Click("SlotsMariHKMainView.OnBtnBetSlotColorClicked 0");
                // 2 credits on the apple and 10 on the red colour: 1000 minus 12 leaves 988.
                Assert.Equal("988", view.txtTotalCredit.text);
                Server(world, s => { s.MariResults.Enqueue(1); s.MariColorResults.Enqueue(0); });
                world.Click("SlotsMariHKMainView.OnBtnPlayClicked");
                // Both bets pay 3: 2 times 3 plus 10 times 3 gives 36, so 988 plus 36 shows 1.024.
                world.Until(() => !Field<bool>(view, "isSpn") && view.txtWinMoney.text == "36", "the spin");
                Assert.Equal(new[] { 1 }, Lit(view.lstSlots));
                Assert.Equal(new[] { 0 }, Lit(view.lstSlotsColor));
                Assert.Equal(100000 - 1200 + 3600, ClientConfigs.User.money);
                Assert.Equal("1.024", view.txtTotalCredit.text);

                // The same bet again lands on the tapping game (light 12).
                Server(world, s => { s.MariResults.Enqueue(12); s.MariColorResults.Enqueue(2); });
                // Light 12 opens the tapping game instead of paying, so the 1200 stake is lost:
                // before is 102400 minus 1200.
                world.Click("SlotsMariHKMainView.OnBtnPlayClicked");
                world.Until(() => Field<string>(view, "miniGameId") != null && view.objTappingHelper.activeSelf, "the tapping game");
                long before = ClientConfigs.User.money;
                Assert.Equal(100000 + 2400 - 1200, before);
                // The first click only dismisses the helper and starts the game's clock; the tap
                // itself is the next click.
                world.Click("SlotsMariHKMainView.OnBtnTappingClicked");
                world.Until(() => view.objTappingTimer.activeSelf && !view.objTappingHelper.activeSelf, "the game's clock");
                world.Click("SlotsMariHKMainView.OnBtnTappingClicked");
                world.Until(() => view.txtWinMoney.text != "0", "the first tap");
                // A new tap is accepted only after canBetSCBB opens again.
                world.Until(() => Field<bool>(view, "canBetSCBB"), "the next tap to open");
                string first = view.txtWinMoney.text;
                world.Click("SlotsMariHKMainView.OnBtnTappingClicked");
                world.Until(() => view.txtWinMoney.text != first, "the second tap");
                // The time-out push ends the game; the view then stops spinning and offers big or
                // small on the tapping total.
                world.Until(() => !Field<bool>(view, "isSpn") && Field<bool>(view, "canBigSmall"), "the time-out push");
                long total = Field<long>(view, "wc");
                // wc is the view's running tapping total in credits, paid at the room's price of
                // 100.
                Assert.InRange(total, 2, 10);
                Assert.Equal(before + total * 100, ClientConfigs.User.money);
                lock (world.Server.Sync) Assert.Equal(before + total * 100, user.money);

                // The tapping total is doubled on small: a 4 wins.
                Server(world, s => s.MariDoubleValues.Enqueue(4));
                world.Click("SlotsMariHKMainView.OnBtnSmallClicked");
                world.Until(() => !Field<bool>(view, "isSpn") && view.txtBigSmall.text == "4", "the double");
                Assert.Equal((total * 2).ToString(), view.txtWinMoney.text);
                // Small on a 4 wins: before plus total times 100, minus the same amount restaked,
                // plus total times 200.
                Assert.Equal(before + total * 200, ClientConfigs.User.money);
            }
        }

        // ---- a bet beyond the credit: its message and the cash-in offer ----

        [Fact]
        public void ABetBeyondTheCreditShowsItsMessageAndOffersCashIn()
        {
            using (var world = InLobby())
            {
                // 3000 at price 1.000 gives 3 credits.
                world.LogInAsNew("mari02", setup: u => u.money = 3000);
                var view = OpenMari(world, 0, 1);
                Assert.Equal("3", view.txtTotalCredit.text);
                for (int i = 0; i < 4; i++) world.Click("MariSlotsMainView.OnBtnBetSlotClicked 7");
                // The fourth click is not taken, because the credit is already used up.
                Assert.Equal("3", view.txtTotalBet.text);

                // The orange lights up: the three credits are lost; the same bet again is beyond the credit.
                Server(world, s => s.MariResults.Enqueue(1));
                world.Click("MariSlotsMainView.OnBtnPlayClicked");
                // Light 1 is not the apple, so all 3 credits are lost and the money reaches 0.
                world.Until(() => !Field<bool>(view, "isSpn") && ClientConfigs.User.money == 0, "the losing spin");
                // Replaying the same bet is refused by the server; the dialog shows the refusal
                // and a cash-in option, and no spin starts.
                world.Click("MariSlotsMainView.OnBtnPlayClicked");
                world.Until(() => world.Screen("DialogManager").Contains("Bạn không đủ Ring để cược"), "the refusal");
                Assert.Contains("Nạp sau", world.Screen("DialogManager"));
                Assert.False(Field<bool>(view, "isSpn"));

                // Cancel after the refused repeat gives back nothing: those credits were never staked.
                world.Click("MariSlotsMainView.OnBtnCancelBetClicked");
                Assert.Equal("0", view.txtTotalCredit.text);
                Assert.Equal(0, ClientConfigs.User.money);
            }
        }

        // ---- a big win in the top; reconnect: the room, its credit price and the win still to double come back ----

        [Fact]
        public void ABigWinIsInTheTopAndReconnectReturnsToTheRoomWithItsCreditAndTheWinToDouble()
        {
            using (var world = InLobby())
            {
                User user = world.LogInAsNew("mari03");
                // The money_k room at price 10.000: 100000 becomes 10 credits.
                var view = OpenMari(world, 1, 2);
                world.Click("MariSlotsMainView.OnBtnBetSlotClicked 0");
                Server(world, s => s.MariResults.Enqueue(12));
                world.Click("MariSlotsMainView.OnBtnPlayClicked");
                // One credit on slot 0 (pays 50) and light 12 wins 50 credits: 100000 minus 10000
                // plus 500000 money_k.
                world.Until(() => !Field<bool>(view, "isSpn") && view.txtWinMoney.text == "50", "the bar");
                Assert.Equal(100000 - 10000 + 500000, ClientConfigs.User.money_k);
                world.Click("MariSlotsMainView.OnBtnTopPlayerClicked");
                world.Until(() => world.Screen("TopHonorView").Contains("Thắng lớn"), "the top");
                Assert.Contains("Ba mari03", world.Screen("TopHonorView"));
                Assert.Contains("500.000", world.Screen("TopHonorView"));

                // The app comes back (lgi 7 hands over the user's game and room): the page opens in the room.
                TopManager.Instance.RemoveSlotMari();
                world.Run(0.1);
                // The server's game and room for this user are copied under the lock, as a login
                // reply would hand them over.
                lock (world.Server.Sync)
                {
                    ClientConfigs.GameId = user.gameId;
                    ClientConfigs.RoomId = user.roomId;
                }
                Assert.Equal("XES", ClientConfigs.GameId);
                // Reconnects with the copied game and room and an empty third argument.
                UnityEngine.Object.FindObjectOfType<NetworkProcessor>().ReloadReconnectGame(ClientConfigs.GameId, ClientConfigs.RoomId, string.Empty);
                world.Until(() => MariSlotsMainView.Instance != null && MariSlotsMainView.Instance.contentGame.gameObject.activeSelf, "the room again");
                view = MariSlotsMainView.Instance;
                world.Until(() => view.txtWinMoney.text == "50", "the win");
                Assert.Equal("10.000", view.txtBetMoney.text);
                // The credit comes back from the server: 590000 money_k at 10000 each gives 59
                // credits.
                Assert.Equal("59", view.txtTotalCredit.text);
                // The reconnect consumes the saved game id and leaves it empty.
                Assert.Equal("", ClientConfigs.GameId);

                // Big on a 12 doubles the 50 credits restored by the reconnect to 100: 590000
                // minus 500000 plus 1000000.
                Server(world, s => s.MariDoubleValues.Enqueue(12));
                world.Click("MariSlotsMainView.OnBtnBigClicked");
                world.Until(() => !Field<bool>(view, "isSpn") && view.txtWinMoney.text == "100", "the double");
                Assert.Equal(100000 - 10000 + 1000000, ClientConfigs.User.money_k);
            }
        }

        // ---- the credit rules of the server ----

        [Fact]
        public void CreditIsKeptPerRoomAndItsPriceStakesAndDoublesAreChecked()
        {
            var state = new State(3);
            User user = state.CreateAccount("rules01", "secret1", "Ba Rules", 0).User;
            user.money = 5000;
            user.money_k = 100000;
            // Entering a second room moves gameId and roomId to the latest room, the Xu one.
            int ring = state.XesEnter(user, 0).roomId;
            int xu = state.XesEnter(user, 1).roomId;
            Assert.Equal("XES", user.gameId);
            Assert.Equal(xu, user.roomId);

            // Code 4 is given for a price outside the list (2000) and for an unknown room; code 3
            // for a price of 10000, which is above the 5000 the user holds.
            Assert.Equal(4, Refused(() => state.MariBuyIn(user, State.XesGameId, ring.ToString(), 2000)));
            Assert.Equal(3, Refused(() => state.MariBuyIn(user, State.XesGameId, ring.ToString(), 10000)));
            Assert.Equal(4, Refused(() => state.MariBuyIn(user, State.XesGameId, "9999", 100)));
            state.MariBuyIn(user, State.XesGameId, ring.ToString(), 1000);
            state.MariBuyIn(user, State.XesGameId, xu.ToString(), 100);
            // Each room keeps the price it was bought in at: 1000 for Ring, 100 for Xu.
            Assert.Equal(1000, state.XesReconnect(user, ring).creditPrice);
            Assert.Equal(100, state.XesReconnect(user, xu).creditPrice);
            // A newly entered HK room reports 100 without a buy-in of its own.
            Assert.Equal(100, state.XhkReconnect(user, state.XhkEnter(user, 0).roomId).creditPrice);

            // Bets: 1 to 99 credits on slots 0..7, once each, and within the balance in credits.
            Assert.Equal(4, Refused(() => state.XesPlay(user, ring.ToString(), new List<XesSlot>())));
            Assert.Equal(4, Refused(() => state.XesPlay(user, ring.ToString(), new List<XesSlot> { new XesSlot { slotId = 8, credit = 1 } })));
            Assert.Equal(4, Refused(() => state.XesPlay(user, ring.ToString(), new List<XesSlot> { new XesSlot { slotId = 1, credit = 100 } })));
            Assert.Equal(4, Refused(() => state.XesPlay(user, ring.ToString(), new List<XesSlot> { new XesSlot { slotId = 1, credit = 1 }, new XesSlot { slotId = 1, credit = 1 } })));
            Assert.Equal(3, Refused(() => state.XesPlay(user, ring.ToString(), new List<XesSlot> { new XesSlot { slotId = 7, credit = 6 } })));
            // A refused play takes no money.
            Assert.Equal(5000, user.money);

            // The Xu room plays money_k at its own price; nothing to double before a win, then at most twice it.
            Assert.Equal(4, Refused(() => state.XesDouble(user, xu.ToString(), 1, 1)));
            // Light 0 with 4 apple credits at price 100: the 400 stake wins 12 credits, so money_k
            // is 100000 minus 400 plus 1200.
            state.MariResults.Enqueue(0);
            var spin = state.XesPlay(user, xu.ToString(), new List<XesSlot> { new XesSlot { slotId = State.MariApple, credit = 4 } });
            Assert.Equal(12, spin.win);
            Assert.Equal(100000 - 400, spin.moneyAfterBet);
            Assert.Equal(100000 + 800, user.money_k);
            Assert.Equal(5000, user.money);
            // 25 is more than twice the win of 12 and is refused; a choice of 2 is refused too,
            // even with an amount of 12.
            Assert.Equal(4, Refused(() => state.XesDouble(user, xu.ToString(), 1, 25)));
            Assert.Equal(4, Refused(() => state.XesDouble(user, xu.ToString(), 2, 12)));
            state.MariDoubleValues.Enqueue(7);
            // Doubling 24 credits on a 7 with choice 1 pays 48: 100800 minus 2400 plus 4800.
            Assert.Equal(48, state.XesDouble(user, xu.ToString(), 1, 24).win);
            Assert.Equal(100000 + 800 - 2400 + 4800, user.money_k);

            // HK colours open at 10 credits.
            string hk = state.XhkEnter(user, 1).roomId.ToString();
            // Colour bets under 10 credits are refused, and colour slot 3 is refused as well.
            Assert.Equal(4, Refused(() => state.XhkPlay(user, hk, new List<XhkSlot>(), new List<XhkSlot> { new XhkSlot { slotId = 0, credit = 9 } })));
            Assert.Equal(4, Refused(() => state.XhkPlay(user, hk, new List<XhkSlot>(), new List<XhkSlot> { new XhkSlot { slotId = 3, credit = 10 } })));
        }

        [Fact]
        public void TheTappingGameAnswers1005AfterItsTimeAndEndsOnce()
        {
            // The server clock is replaced by the local now, so the tapping game's remaining time
            // can be stepped exactly.
            var state = new State(5);
            long now = 1000000;
            state.MariClock = () => now;
            User user = state.CreateAccount("rules02", "secret1", "Ba Rules", 0).User;
            string room = state.XhkEnter(user, 0).roomId.ToString();
            // Light 12 starts a tapping game, which comes with no double, and the reconnect
            // reports its id.
            state.MariResults.Enqueue(12);
            var spin = state.XhkPlay(user, room, new List<XhkSlot> { new XhkSlot { slotId = State.MariApple, credit = 8 } }, null);
            Assert.Equal(12, spin.result);
            Assert.NotNull(spin.miniGameId);
            Assert.False(spin.canDouble);
            Assert.Equal(spin.miniGameId, state.XhkReconnect(user, int.Parse(room)).miniGameInfo.id);
            // A tap before entering the game is refused, and so is a new spin while the game is
            // still open.
            Assert.Equal(4, Refused(() => state.XhkBonusTap(user, "3", int.Parse(room))));
            Assert.Equal(4, Refused(() => state.XhkPlay(user, room, new List<XhkSlot> { new XhkSlot { slotId = 1, credit = 1 } }, null)));

            // Entering reports the time left in milliseconds: 10000 at the start, and 6000 after
            // the clock moves 4000.
            Assert.Equal(10000, state.XhkBonusEnter(user, spin.miniGameId, int.Parse(room)).time);
            now += 4000;
            Assert.Equal(6000, state.XhkBonusEnter(user, spin.miniGameId, int.Parse(room)).time);
            long money = user.money;
            // The tap reply's content is JSON for the client's tapping-game response; its win, 2
            // to 10 credits, is paid at 100 each.
            var tap = Newtonsoft.Json.JsonConvert.DeserializeObject<Assets.Scripts.XocDia.Network.SLO.XHKMiniGamePlayResponse>(state.XhkBonusTap(user, "3", int.Parse(room)).content);
            Assert.InRange(tap.win, 2, 10);
            Assert.Equal(money + tap.win * 100, user.money);
            // No game has expired yet, so nothing is ended.
            Assert.Empty(state.EndMariBonuses());

            // 4000 plus 6000 reaches the full 10000: a tap is refused with code 1005, and the game
            // is ended only on the first sweep.
            now += 6000;
            Assert.Equal(1005, Refused(() => state.XhkBonusTap(user, "3", int.Parse(room))));
            Assert.Single(state.EndMariBonuses());
            Assert.Empty(state.EndMariBonuses());
            Assert.Null(state.XhkReconnect(user, int.Parse(room)).miniGameInfo);
            // After the end, the reconnect shows no tapping game, and the round's win is the
            // tapping total.
            Assert.Equal(tap.totalCredit, state.XhkReconnect(user, int.Parse(room)).roundInfo.win);
        }

        /// <summary>
        /// Returns the code of the GameError thrown by the call; the test fails if nothing is
        /// thrown or if the exception is of another type.
        /// </summary>
        static int Refused(Action call)
        {
            return Assert.Throws<GameError>(call).Code;
        }
    }
}
