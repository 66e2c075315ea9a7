using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Entity;
using GameServer;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Long Ho: open from the mini-game launcher, bet on Long, the deal of both hands and the pay,
    /// the player's history and a round's detail, through the views' own handlers against the server stand-in;
    /// and the rule the pay rests on (poker hands compared, twice the stake on the winning side).
    /// </summary>
    public class LongHoTests
    {
        /// <summary>A server whose steps wait for the test, and a client in the lobby.</summary>
        static World Fresh()
        {
            var server = World.StartServer(s => s.LongHoBetTime = s.LongHoWaitTime = s.LongHoPayTime = s.LongHoIdleTime = 3600000);
            return new World(server).InLobby();
        }

        /// <summary>The launcher's Long Ho button (its bundle downloads first), until both rooms are entered.</summary>
        static LongHoMainView Open(World world)
        {
            var launcher = Object.FindObjectsOfType<GameDownloader>().ToList();
            world.Click("GameDownloader[" + launcher.FindIndex(d => d.GameId == GameEnum.PokerLongHo) + "].OnBtnDownloadClicked");
            world.Until(() => LongHoMainView.Instance != null && LongHoMainView.Instance.gameObject.activeInHierarchy
                && LongHoMainView.Instance.CurrentStep == Steps.Bet && LongHoMainView.Instance.txtCurrentBet.text == "1.000", "the Long Ho room");
            world.Run(0.3);
            return LongHoMainView.Instance;
        }

        static void NextStep(World world)
        {
            lock (world.Server.Sync) world.Server.State.LongHoNextStep();
        }

        /// <summary>Long gets a flush of hearts, Ho a pair of kings.</summary>
        static readonly List<string> LongWins = new List<string> { "10", "a0", "70", "50", "20", "d1", "d2", "93", "62", "31" };

        [Fact]
        public void BetOnLongSeesBothHandsAndWinsTwiceTheStakeThenTheHistory()
        {
            using (var world = Fresh())
            {
                User user = world.LogInAsNew("longho01");
                lock (world.Server.Sync) world.Server.State.LongHoDeck = () => LongWins;
                var view = Open(world);

                world.Click("LongHoMainView.OnBtnSelectBetClicked 2");
                world.Click("LongHoMainView.OnBtnBetClicked 0");
                world.Until(() => ClientConfigs.User.money == 90000, "the bet reply");
                Assert.Equal("10.000", view.txtUserBetLong.text);
                Assert.Equal("10.000", view.txtTotalLong.text);

                NextStep(world);
                world.Until(() => view.CurrentStep == Steps.Balance, "the wait for the deal");
                world.Click("LongHoMainView.OnBtnBetClicked 1");
                world.Run(0.5);
                Assert.Equal(90000, ClientConfigs.User.money);

                NextStep(world);
                world.Until(() => view.objLongWin.activeSelf, "the deal");
                Assert.False(view.objHoWin.activeSelf);
                Assert.Equal("Thùng: A♥ 10♥ 7♥ 5♥ 2♥", view.txtLongResult.text);
                Assert.Equal("Đôi: K♦ K♣ 9♠ 6♣ 3♦", view.txtHoResult.text);
                Assert.Contains(view.lstLongCard[0].tranforms, image => image.sprite != null && image.sprite.name == "card_1_0");
                Assert.Contains(view.lstHoCard[4].tranforms, image => image.sprite != null && image.sprite.name == "card_3_1");
                world.Until(() => ClientConfigs.User.money == 110000, "the pay");
                Assert.Contains("+20.000 Ring", world.Player.Show(null));
                lock (world.Server.Sync) Assert.Equal(110000, user.money);

                // The round is the newest history dot; the player's history lists it, its detail shows the stake.
                var dots = view.historyParent.GetComponentsInChildren<LongHoHistoryRoundItemView>();
                Assert.Equal("Long", dots.Last().name);
                world.Click("LongHoMainView.OnBtnHistoryClicked");
                world.Until(() => Object.FindObjectsOfType<LongHoHistoryItemView>().Length == 1, "the history list");
                var row = Object.FindObjectOfType<LongHoHistoryItemView>();
                Assert.Equal("10.000", row.BetLongMoney.text);
                Assert.Equal("20.000", row.WinMoney.text);

                dots.Last().OnHistoryClicked();
                world.Until(() => Object.FindObjectsOfType<LongHoHistoryRoundDetailItemView>().Length == 1, "the round detail");
                Assert.Equal("10.000", Object.FindObjectOfType<LongHoHistoryRoundDetailItemView>().slotTai.txtBet.text);
            }
        }

        [Fact]
        public void TheStrongerPokerHandWinsAndItsSideIsPaidTwiceTheStake()
        {
            // Hands: straight flush over four of a kind, a flush over a straight, the ace-low straight lowest,
            // and equal ranks decided by the best suit of the top group (hearts, diamonds, clubs, spades).
            Func<string, LongHoHand> rank = cards => State.RankLongHo(cards.Split(' '));
            Assert.True(rank("50 60 70 80 90").Score > rank("d0 d1 d2 d3 20").Score);
            Assert.True(rank("21 51 81 b1 c1").Score > rank("a2 b0 c3 d1 12").Score);
            Assert.True(rank("63 52 41 30 22").Score > rank("13 22 31 40 52").Score);
            Assert.Equal(4, rank("13 22 31 40 52").Type);
            Assert.True(rank("c0 c3 21 42 83").Score > rank("c1 c2 23 40 81").Score);
            Assert.Equal(new[] { 1, 2, 3, 6 }, new[] { "c0 c3 21 42 83", "c0 c3 21 23 83", "c0 c3 c1 42 83", "c0 c3 c1 43 40" }.Select(c => rank(c).Type));

            var state = new State(1);
            state.LongHoBetTime = 3600000;
            Account dragon = state.CreateAccount("longho02", "secret1", "Rồng", 0);
            Account tiger = state.CreateAccount("longho03", "secret1", "Hổ", 0);
            state.LongHoBet(dragon.User, 1, State.LongHoRingRoom, State.LongHoLong, 30000);
            state.LongHoBet(tiger.User, 2, State.LongHoRingRoom, State.LongHoHo, 20000);
            state.LongHoBet(tiger.User, 2, State.LongHoXuRoom, State.LongHoLong, 5000);
            var refused = Assert.Throws<GameError>(() => state.LongHoBet(tiger.User, 2, State.LongHoRingRoom, State.LongHoHo, 90000));
            Assert.Equal(3, refused.Code);

            state.LongHoDeck = () => LongWins;
            state.LongHoNextStep();
            Assert.Throws<GameError>(() => state.LongHoBet(dragon.User, 1, State.LongHoRingRoom, State.LongHoLong, 1000));
            state.LongHoNextStep();
            Assert.Equal(130000, dragon.User.money);
            Assert.Equal(80000, tiger.User.money);
            Assert.Equal(105000, tiger.User.money_k);
        }
    }
}
