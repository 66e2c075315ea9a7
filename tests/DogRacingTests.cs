/*
 * These xUnit tests check dog racing in two ways: two drive the client through its own click
 * handlers, and one calls the server State directly. The server's phase timers are set so long
 * that rounds only move when NextStep is called under the server lock. The client tests wait on
 * frame ticks for the view to reflect each server reply. The fixed Order decides the winners, so
 * every expected pay can be computed from the rate table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.DRG;
using GameServer;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Dog racing: the "DogRacing" scene from the lobby tile, the cages and a profile, a place bet,
    /// the race to the finish, the result and the pay, the next round and back to the lobby, through the
    /// views' own handlers against the server stand-in; and the rule the pay rests on (a winning slot pays
    /// its stake times its rate).
    /// </summary>
    public class DogRacingTests
    {
        /// <summary>Dog 2 wins, then dogs 0 and 1.</summary>
        static readonly List<int> Order = new List<int> { 2, 0, 1, 3, 4, 5 };

        /// <summary>A server whose steps wait for the test and whose races end in Order, a client in the lobby.</summary>
        static World Fresh()
        {
            // StartServer applies this setup under the server lock before any client connects.
            var server = World.StartServer(s =>
            {
                // An hour per phase keeps the round from advancing by itself, so only NextStep
                // moves it.
                s.DogBetTime = s.DogRaceTime = s.DogResultTime = 3600000;
                // With this order, dog 2 finishes first, dog 0 second and dog 1 third.
                s.DogRaceOrder = () => Order;
            });
            return new World(server).InLobby();
        }

        /// <summary>Opens dog racing from its lobby tile (the first click downloads it) and waits for the cages.</summary>
        static DogRacingView Open(World world)
        {
            // The first click starts the bundle download, and the second opens the scene once
            // IsAvailable turns true.
            world.Click("LobbyMainView.OnBtnDogRacingClicked");
            world.Until(() => LobbyMainView.Instance.GameDRG.IsAvailable, "the dog racing bundle");
            world.Click("LobbyMainView.OnBtnDogRacingClicked");
            // A named cage means the dog table has arrived, not just the scene.
            world.Until(() => SceneManager.GetActiveScene().name == "DogRacing" && Object.FindObjectOfType<DogCageItemView>().txtDogName.text != "", "the cages");
            return Object.FindObjectOfType<DogRacingView>();
        }

        /// <summary>
        /// Each call advances the room one phase: betting to race, race to result, then result to
        /// the next betting round. The server lock is needed because the server's own thread shares
        /// State.
        /// </summary>
        static void NextStep(World world)
        {
            lock (world.Server.Sync) world.Server.State.DogNextStep();
        }

        [Fact]
        public void BetOnTheWinnerWatchTheRaceAndGetItsRateThenBackToTheLobby()
        {
            using (var world = Fresh())
            {
                User user = world.LogInAsNew("dograce01");
                var view = Open(world);
                var cages = Object.FindObjectsOfType<DogCageItemView>();
                Assert.Equal(State.DogNames, cages.Select(c => c.txtDogName.text));
                // A new account starts with 100000 Ring, shown with dot grouping.
                Assert.Equal("100.000", view.txtMoney.text);

                world.Click("DogRacingView.OnBtnDogCageClicked 2");
                Assert.Equal("Phọt", view.dogProfileView.txtDogName.text);
                SlotTableInfo rates;
                // The rate table is read straight from server state under its lock. Slot 6 is dog
                // 2 first, and couple entry 10 is dog 2 then dog 0.
                lock (world.Server.Sync) rates = world.Server.State.DogTable<SlotTableInfo>(world.Server.State.FindDogRoom(State.DogRacingRingRoom), null);
                float rate = rates.drSlots[6].rate;
                Assert.Equal(new[] { 2, 0 }, new[] { rates.drForestSlots[10].rank, rates.drForestSlots[10].rank1 });
                // The cage's first bet button shows slot 6's rate to one decimal, e.g. 2.5 →
                // "2.5".
                Assert.Equal(rate.ToString("0.0"), cages[2].lstDogCageBet[0].txtCurrentRate.text);

                // With the 1000 chip, the clicks stake 2000 on cage 2, 1000 on cage 4 and 1000 on
                // couple 10. That is 4000 in total, which leaves 96000.
                world.Click("DogRacingView.OnBtnSelectBetClicked 1000");
                world.Click("DogCageItemView[2].OnBtnBetClicked 0");
                world.Click("DogCageItemView[2].OnBtnBetClicked 0");
                world.Click("DogCageItemView[4].OnBtnBetClicked 0");
                world.Click("DogRacingView.OnBtnBetCoupleClicked");
                world.Click("DogRacingView.OnBtnBetForestClicked 10");
                world.Click("DogRacingView.OnBtnAcceptBetClicked");
                // The money text only changes when the server's bet reply arrives.
                world.Until(() => view.txtMoney.text == "96.000", "the bet reply");
                Assert.Equal("4.000", view.txtTotalMoneyBet.text);
                Assert.Equal("2.000", cages[2].lstDogCageBet[0].txtCurrentBet.text);

                // The count of sounds before the race is recorded so only sounds played during the
                // race are counted.
                int played = DarkTonic.MasterAudio.MasterAudio.Played.Count;
                NextStep(world);
                world.Until(() => view.objUIRacing.activeSelf, "the start of the race");
                // The race animation runs over many ticks, hence the longer timeout.
                world.Until(() => view.finishPopUp.gameObject.activeSelf, "the finish", 60);
                Assert.True(view.lstDogRacingAnim[2].transform.localPosition.x > view.lstDogRacingAnim[0].transform.localPosition.x);
                // One finish, whose three photos are the first three places.
                Assert.Equal(3, DarkTonic.MasterAudio.MasterAudio.Played.Skip(played).Count(p => p == "DogRacingSound/photo"));

                // The second step settles the round.
                NextStep(world);
                // Each float rate goes through decimal and is then truncated, as in the pay rule
                // of the third test. For example, 2000 × 2.5 gives 5000. The stake on cage 4
                // loses.
                long won = (long)(2000 * (decimal)rate) + (long)(1000 * (decimal)rates.drForestSlots[10].rate);
                world.Until(() => ClientConfigs.User.money == 96000 + won, "the pay");
                Assert.Equal(StringClass.FormatFormMoney(96000 + won), view.txtMoney.text);
                Assert.Contains("+" + StringClass.FormatFormMoney(won) + " Ring", world.Player.Show(null));
                Assert.Contains("Về nhất: Phọt, Về nhì: Phắc, Về ba: Phèo", world.Player.Show("DialogManager"));
                // The server's own balance matches the client's.
                lock (world.Server.Sync) Assert.Equal(96000 + won, user.money);

                // The third step opens the next round, and the stakes shown reset to 0.
                NextStep(world);
                world.Until(() => view.objUIBet.activeSelf && !view.objUIRacing.activeSelf && view.txtTotalMoneyBet.text == "0", "the next round");
                Assert.Equal("0", cages[2].lstDogCageBet[0].txtCurrentBet.text);

                // A result whose slot stakes pass the int range still shows.
                world.Until(() => !Object.FindObjectOfType<DialogManager>().popupNotification.gameObject.activeSelf, "the last notification gone");
                // Push 6 with stake totals of 3000000000, above int.MaxValue (2147483647), must
                // still produce the first-place notice for slot 6.
                world.Server.PushAllRaw("drg", 6, "{\"win\":0,\"slotWins\":[{\"rank\":1,\"stt\":3,\"id\":6,\"rate\":2.5,\"totalBet\":3000000000,\"totalUserBet\":3000000000}]}");
                world.Until(() => World.Notification() == "Về nhất: Phọt", "the result with stakes past the int range");

                world.Click("DogRacingView.OnBtnBackToLobbyClicked");
                world.Until(() => SceneManager.GetActiveScene().name == "Lobby" && LobbyMainView.Instance != null, "the lobby");
            }
        }

        /// <summary>
        /// A stake of 500000 against the 100000 balance is refused. After a cancel, a 10000 stake
        /// is taken and leaves 90000.
        /// </summary>
        [Fact]
        public void CancelAfterARefusedStakeLetsTheNextStakeThrough()
        {
            using (var world = Fresh())
            {
                User user = world.LogInAsNew("dograce03");
                var view = Open(world);
                // The round's step push (drg 3) fetches the table again, which would clear the cages by itself.
                world.Until(() => World.Field<List<float>>(view, "startPos").Count == 12, "the table after the step push");
                world.Click("DogRacingView.OnBtnSelectBetClicked 500000");
                world.Click("DogCageItemView[1].OnBtnBetClicked 0");
                world.Click("DogRacingView.OnBtnAcceptBetClicked");
                world.Until(() => World.Dialog().Contains("không đủ tiền"), "the refusal (drg 1)");

                world.Click("DogRacingView.OnBtnCancelBetClicked");
                // Cancelling zeroes the slot's own stake on the client.
                world.Until(() => Object.FindObjectsOfType<DogCageItemView>()[1].lstSlot[0].totalUserBet == 0, "the cancel (drg 2)");
                world.Click("DogRacingView.OnBtnSelectBetClicked 10000");
                world.Click("DogCageItemView[1].OnBtnBetClicked 0");
                world.Click("DogRacingView.OnBtnAcceptBetClicked");
                world.Until(() => view.txtMoney.text == "90.000", "the stake taken");
                // The server's balance agrees with what the client shows.
                Assert.Equal(90000, world.Money(user));
            }
        }

        /// <summary>
        /// This test runs on State alone with no client, so no lock is needed.
        /// </summary>
        [Fact]
        public void WinningSlotsPayStakeTimesRateAndABetIsRefusedOutsideItsRulesWithNothingTaken()
        {
            var state = new State(1);
            state.DogRaceOrder = () => Order;
            Account player = state.CreateAccount("dograce02", "secret1", "Chó", 0);
            User user = player.User;
            var ring = state.FindDogRoom(State.DogRacingRingRoom);
            var rates = state.DogTable<SlotTableInfo>(ring, null);
            // Each ring slot id is dog × 3 + place, with 0 meaning first. For example, dog 2 first
            // is slot 6 and dog 3 first is slot 9.
            Assert.Equal(18, rates.drSlots.Count);
            Assert.Equal(30, rates.drForestSlots.Count);
            // This is the couple id for dog 2 then dog 0.
            int forest = State.DogForestBase + 2 * 6 + 0;

            // The helper returns the GameError code of a refused bet.
            Func<List<DrSlotBet>, List<DrSlotBet>, int> refused = (bets, forests) =>
                Assert.Throws<GameError>(() => state.DogBet(user, 1, State.DogRacingRingRoom, bets, forests)).Code;
            // Slot 18 lies past ring slots 0–17 and is refused with code 5. The forest id base+7
            // in the next line gets code 5 too.
            Assert.Equal(5, refused(new List<DrSlotBet> { new DrSlotBet { slotId = 18, bet = 100 } }, null));
            Assert.Equal(5, refused(null, new List<DrSlotBet> { new DrSlotBet { slotId = State.DogForestBase + 7, bet = 100 } }));
            // 60000 + 50000 = 110000 exceeds the 100000 balance, so the bet gets code 3, and the
            // balance check after it shows nothing was taken.
            Assert.Equal(3, refused(new List<DrSlotBet> { new DrSlotBet { slotId = 0, bet = 60000 } }, new List<DrSlotBet> { new DrSlotBet { slotId = forest, bet = 50000 } }));
            Assert.Equal(100000, user.money);

            // Dog 2 first (slot 6), dog 0 second (slot 1), dog 1 third (slot 5), the couple 2 then 0; dog 3 first loses.
            state.DogBet(user, 1, State.DogRacingRingRoom, new List<DrSlotBet>
            {
                new DrSlotBet { slotId = 6, bet = 1000 }, new DrSlotBet { slotId = 1, bet = 2000 }, new DrSlotBet { slotId = 5, bet = 3000 },
                new DrSlotBet { slotId = 9, bet = 4000 }
            }, new List<DrSlotBet> { new DrSlotBet { slotId = forest, bet = 500 } });
            // The Xu room charges money_k instead: 100000 − 700 = 99300. Ring pays 1000 + 2000 +
            // 3000 + 4000 + 500 = 10500, leaving 89500.
            state.DogBet(user, 1, State.DogRacingXuRoom, new List<DrSlotBet> { new DrSlotBet { slotId = 0, bet = 700 } }, null);
            Assert.Equal(89500, user.money);
            Assert.Equal(99300, user.money_k);

            state.DogNextStep();
            // After the first step, betting is closed and gets code 4.
            Assert.Equal(4, refused(new List<DrSlotBet> { new DrSlotBet { slotId = 6, bet = 100 } }, null));
            state.DogNextStep();
            Func<long, float, long> pays = (bet, rate) => (long)(bet * (decimal)rate);
            // Slot 9 is left out because dog 3 did not win. The Xu stake on slot 0 (dog 0 first)
            // also loses, so money_k stays at 99300.
            long won = pays(1000, rates.drSlots[6].rate) + pays(2000, rates.drSlots[1].rate) + pays(3000, rates.drSlots[5].rate)
                + pays(500, rates.drForestSlots.First(s => s.id == forest).rate);
            Assert.Equal(89500 + won, user.money);
            Assert.Equal(99300, user.money_k);
            // Dog 2's single win is recorded in its history.
            Assert.Equal(1, state.Dogs[2].winHistory);
        }
    }
}
