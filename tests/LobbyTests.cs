/*
 * Tests for lobby services, driven through the client's own view handlers against a GameServerHost
 * and checked by polling client state with World.Until. LoggedIn builds a Lobby world with a new
 * account, and its optional setup can change the User's fields. Tests send pushes with
 * Server.PushAll by service code and type, and change server data only while holding Server.Sync.
 * A few tests call State directly without any client. Peer opens a second raw TCP connection so a
 * test can act as another player.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Api.NOT;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network.CHA;
using Assets.Scripts.XocDia.Network.INF;
using Assets.Scripts.XocDia.Network.TML;
using GameServer;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using static Tests.World;

namespace Tests
{
    /// <summary>
    /// Lobby services: notices, news, events, mail, jackpots, leaderboards, chat, zodiac, agents,
    /// gift code, Facebook share, tol and the local buttons, through the views' own handlers against the
    /// server stand-in; plus the rules they rest on.
    /// </summary>
    public class LobbyTests
    {
        // ---- helpers ----

        /// <summary>A new account logged in from the Lobby through the login view.</summary>
        static World LoggedIn(out User user, string name = "daigia01", Action<User> setup = null)
        {
            // The setup callback lets a test give the new User starting values such as vip, level,
            // chd or money; the 1.5 seconds let the pushes that follow login arrive.
            var world = new World().InLobby();
            user = world.LogInAsNew(name, "matkhau1", "Đại gia " + name, setup);
            world.Run(1.5);
            return world;
        }

        static List<T> Active<T>() where T : Component
        {
            // FindObjectsOfType returns only active objects, so the counts are of items actually
            // shown.
            return Object.FindObjectsOfType<T>().ToList();
        }

        static List<T> Items<T>(Transform container) where T : Component
        {
            // Inactive children are not returned, so hidden list entries are not counted.
            return container.GetComponentsInChildren<T>().ToList();
        }

        static string Popup()
        {
            // Joins every text in the pop-up with a leading "|", e.g. "|Title|Body"; callers only
            // test with Contains.
            return Object.FindObjectOfType<DialogManager>().popupDialog.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).Aggregate("", (a, b) => a + "|" + b);
        }

        // ---- server notices ----

        [Fact]
        public void ServerNoticesShowTheirMessageTheGiftAndTheNewBalance()
        {
            using (var world = LoggedIn(out var user))
            {
                world.Server.PushAll("sys", 99, new ServerMessage { message = "Hệ thống bảo trì lúc 2h sáng" });
                world.Until(() => Popup().Contains("Hệ thống bảo trì lúc 2h sáng"), "the broadcast pop-up");

                // The gift's value of 5000 is expected to be shown with dot separators as "5.000".
                world.Server.PushAll("mis", 69, new GiftPush { message = "Quà tặng từ BQT", gift = new List<GiftObject> { new GiftObject { type = 0, value = 5000 } } });
                world.Until(() => Active<PopUpGift>().Any(p => p.title.text == "Quà tặng từ BQT" && p.txtGift.text == "5.000"), "the gift pop-up");

                // The balance is changed on the server under the lock, then the whole User is
                // pushed with inf/0.
                lock (world.Server.Sync) user.money = 123456;
                world.Server.PushAll("inf", 0, new INF0_Push { user = user });
                world.Until(() => ClientConfigs.User.money == 123456, "the pushed balance");
            }
        }

        [Fact]
        public void MaintenanceGreysListedTilesOnceAndClearsOnlyTheFinishedOnes()
        {
            using (var world = LoggedIn(out var user))
            {
                var lobby = LobbyMainView.Instance;
                world.Server.PushAll("sys", 10, new SYS10_Response { gameIds = new List<string> { "TXM" }, message = "Bảo trì" });
                // The first push uses "TXM" and the second "txm" and "pkm", yet the list ends up
                // with TaiXiu once, so game codes match without regard to case and a game already
                // listed is not added again.
                world.Server.PushAll("sys", 10, new SYS10_Response { gameIds = new List<string> { "txm", "pkm" }, message = "Bảo trì" });
                // Waiting for the poker tile means both pushes have been handled.
                world.Until(() => lobby.GamePKM.IsMaintenance, "the poker tile in maintenance");
                Assert.True(lobby.GameTXM.IsMaintenance && lobby.GameTXM.objBaoTri.activeSelf);
                Assert.False(lobby.GameVQMM.IsMaintenance);
                Assert.Equal(new[] { GameEnum.TaiXiu, GameEnum.PokerMini }, ServerConfigs.ListGameMaintenance);

                // sys/11 clears only the games it lists; poker stays under maintenance.
                world.Server.PushAll("sys", 11, new SYS11_Response { gameIds = new List<string> { "txm" } });
                world.Until(() => !lobby.GameTXM.IsMaintenance, "the tai xiu tile back");
                Assert.False(lobby.GameTXM.objBaoTri.activeSelf);
                Assert.True(lobby.GamePKM.IsMaintenance);
                Assert.Equal(new[] { GameEnum.PokerMini }, ServerConfigs.ListGameMaintenance);
            }
        }

        [Fact]
        public void ForcedLogoutSignsOutAndReconnectsWithoutTheSession()
        {
            using (var world = LoggedIn(out var user))
            {
                world.Server.PushAll("sys", 3, new ServerMessage { message = "Tài khoản đã đăng nhập ở nơi khác" });
                // sys/3 signs the user out, and the stored sessionId is removed so the
                // reconnection does not resume the old session.
                world.Until(() => ClientConfigs.User == null, "the logout");
                Assert.Contains("Tài khoản đã đăng nhập ở nơi khác", Popup());
                Assert.False(PlayerPrefs.HasKey("sessionId"));
                // A client count of 1 means the old connection is gone and exactly one new one is
                // open.
                world.Until(() => NetworkProcessor.NetWorkState == NetWorkState.CONNECTED && world.Server.Clients().Count == 1, "the new connection");
                world.Run(1);
                Assert.False(LobbyMainView.Instance.loggedPanel.activeSelf);
            }
        }

        // ---- news ----

        [Fact]
        public void NewsTickerShowsTheServerNewsAndPushedLines()
        {
            using (var world = LoggedIn(out var user))
            {
                world.Until(() => LobbyMainView.Instance.LobbyNotification.notifiText.text.Contains("Chào mừng đại gia đến với Xóc Đĩa"), "the news");

                world.Server.PushAll("not", 1, new NotifyMessage { message = "Sự kiện nạp thẻ x2 tối nay", total = 4 });
                // A pushed line replaces the ticker text and is appended last to
                // ClientConfigs.NotifyMessage.
                world.Until(() => Notification() == "Sự kiện nạp thẻ x2 tối nay", "the pushed news");
                Assert.Equal("Sự kiện nạp thẻ x2 tối nay", ClientConfigs.NotifyMessage.Last().message);
            }
        }

        // ---- events ----

        [Fact]
        public void EventsAreCountedListedAndOpenTheirPage()
        {
            using (var world = LoggedIn(out var user))
            {
                // The badge shows the number of events the server reports after login.
                world.Until(() => LobbyMainView.Instance.newEventCount.text == "2", "the event badge");
                world.Click("LobbyMainView.OnBtnEventClicked");
                world.Until(() => Active<EventView>().Count == 1 && Items<EventItemView>(Active<EventView>()[0].eventContainer).Count == 2, "the event list");

                Items<EventItemView>(Active<EventView>()[0].eventContainer).First().OnEventClicked();
                var webView = GameObject.Find("WebView").GetComponent<UniWebView>();
                // Clicking an event loads its page from the server's HTTP port into the shared
                // UniWebView.
                Assert.Equal("http://" + world.Server.Address + ":" + world.Server.HttpPort + "/events/nap-the-lan-dau.html", webView.url);
            }
        }

        // ---- mail ----

        [Fact]
        public void MailIsReadAndItsGiftClaimedAndTheMoneyChanges()
        {
            using (var world = LoggedIn(out var user))
            {
                var lobby = LobbyMainView.Instance;
                // A new account starts with three unread mails, as the state test below also
                // checks.
                world.Until(() => lobby.newMailCount.text == "3" && lobby.objMailNotification.activeSelf, "the mail badge");

                world.Click("LobbyMainView.OnBtnEmailClicked");
                world.Until(() => Active<MailItemView>().Count == 2, "the system mails");
                world.Click("MailView.OnBtnMailPersonalClicked");
                // The personal tab holds one mail, and switching back shows the two system mails
                // again.
                world.Until(() => Active<MailItemView>().Select(m => m.txtMailTitle.text).SequenceEqual(new[] { "Quà đăng nhập" }), "the personal mail");
                world.Click("MailView.OnBtnMailSystemClicked");
                world.Until(() => Active<MailItemView>().Count == 2, "the system mails again");

                Active<MailItemView>().Single(m => m.txtMailTitle.text == "Chào mừng tân thủ").OnMailClicked();
                // Opening a mail shows the detail page and closes the mail list.
                world.Until(() => Active<MailDetailView>().Count == 1 && !Active<MailView>().Any(), "the mail detail");
                var detail = Active<MailDetailView>().Single();
                Assert.StartsWith("Chào mừng tân thủ", detail.txtMailContent.text);
                // The detail shows the gold unformatted, while the claim message formats it as
                // "+10.000".
                Assert.Equal("+10000", detail.txtGold.text);
                Assert.True(detail.btnReceive.activeSelf);

                world.Click("MailDetailView.OnMailNhanClick");
                world.Until(() => ClientConfigs.User.money == State.StartMoney + 10000, "the new balance");
                world.Until(() => Notification() == "Nhận quà thành công: +10.000 Ring", "the claim message");
                // After a successful claim the receive button is hidden.
                Assert.False(detail.btnReceive.activeSelf);
                Assert.Contains(StringClass.FormatShortMoney(State.StartMoney + 10000), world.Player.Show("LobbyUserInfoView"));
                // Closing the list recounts the badge: the read mail no longer counts.
                world.Until(() => lobby.newMailCount.text == "2", "the badge after reading");
            }
        }

        [Fact]
        public void VipAndLevelListsMarkTheTiersReached()
        {
            using (var world = LoggedIn(out var user, setup: u => { u.vip = 2; u.level = 3; }))
            {
                world.Click("LobbyPopUpPersonal.OnBtnCaNhanClicked");
                world.Click("LobbyPopUpPersonal.OnBtnVIPClicked");
                world.Until(() => Active<VipItemView>().Count == 5, "the VIP tiers");
                // With vip 2 and level 3, two of the five VIP tiers and three of the ten level
                // tiers are marked as reached.
                Assert.Equal(2, Active<VipItemView>().Count(v => v.objActive.activeSelf));

                View<LevelView>();
                world.Until(() => Active<LevelItemView>().Count == 10, "the level tiers");
                Assert.Equal(3, Active<LevelItemView>().Count(v => v.objActive.activeSelf));
            }
        }

        [Fact]
        public void MailContentViewClaimsTheMailOfItsType()
        {
            using (var world = LoggedIn(out var user))
            {
                Mail gift;
                lock (world.Server.Sync) gift = world.Server.State.MailList(user, State.MailPersonal).Single();
                // The mail content view can be inactive, so each root object is searched with
                // includeInactive set to true.
                var content = SceneManager.GetActiveScene().GetRootGameObjects().Select(r => r.GetComponentInChildren<MailContentView>(true)).First(v => v != null);
                // The claim handler is private, so it is called through reflection with the
                // server's personal mail.
                typeof(MailContentView).GetMethod("OnNhanMailClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(content, new object[] { gift });
                // The personal mail pays 5000 into money_k and 100 EXP, not into money.
                world.Until(() => ClientConfigs.User.money_k == State.StartMoneyK + 5000, "the Xu of the personal mail");
                world.Until(() => Notification() == "Nhận quà thành công: +5.000 Xu, +100 EXP", "the claim message");
            }
        }

        [Fact]
        public void MailBadgeCountsUnreadSystemAndPersonalMailsAndAGiftIsClaimedOnce()
        {
            // Runs on a State alone, without a client or a network.
            var state = new State(1);
            var user = state.CreateAccount("daigia02", "matkhau1", "Hai", 0).User;
            Assert.Equal(3, state.UnreadMails(user));
            state.MailList(user, State.MailEvents).Single().status = 1;
            // Changing the event mail's status leaves the count at 3, so event mails do not take
            // part in the count.
            Assert.Equal(3, state.UnreadMails(user));
            var welcome = state.MailList(user, State.MailSystem).First();
            state.ClaimMail(user, welcome.id);
            // Claiming the welcome mail marks it read, which brings the count to 2, and credits
            // its 10000 to money.
            Assert.Equal(2, state.UnreadMails(user));
            Assert.Equal(State.StartMoney + 10000, user.money);

            // A second claim, a mail without a gift and an unknown id each throw GameError, and
            // none of them changes the balance.
            Assert.Equal("Quà trong thư đã được nhận", Assert.Throws<GameError>(() => state.ClaimMail(user, welcome.id)).Message);
            Assert.Equal("Thư không có quà", Assert.Throws<GameError>(() => state.ClaimMail(user, state.MailList(user, State.MailSystem).Last().id)).Message);
            Assert.Equal("Thư không tồn tại", Assert.Throws<GameError>(() => state.ClaimMail(user, "M999")).Message);
            Assert.Equal(State.StartMoney + 10000, user.money);
        }

        // ---- jackpots ----

        [Fact]
        public void JackpotValuesArriveAndGrowWithThePush()
        {
            using (var world = LoggedIn(out var user))
            {
                long first = 0;
                // Waits until both the slot pot "0" and the "pkm" game pot have arrived.
                world.Until(() => ClientConfigs.PotData.SlotMachinePots.ContainsKey("0") && ClientConfigs.PotData.GamePots.ContainsKey("pkm"), "the pots");
                lock (world.Server.Sync)
                {
                    Assert.Equal(world.Server.State.Pots().Single(p => p.gameId == "slo" && p.subGameId == "0").money, ClientConfigs.PotData.SlotMachinePots["0"].money);
                    // Keeps the third "pkm" value so a later push can be compared with it.
                    first = ClientConfigs.PotData.GamePots["pkm"].money[2];
                    // Makes the server push pots every second; the following Until is given a
                    // limit of 10.
                    world.Server.State.PotPushSeconds = 1;
                }
                world.Until(() => ClientConfigs.PotData.GamePots["pkm"].money[2] > first, "a bigger pot", 10);
            }
        }

        // ---- leaderboards ----

        [Fact]
        public void LeaderboardRanksTheAccountsByMoney()
        {
            // With this user at 5,000,000 and the two new accounts at 9,000,000 and 10, the
            // expected order is the rich one, this user, then the poor one.
            using (var world = LoggedIn(out var user, setup: u => u.money = 5000000))
            {
                lock (world.Server.Sync)
                {
                    world.Server.State.CreateAccount("daigia03", "matkhau1", "Người Giàu", 0).User.money = 9000000;
                    world.Server.State.CreateAccount("daigia04", "matkhau1", "Người Nghèo", 0).User.money = 10;
                }
                world.Click("TopHonorView.ShowTopHonorByGameId pkm");
                world.Until(() => Active<TopHonorsPlayerItemView>().Count == 3, "the leaderboard");
                Assert.Equal(new[] { "Người Giàu", "Đại gia daigia01", "Người Nghèo" }, Active<TopHonorsPlayerItemView>().Select(r => r.PlayerName.text));
                Assert.Equal("9.000.000", Active<TopHonorsPlayerItemView>().First().WinMoney.text);

                lock (world.Server.Sync)
                {
                    // The honor is added under "PKM" and found under "pkm", so game ids match
                    // without regard to case; the honors list is separate from the money ranking,
                    // whose first entry is still the richest account.
                    world.Server.State.AddHonor("PKM", "Người Nghèo", 700000, "Nổ hũ");
                    Assert.Equal("Người Nghèo", world.Server.State.TopHonors("pkm", 10).Single().displayName);
                    Assert.Equal("Người Giàu", world.Server.State.TopPlayers(10).First().user.displayName);
                }
            }
        }

        // ---- chat ----

        [Fact]
        public void ChatLineGoesToTheOtherPlayerAndTheirsComesBack()
        {
            using (var world = LoggedIn(out var user))
            using (var other = new Peer(world.Server, "daigia05"))
            {
                world.Player.TypeText("LobbyChatView.tbChat Chào cả nhà", null);
                world.Click("LobbyChatView.OnBtnSendChatClicked");
                world.Until(() => other.Received.Any(p => p.Code == "CHA"), "the line at the other player");
                // Content holds a ResponseObject whose data field is itself the JSON of a
                // CHA0_Push, so it is deserialized twice.
                var line = JsonConvert.DeserializeObject<CHA0_Push>(JsonConvert.DeserializeObject<ResponseObject>(other.Received.First(p => p.Code == "CHA").Content).data);
                Assert.Equal("Chào cả nhà", line.message);
                Assert.Equal("Đại gia daigia01", line.displayName);
                Assert.Equal(696969, line.roomId);

                other.Send("CHA", 0, new CHA0_Request { roomId = 696969, userId = other.User.userId, message = "Chào đại gia" });
                // The lobby chat holds two lines at the end: this player's line first and the
                // other player's reply last.
                world.Until(() => Active<MiniGameChatItem>().Count == 2, "both lines in the lobby chat");
                Assert.Contains("Chào đại gia", Active<MiniGameChatItem>().Last().txtMessage.text);
                Assert.Contains("Chào cả nhà", Active<MiniGameChatItem>().First().txtMessage.text);
            }
        }

        /// <summary>A second player: a plain connection logged in on the server.</summary>
        sealed class Peer : IDisposable
        {
            readonly TcpClient tcp = new TcpClient();
            public readonly ConcurrentQueue<MessagePacket> Received = new ConcurrentQueue<MessagePacket>();
            public readonly User User;

            /// <summary>
            /// Records the existing client ids and then polls up to 200 times at 10 ms intervals
            /// for the session that appeared with this connection; an account is then created and
            /// its session opened on that connection under Server.Sync.
            /// </summary>
            public Peer(GameServerHost server, string name)
            {
                var before = server.Clients().Select(c => c.Id).ToList();
                tcp.Connect(IPAddress.Loopback, server.Port);
                ClientSession session = null;
                for (int i = 0; i < 200 && session == null; i++, Thread.Sleep(10)) session = server.Clients().FirstOrDefault(c => !before.Contains(c.Id));
                lock (server.Sync)
                {
                    User = server.State.CreateAccount(name, "matkhau1", "Đại gia " + name, 0).User;
                    session.SessionId = server.State.OpenSession(User);
                }
                // A background thread reads frames until ReadFrame returns null and queues each
                // unpacked packet; any exception, such as the one raised when Dispose closes the
                // socket, just ends the loop.
                new Thread(() =>
                {
                    try
                    {
                        byte[] body;
                        while ((body = MessagePacket.ReadFrame(tcp.GetStream())) != null) Received.Enqueue(MessagePacket.Unpack(body, null));
                    }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
            }

            public void Send(string code, int type, object request)
            {
                // The request is serialized to JSON as the packet's Content and framed with Pack
                // before it is written to the socket.
                var frame = new MessagePacket { Code = code, Type = type, senderid = 7, Content = JsonConvert.SerializeObject(request) }.Pack(null);
                tcp.GetStream().Write(frame, 0, frame.Length);
            }

            public void Dispose() { tcp.Close(); }
        }

        // ---- zodiac ----

        [Fact]
        public void ZodiacOpensAtLoginAndSpinsOnceADay()
        {
            // With chd set to 1, the zodiac page opens by itself after login.
            using (var world = LoggedIn(out var user, setup: u => u.chd = 1))
            {
                world.Until(() => Active<ZodiacView>().Count == 1, "the zodiac page");
                world.Click("ZodiacView.OnBtnSpinClicked");
                var zodiac = LobbyMainView.Instance.zodiacPage;
                world.Until(() => zodiac.txtResult.text != "", "the spin result");
                long money, moneyK;
                lock (world.Server.Sync)
                {
                    Assert.False(world.Server.State.CanSpinZodiac(user));
                    money = user.money;
                    moneyK = user.money_k;
                }
                // Adds the gains in both currencies, so +3000 money and no change in money_k gives
                // 3000; a result of zero means the prize was EXP only.
                long won = money - State.StartMoney + moneyK - State.StartMoneyK;
                Assert.True(won > 0 || zodiac.txtResult.text.Contains("EXP"));
                if (won > 0) Assert.StartsWith("+" + StringClass.FormatFormMoney(won), zodiac.txtResult.text);
                world.Until(() => ClientConfigs.User.money == money && ClientConfigs.User.money_k == moneyK, "the prize in the balance");
                // The page closes by itself; the wait limit here is 30.
                world.Until(() => !zodiac.gameObject.activeSelf, "the page closing", 30);

                lock (world.Server.Sync)
                {
                    Assert.Equal("Hôm nay đại gia đã quay rồi, mời quay lại vào ngày mai", Assert.Throws<GameError>(() => world.Server.State.SpinZodiac(user)).Message);
                    // Today supplies the server's date, so moving it one day ahead lets the same
                    // user spin again.
                    world.Server.State.Today = () => DateTime.Now.Date.AddDays(1);
                    Assert.True(world.Server.State.CanSpinZodiac(user));
                }
            }
        }

        // ---- agents ----

        [Fact]
        public void AgentsAreListedByLocation()
        {
            using (var world = LoggedIn(out var user))
            {
                // As CashInViewManager.ShowPageDL opens it.
                View<DLView>().thisPage.ShowPage();
                world.Until(() => Active<DLItemView>().Count == 2, "the agents of location 0");
                // The argument selects location 1, which has a single agent.
                world.Click("DLView.OnBtnDLClicked 1");
                world.Until(() => Active<DLItemView>().Count == 1, "the agents of location 1");
                Assert.Equal("Đại lý Đà Nẵng\nSĐT: 0905000001", Active<DLItemView>().Single().txtDLContent.text);
            }
        }

        // ---- gift code ----

        [Fact]
        public void GiftCodeWorksOnceThenIsRefused()
        {
            using (var world = LoggedIn(out var user))
            {
                world.Click("LobbyPopUpPersonal.OnBtnGiftCodeClicked");
                // A code of only spaces is refused at once, since the pop-up is checked without
                // waiting for the server.
                world.Player.TypeText("GiftCodeView.tbGift   ", null);
                world.Click("GiftCodeView.OnBtnSendClicked");
                Assert.Contains("Gift code không được để trống", Popup());

                world.Player.TypeText("GiftCodeView.tbGift tanthu", null);
                world.Click("GiftCodeView.OnBtnSendClicked");
                world.Until(() => Popup().Contains("Nạp GiftCode thành công"), "the success pop-up");
                world.Until(() => ClientConfigs.User.money == State.StartMoney + 10000, "the gift in the balance");

                // Sending the same code again is refused by the server, and the balance stays
                // where it was.
                world.Click("GiftCodeView.OnBtnSendClicked");
                world.Until(() => Popup().Contains("Mã quà tặng đã được sử dụng"), "the refusal");
                Assert.Equal(State.StartMoney + 10000, ClientConfigs.User.money);
            }
        }

        // ---- Facebook share ----

        [Fact]
        public void FacebookSharePaysOncePerDay()
        {
            using (var world = LoggedIn(out var user))
            {
                View<UserInviteView>();
                world.Click("UserInviteView.OnBtnShareClicked");
                world.Until(() => Popup().Contains("Chia sẻ thành công"), "the share message");
                world.Until(() => ClientConfigs.User.money == State.StartMoney + 2000, "the share reward");

                // Hiding the first dialog means the second wait sees a new pop-up rather than the
                // old one.
                DialogManager.HideDialog();
                world.Run(0.5);
                world.Click("UserInviteView.OnBtnShareClicked");
                world.Until(() => Popup().Contains("Chia sẻ thành công"), "the second share message");
                world.Run(0.5);
                // The second share still shows the success message but pays nothing.
                Assert.Equal(State.StartMoney + 2000, ClientConfigs.User.money);
            }
        }

        // ---- tol ----

        [Fact]
        public void TolButtonIsAnswered()
        {
            using (var world = LoggedIn(out var user))
            {
                var lines = new ConcurrentQueue<string>();
                var log = world.Server.Log;
                // Wraps the server's log callback, keeps the original so lines are still logged,
                // and copies each line for the check below.
                world.Server.Log = line => { lines.Enqueue(line); log(line); };
                world.Click("TolView.OnBtnClick");
                world.Until(() => lines.Any(l => l.Contains("[send #") && l.Contains("tol/0") && l.Contains("\"status\":true")), "the tol reply");
            }
        }

        // ---- local buttons ----

        [Fact]
        public void LocalButtonsKeepTheSoundChoiceAndPrintTheirLinks()
        {
            using (var world = LoggedIn(out var user))
            {
                var lobby = LobbyMainView.Instance;
                world.Click("LobbyMainView.OnBtnSoundClicked");
                // The default of -1 tells a missing key apart from a stored 0.
                Assert.Equal(0, PlayerPrefs.GetInt("MasterAudio", -1));
                Assert.True(lobby.IconSoundOff.activeSelf && !lobby.IconSoundOn.activeSelf);
                world.Click("LobbyMainView.OnBtnSoundClicked");
                Assert.Equal(1, PlayerPrefs.GetInt("MasterAudio", -1));

                // The hotline and the links are checked in the text printed while each click runs.
                Assert.Contains("tel://+8419006868", Printed(() => world.Click("LobbyMainView.OnBtnHotLineClicked")));
                Assert.Contains("OpenURL: " + world.Server.Settings.FacebookLink, Printed(() => world.Click("LobbyMainView.OnBtnCSKHClicked")));
                Assert.Contains("OpenURL: " + ServerConfigs.OTPLink, Printed(() => world.Click("LobbyMainView.OnBtnOTPClicked")));

                var help = View<HelpView>();
                world.Click("HelpView.OnBtnNextClicked");
                world.Click("HelpView.OnBtnNextClicked");
                world.Click("HelpView.OnBtnNextClicked");
                // Three Next clicks end at "3/3", so the last page does not go any further; one
                // Previous click then gives "2/3".
                Assert.Equal("3/3", help.textPage.text);
                world.Click("HelpView.OnBtnPreviousClicked");
                Assert.Equal("2/3", help.textPage.text);
                Assert.Contains("Khiêu Chiến Cướp Cái", help.textContent.text);
            }
        }
    }
}
