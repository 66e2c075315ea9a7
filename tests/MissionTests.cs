/*
 * Drives the missions page through its click handlers against the in-process server, and checks
 * the check-in, daily-points and life-time missions both on screen and in the server's balance.
 * Each UI test logs in a fresh user with LoggedIn, opens the page with OpenMissions, then clicks
 * and waits with Until until the views show the server's replies. One test calls State directly
 * with an injected clock to walk the check-in streak day by day. Direct changes to server state
 * are made while holding Server.Sync.
 */
using System;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
using GameServer;
using Xunit;
using Object = UnityEngine.Object;
using static Tests.World;

namespace Tests
{
    /// <summary>
    /// Missions: daily check-in, daily missions with points, life-time missions, through the
    /// legacy lobby's missions page against the server stand-in.
    /// </summary>
    public class MissionTests
    {
        /// <summary>A new user logged in from the lobby's login form.</summary>
        static World LoggedIn(string name, out User user)
        {
            var world = new World();
            // Server log lines are discarded so the test output stays quiet.
            world.Server.Log = line => { };
            world.InLobby();
            user = world.LogInAsNew(name, "secret1", name);
            // Half a second of simulated time lets the login replies settle before the caller
            // starts clicking.
            world.Run(0.5);
            return world;
        }

        /// <summary>Opens the missions page from the bottom bar (its first tab is the check-in).</summary>
        static void OpenMissions(World world)
        {
            world.Click("BottomPanelView.OnBtnEventClicked");
            // Waits for the view and for a non-empty day counter, so the test starts only after
            // the check-in data has been shown; the null check comes first so reading the text
            // cannot throw.
            world.Until(() => Object.FindObjectOfType<MissionBaoDanhContentView>() != null && Object.FindObjectOfType<MissionBaoDanhContentView>().tvDayProgress.text != "", "the check-in days (mis 0)");
        }

        [Fact]
        public void CheckInPaysTheDaysRewardOnceADay()
        {
            using (var world = LoggedIn("diemdanh01", out User user))
            {
                // Balance taken before the claim; the reward is then checked as a difference from
                // it.
                long before = ClientConfigs.User.money;
                OpenMissions(world);
                var view = Object.FindObjectOfType<MissionBaoDanhContentView>();
                // A new user starts at day 0 of 7, and the first day's reward reads 1.000, with a
                // dot as the thousands separator.
                Assert.Equal("0/7 Ngày điểm danh", view.tvDayProgress.text);
                Assert.Equal("1.000", view.tvKimReceived.text);

                // The first claim moves the counter to 1/7, shows the success notification and
                // raises the client balance by 1000.
                world.Click("MissionBaoDanhContentView.receiveMission");
                world.Until(() => view.tvDayProgress.text == "1/7 Ngày điểm danh", "the day counted (mis 1)");
                Assert.Equal("Điểm danh ngày 1 thành công: +1.000 Ring", Notification());
                world.Until(() => ClientConfigs.User.money == before + 1000, "the reward on the screen (inf 0)");

                // A second claim on the same day is refused by a dialog, and the server balance
                // stays at before + 1000.
                world.Click("MissionBaoDanhContentView.receiveMission");
                world.Until(() => Dialog().StartsWith("Hôm nay đại gia đã điểm danh rồi"), "the second claim refused");
                Assert.Equal(before + 1000, world.Money(user));

                // Back to the games and to the missions again: the check-in page shows once more.
                world.Click("LobbyViewManager.SetContentActive 0");
                // The missions page is destroyed on leaving, so re-opening it must read the day
                // count back from the server.
                world.Run(2);
                Assert.Null(Object.FindObjectOfType<MissionBaoDanhContentView>());
                world.Click("BottomPanelView.OnBtnEventClicked");
                world.Until(() => Object.FindObjectOfType<MissionBaoDanhContentView>() != null, "the check-in page again");
                Assert.Equal("1/7 Ngày điểm danh", Object.FindObjectOfType<MissionBaoDanhContentView>().tvDayProgress.text);
            }
        }

        [Fact]
        public void CheckInDaysFollowOneAnotherAndStartAgainAfterAMissedDay()
        {
            var state = new State(1);
            var today = new DateTime(2024, 3, 1);
            // The clock is a closure over today, so moving today moves the server's date without
            // any waiting.
            state.Today = () => today;
            // A bare user starting at 0 money, so after one check-in the balance equals the day-1
            // reward of 1000.
            var user = new User { userId = "u1" };
            Assert.StartsWith("Điểm danh ngày 1 thành công", state.CheckIn(user));
            var refused = Assert.Throws<GameError>(() => state.CheckIn(user));
            Assert.StartsWith("Hôm nay đại gia đã điểm danh rồi", refused.Message);
            Assert.Equal(1000, user.money);

            // On the next day the streak continues: day 2, active_day 2, and the first two of the
            // seven days marked active.
            today = today.AddDays(1);
            Assert.StartsWith("Điểm danh ngày 2 thành công", state.CheckIn(user));
            Assert.Equal(2, state.CheckInInfo(user).active_day);
            Assert.Equal(new[] { 1, 1, 0, 0, 0, 0, 0 }, state.CheckInInfo(user).data.Select(d => d.active));

            // Skipping a whole day breaks the streak: active_day reads 0 before the next check-in,
            // which counts as day 1 again.
            today = today.AddDays(2);
            Assert.Equal(0, state.CheckInInfo(user).active_day);
            Assert.StartsWith("Điểm danh ngày 1 thành công", state.CheckIn(user));
            // Six more consecutive days complete the seven-day cycle.
            for (int day = 2; day <= 7; day++)
            {
                today = today.AddDays(1);
                Assert.StartsWith("Điểm danh ngày " + day + " thành công", state.CheckIn(user));
            }
            // After day 7 the streak already reads 0 on that same day, and the following day
            // starts again at day 1.
            Assert.Equal(0, state.CheckInInfo(user).active_day);
            today = today.AddDays(1);
            Assert.StartsWith("Điểm danh ngày 1 thành công", state.CheckIn(user));
        }

        [Fact]
        public void DailyMissionPointsBuyTheTierGiftsReachedOnce()
        {
            using (var world = LoggedIn("nhiemvu01", out User user))
            {
                // The check-in is made on the server directly, under its lock, so the day's points
                // include it before the page opens.
                lock (world.Server.Sync) world.Server.State.CheckIn(user);
                long money = world.Money(user);
                OpenMissions(world);
                world.Click("TabButtonManager.ShowContentWithIndex 1");
                var daily = Object.FindObjectOfType<MissionDailyContentView>();
                // With the check-in done the day shows 20 of 80 points, enough for the 20-point
                // tier and not the 40-point one.
                world.Until(() => daily.tvDayProgress.text == "20/80 điểm kèo ngày", "the day's points (mis 2)");
                Assert.Equal(new[] { "Đăng nhập game", "Điểm danh hàng ngày", "Nạp thẻ bất kỳ", "Share Facebook", "Mời bạn bè chơi game", "Chơi 10 ván bất kỳ" },
                    daily.listView.GetComponentsInChildren<DailyMissionItemView>().Select(i => i.title.text));

                // Selecting the 20-point tier fills the gift view that the claim button then acts
                // on.
                world.Click("MissionDailyContentView.OnPointSelected 20");
                Assert.Equal("20 điểm", daily.giftView.title.text);
                world.Click("GiftView.nhanClicked");
                // The gift pays 2000 Ring and 1000 Xu; only the Ring amount is compared with
                // money.
                world.Until(() => Notification() == "Nhận quà mốc 20 điểm thành công: +2.000 Ring, +1.000 Xu", "the 20-point gift (mis 6)");
                world.Until(() => ClientConfigs.User.money == money + 2000, "the gift on the screen (inf 0)");

                world.Click("MissionDailyContentView.OnPointSelected 40");
                world.Click("GiftView.nhanClicked");
                world.Until(() => Dialog() == "Đại gia chưa đủ 40 điểm để nhận quà", "the 40-point gift refused");

                // Each tier pays once per day, so the repeat is refused and the balance stays at
                // money + 2000.
                world.Click("MissionDailyContentView.OnPointSelected 20");
                world.Click("GiftView.nhanClicked");
                world.Until(() => Dialog() == "Đại gia đã nhận quà mốc 20 điểm hôm nay rồi", "the second claim refused");
                Assert.Equal(money + 2000, world.Money(user));
            }
        }

        [Fact]
        public void ASpinCountsForThePlayRoundsMission()
        {
            using (var world = LoggedIn("choivan01", out User user))
            {
                // The first click fetches the Mini Poker bundle and the second opens the room.
                world.Click("LobbyMainView.OnBtnMiniPokerClicked");
                world.Until(() => LobbyMainView.Instance.GamePKM.IsAvailable, "the Mini Poker bundle");
                world.Click("LobbyMainView.OnBtnMiniPokerClicked");
                world.Until(() => MiniPokerMainView.Instance != null && MiniPokerMainView.Instance.isCanPlayPush, "the Mini Poker room (pkm 2)");
                // One spin is played and the test goes straight to missions without waiting for
                // the spin's result.
                world.Click("MiniPokerMainView.OnBtnPlayClicked");
                OpenMissions(world);
                world.Click("TabButtonManager.ShowContentWithIndex 1");
                var daily = Object.FindObjectOfType<MissionDailyContentView>();
                // The play-rounds mission counts that single spin as 1 of 10.
                world.Until(() => daily.listView.GetComponentsInChildren<DailyMissionItemView>().Any(i => i.title.text == "Chơi 10 ván bất kỳ" && i.resultPoint.text == "1/10"), "the spin counted (mis 2)");
            }
        }

        [Fact]
        public void LifeTimeMissionPaysOnceWhenDone()
        {
            using (var world = LoggedIn("thanhtuu01", out User user))
            {
                long money = world.Money(user);
                OpenMissions(world);
                world.Click("TabButtonManager.ShowContentWithIndex 2");
                var life = Object.FindObjectOfType<LifeMissionContentView>();
                // Waits until all five life-time missions have arrived before reading the rows.
                world.Until(() => life.data.Count == 5, "the life-time missions (mis 3)");
                var rows = life.GetComponentsInChildren<LifeMissionItemView>();
                Assert.Equal("Tạo tài khoản chơi game", rows[0].title.text);
                // The third row's progress starts at 0 of 7.
                Assert.Equal("0/7", rows[2].tvPoint.text);

                // The clicked claim pays 5000 Ring; clicking again is refused as already claimed.
                world.Click("LifeMissionItemView.Nhan");
                world.Until(() => Notification() == "Nhận thưởng thành công: +5.000 Ring", "the reward (mis 5)");
                world.Until(() => ClientConfigs.User.money == money + 5000, "the reward on the screen (inf 0)");
                world.Click("LifeMissionItemView.Nhan");
                world.Until(() => Dialog() == "Đại gia đã nhận thưởng nhiệm vụ này rồi", "the second claim refused");

                // The second row is claimed through its handler directly and refused as
                // unfinished; the balance still holds only the single 5000 reward.
                rows[1].Nhan();
                world.Until(() => Dialog() == "Đại gia chưa hoàn thành nhiệm vụ này", "an unfinished mission refused");
                Assert.Equal(money + 5000, world.Money(user));
            }
        }
    }
}
