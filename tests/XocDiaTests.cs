using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.CRT;
using Assets.Scripts.XocDia.Views.Lobby;
using ENet.Utilities;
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
    /// Xoc Dia jobs (pick a room, the table, bets and the round, seats and dealer, invitations, chat, leaving,
    /// history) through the views' own handlers against the server stand-in, with a second player on a plain
    /// connection of its own; the tests move the round step by step.
    /// </summary>
    public class XocDiaTests
    {
        /// <summary>A second player: its own connection to the server, logged in, requests and pushes as JSON.</summary>
        sealed class OtherPlayer : IDisposable
        {
            /// <summary>
            /// The socket for this player alone; the constructor does the key exchange and login
            /// before any test uses it.
            /// </summary>
            readonly TcpClient tcp;
            readonly NetworkStream stream;
            /// <summary>
            /// This player's session key, sent to the server encrypted with RSA during the
            /// handshake; every later frame is packed and unpacked with it.
            /// </summary>
            readonly string key = MessagePacket.GenerateKeyCrypto();
            /// <summary>
            /// Filled by the reader thread and emptied by Wait; every access locks the list itself.
            /// </summary>
            readonly List<MessagePacket> received = new List<MessagePacket>();
            /// <summary>
            /// Seeds the sender ids for requests, so each reply can be matched to its request.
            /// </summary>
            int nextSender = 1;
            public readonly User User;

            public OtherPlayer(GameServerHost server, User user)
            {
                // Waiting runs the game's frames, so the game sends and hears meanwhile.
                User = user;
                tcp = new TcpClient(server.Address, server.Port);
                stream = tcp.GetStream();
                // The first frame arrives before any session key exists, so it is unpacked with a
                // null key; its data holds the e and n that encrypt the client key.
                var crt = JsonConvert.DeserializeObject<CRT0_Push>(Data(MessagePacket.Unpack(MessagePacket.ReadFrame(stream), null)).data);
                string clientKey = new ENet.Utilities.RSA(BigIntFactory.Create(crt.e), 0, BigIntFactory.Create(crt.n)).encrypt(Encoding.UTF8.GetBytes(key));
                // Sender 99 lies outside the 101-and-up range that Request uses.
                Write("CRT", 0, 99, new { clientkey = clientKey });
                // Reads and discards the handshake reply here, before the reader thread starts, so
                // two readers never share the stream and the reply never lands in received.
                MessagePacket.Unpack(MessagePacket.ReadFrame(stream), key);
                new Thread(Read) { IsBackground = true }.Start();
                // The first Request: nextSender goes from 1 to 2, so it uses sender 102, and it
                // blocks until the login reply comes back.
                Request("lgi", 7, new { sessionId = user.sessionId });
            }

            /// <summary>
            /// Every reply and push carries a ResponseObject JSON in its content, with status, data
            /// (itself a JSON string) and error.
            /// </summary>
            static ResponseObject Data(MessagePacket packet) { return JsonConvert.DeserializeObject<ResponseObject>(packet.Content); }

            void Write(string code, int type, int sender, object body)
            {
                var packet = new MessagePacket { Code = code, Type = type, senderid = sender, Content = JsonConvert.SerializeObject(body) };
                byte[] frame = packet.Pack(key);
                stream.Write(frame, 0, frame.Length);
            }

            /// <summary>
            /// Runs on a background thread until ReadFrame returns null at end of stream. Any
            /// exception, such as the ones after Dispose closes the socket, ends the loop without a
            /// report.
            /// </summary>
            void Read()
            {
                try
                {
                    byte[] body;
                    while ((body = MessagePacket.ReadFrame(stream)) != null)
                    {
                        var packet = MessagePacket.Unpack(body, key);
                        lock (received) received.Add(packet);
                    }
                }
                catch (Exception) { }
            }

            /// <summary>
            /// Polls for up to 20 seconds of real time. It takes out the first matching packet, so
            /// each packet is consumed only once, and it ticks the engine between polls so the
            /// in-process game keeps running.
            /// </summary>
            MessagePacket Wait(Func<MessagePacket, bool> match, string what)
            {
                var end = DateTime.UtcNow.AddSeconds(20);
                while (DateTime.UtcNow < end)
                {
                    lock (received)
                    {
                        var packet = received.FirstOrDefault(match);
                        if (packet != null)
                        {
                            received.Remove(packet);
                            return packet;
                        }
                    }
                    EngineHost.Tick(0.02f);
                    Thread.Sleep(1);
                }
                throw new TimeoutException("the other player waited for " + what);
            }

            /// <summary>Sends a request; the reply (status, data or error).</summary>
            public ResponseObject Request(string code, int type, object body)
            {
                // Interlocked keeps ids unique even if called from more than one thread; adding
                // 100 keeps them clear of 0, which marks a push, and of the handshake's 99.
                int sender = Interlocked.Increment(ref nextSender) + 100;
                Write(code, type, sender, body);
                return Data(Wait(p => p.senderid == sender, code + " " + type));
            }

            public T Request<T>(string code, int type, object body)
            {
                ResponseObject response = Request(code, type, body);
                // Fails the test on a false status, with the server's error message, if there is
                // one, in the failure text.
                Assert.True(response.status, code + " " + type + ": " + (response.error == null ? "" : response.error.message));
                // The payload sits in data as a second JSON layer, so it is deserialized again
                // into T.
                return JsonConvert.DeserializeObject<T>(response.data);
            }

            /// <summary>The next push of that code and type (any earlier ones are skipped).</summary>
            public T Push<T>(string code, int type, Func<T, bool> match = null)
            {
                // Pushes carry sender 0 and are matched by Command. A push of this command that
                // fails match is already removed by Wait and so is dropped, while pushes of other
                // commands stay queued.
                string command = MessagePacket.BuildCommand(code, type);
                while (true)
                {
                    var packet = Wait(p => p.senderid == 0 && p.Command == command, command);
                    T data = JsonConvert.DeserializeObject<T>(Data(packet).data);
                    if (match == null || match(data)) return data;
                }
            }

            /// <summary>
            /// Closing the client makes the reader thread's ReadFrame fail, which ends that thread.
            /// </summary>
            public void Dispose() { tcp.Close(); }
        }

        /// <summary>
        /// The table's bet level in these tests, shown as "1.000" in the bet list and the
        /// invitation text; Other joins with the same odds so both players reach the same room.
        /// </summary>
        const long Odds = 1000;

        /// <summary>A new account with its session open on the server.</summary>
        static User NewUser(World world, string name, long money = 100000)
        {
            // Every test account shares this password. Setup runs under the server's lock, inside
            // World.NewUser, and sets the money and opens the session whose sessionId OtherPlayer
            // logs in with.
            return world.NewUser(name, "matkhau123", name, user =>
            {
                user.money = money;
                world.Server.State.OpenSession(user);
            });
        }

        /// <summary>A client in the lobby, logged in with the login form as a new user; rounds wait for the test to move them.</summary>
        static World InLobby(string name, out User user, long money = 100000)
        {
            // Gives nine round steps a 1000-second timer each, so only StepTo and NextStep move
            // the round during a test.
            var server = World.StartServer(s => s.XocDiaStepSeconds = Enumerable.Repeat(1000.0, 9).ToArray());
            // Silences the server's log lines.
            server.Log = line => { };
            var world = new World(server).InLobby();
            user = NewUser(world, name, money);
            world.LogIn(name, "matkhau123");
            // Half a second of frames lets the lobby load what follows the login before the test
            // clicks anything.
            world.Run(0.5);
            return world;
        }

        /// <summary>Picks the bet in the lobby's bet list and waits for the table.</summary>
        static void PickBet(World world, long bet)
        {
            // Opens the bet list the same way the lobby tile does, waits for one view per entry in
            // State.XocDiaBetLevels, and clicks the one whose short money text matches bet.
            Object.FindObjectOfType<LobbyMainView>().lobbyRoomView.ShowDialog();
            world.Until(() => Object.FindObjectsOfType<RoomByBetView>().Length == State.XocDiaBetLevels.Length, "the bet list (rol 1)");
            Object.FindObjectsOfType<RoomByBetView>().First(v => v.txtMoney.text == StringClass.FormatShortMoney(bet)).OnRoomClicked();
        }

        static World AtTable(string name, out User user, long money = 100000)
        {
            var world = InLobby(name, out user, money);
            PickBet(world, Odds);
            // All three must hold: the table view exists, a room id has been given, and the active
            // scene is "XocDia".
            world.Until(() => XocDiaMainView.Instance != null && ClientConfigs.RoomId > 0 && SceneManager.GetActiveScene().name == "XocDia", "the table (rom 0)");
            world.Run(0.5);
            return world;
        }

        static XocDiaRoom Room(World world)
        {
            // Returns the live room object, so reads taken later outside the lock still see the
            // server's changes.
            lock (world.Server.Sync) return world.Server.State.XocDiaRooms[ClientConfigs.RoomId];
        }

        /// <summary>Moves the table's round to that step, as its timer would.</summary>
        static void StepTo(World world, int step)
        {
            // Calls XocDiaNextStep until the server reaches step, giving up after 12 calls; from
            // step 8, for example, a single call reaches 0. The assertion then fails if the step
            // was never reached, and Until waits for the client's currentStep to match.
            var room = Room(world);
            for (int i = 0; i < 12 && Room(world).Step != step; i++)
            {
                lock (world.Server.Sync) world.Server.State.XocDiaNextStep(room, DateTime.UtcNow);
            }
            Assert.Equal(step, room.Step);
            world.Until(() => XocDiaGameManager.Instance.currentStep != null && XocDiaGameManager.Instance.currentStep.index == step, "step " + step);
            world.Run(0.3);
        }

        /// <summary>One step of the table's round, without waiting for the client.</summary>
        static void NextStep(World world)
        {
            // Leaves waiting to the caller, for cases where the client's reaction is a dialog or a
            // scene change instead of a step.
            lock (world.Server.Sync) world.Server.State.XocDiaNextStep(Room(world), DateTime.UtcNow);
        }

        /// <summary>A second player logged in on its own connection; in the table of that bet when atTable.</summary>
        static OtherPlayer Other(World world, string name, bool atTable = true)
        {
            var other = new OtherPlayer(world.Server, NewUser(world, name));
            // Sends the same "rom" 0 body, with odds, moneyType 0 and gameId "XDG", so the second
            // player lands in the room the client picks; the first test asserts this.
            if (atTable) other.Request<XocDiaGamePlayInfo>("rom", 0, new { odds = Odds, moneyType = 0, gameId = "XDG" });
            return other;
        }

        static object InRoom(object extra = null)
        {
            // Puts roomId from ClientConfigs first, then copies each public property of extra;
            // InRoom(new { slotId = 1 }) gives the keys roomId and slotId.
            var body = new Dictionary<string, object> { ["roomId"] = ClientConfigs.RoomId };
            if (extra != null) foreach (var p in extra.GetType().GetProperties()) body[p.Name] = p.GetValue(extra);
            return body;
        }

        // ---- pick a room and enter the table ----

        [Fact]
        public void PickARoomAndEnterTheTable()
        {
            using (var world = InLobby("anh_xd", out User user))
            using (var other = Other(world, "binh_xd"))
            {
                // The bet list that the lobby's Xoc Dia tile opens (rol 1); a bet beyond a tenth of the money
                // offers the cash-in.
                Object.FindObjectOfType<LobbyMainView>().lobbyRoomView.ShowDialog();
                world.Until(() => Object.FindObjectsOfType<RoomByBetView>().Length == State.XocDiaBetLevels.Length, "the bet list (rol 1)");
                // The 50.000 bet is the one the test expects to be refused, with the client
                // holding 100.000.
                Object.FindObjectsOfType<RoomByBetView>().First(v => v.txtMoney.text == StringClass.FormatShortMoney(50000)).OnRoomClicked();
                Assert.Equal(string.Format(GameMessage.NotEnoughMoneyToGoRoom, "400.000"), Dialog());
                // Cancel closes the pop-up without going to the cash-in, which leaves the lobby's
                // room list in view.
                Object.FindObjectOfType<DialogManager>().popupDialog.OnBtnCancelClicked();

                // The lobby list (lbl 0) and the room list of its first lobby (rol 0): a room of bet 1.000.
                world.Until(() => Object.FindObjectsOfType<RoomItemView>().Length == State.XocDiaBetLevels.Length, "the room list (rol 0)");
                Assert.Equal("Kim", Object.FindObjectOfType<LobbyItemView>().itemTitle.text);
                Object.FindObjectsOfType<RoomItemView>().First(r => r.txtBet.text == "1000").OnRoomItemClicked();
                world.Until(() => XocDiaMainView.Instance != null && ClientConfigs.RoomId > 0, "the table (rom 0)");
                world.Run(0.5);

                // The other player sat first; the new one takes the next seat and both see each other.
                var main = XocDiaMainView.Instance;
                Assert.Equal(Room(world).Id, other.User.roomId);
                // Seat 1 goes to the player who sat first and seat 2 to the client, while seat 0
                // stays free; later tests take seat 0 as dealer.
                Assert.Equal("binh_xd", main.lstSeat[1].txtUsername.text);
                Assert.Equal("anh_xd", main.lstSeat[2].txtUsername.text);
                Assert.Equal(UserStage.SEAT, ClientConfigs.Stage);
                Assert.Equal("100.000", XocDiaBottomView.Instance.txtMoney.text);
                Assert.Equal("0", main.lstSlot[0].txtTotalMoney.text);
                // The other player is told of the newcomer by an "XDG" 0 push that carries the
                // client's user id.
                Assert.Equal(user.userId, other.Push<RoomPlayer>("XDG", 0).player.userId);

                // Back to the table after a new login (rom 2): same room, same seat.
                ClientConfigs.IsReconnected = true;
                // With IsReconnected set, reloading the scene follows the rejoin path. The wait
                // needs a new main view and the flag to be cleared again.
                main.SwitchScene("XocDia");
                world.Until(() => XocDiaMainView.Instance != main && XocDiaMainView.Instance != null && !ClientConfigs.IsReconnected, "the table again (rom 2)");
                world.Run(0.5);
                // The same user comes back to seat 2, and ODDS is set again from the room.
                Assert.Equal(user.userId, XocDiaMainView.Instance.lstSeat[2].player.userId);
                Assert.Equal(Odds, ClientConfigs.ODDS);
            }
        }

        [Fact]
        public void ARoomOfTheKimKhoaLobbyEntersATableOfItsMoneyType()
        {
            using (var world = InLobby("khoa_xd", out User user))
            {
                // The last table was a Kim one (and is left); the room picked is in the Kim khoá lobby.
                ClientConfigs.BetType = ClientConfigs.RoomId = 0;
                world.Until(() => Object.FindObjectsOfType<LobbyItemView>().Length == 2, "the lobby list (lbl 0)");
                Object.FindObjectsOfType<LobbyItemView>().Single(l => l.itemTitle.text == "Kim khoá").OnLobbyItemClicked();
                // room is a private field of the item view, read by reflection; the wait counts
                // only rooms of lobby "1", one for each bet level.
                world.Until(() => Object.FindObjectsOfType<RoomItemView>().Count(r => Field<Room>(r, "room").roomEntity.lobbyId == "1") == State.XocDiaBetLevels.Length, "the Kim khoá rooms (rol 0)");
                Object.FindObjectsOfType<RoomItemView>().First(r => r.txtBet.text == "1000").OnRoomItemClicked();
                world.Until(() => XocDiaMainView.Instance != null && ClientConfigs.RoomId > 0, "the table (rom 0)");
                // Both the server room and the client's BetType show money type 1 for a room of
                // this lobby.
                Assert.Equal(1, Room(world).MoneyType);
                Assert.Equal(1, ClientConfigs.BetType);
            }
        }

        // ---- bet, cancel, re-bet, double; the round ----

        [Fact]
        public void BetCancelDoubleRebetAndThePayOfTheRound()
        {
            using (var world = AtTable("chi_xd", out User user))
            using (var other = Other(world, "dung_xd"))
            {
                var bottom = XocDiaBottomView.Instance;
                // Slot 0 is the even side: a result with an even count of red sets "Chẵn" and the
                // time sheet's "C".
                var even = XocDiaMainView.Instance.lstSlot[0];
                // Step 2 is the only step that takes bets, as the last test shows with a refusal
                // at step 0.
                StepTo(world, 2);
                Assert.Equal(Steps.Bet, XocDiaMainView.Instance.CurrentStep);
                Assert.Equal("Đặt cược", XocDiaMainView.Instance.txtStep.text);

                // Chip index 1 here, which the next wait shows to place 5.000.
                bottom.OnSelectedBet(1);
                even.OnSlotClicked();
                world.Until(() => bottom.txtCurrentBet.text == "5.000", "the bet (XDG 3)");
                // The client takes the stake off its shown money at once: 100.000 minus 5.000 is
                // 95.000.
                Assert.Equal("95.000", bottom.txtMoney.text);
                Assert.Equal(5000, other.Push<Bet>("XDG", 3).bet);

                // 10.000 on slot 1 (odd), sent through the other player's own connection.
                other.Request<Bet>("XDG", 3, InRoom(new { userId = other.User.userId, slotId = 1, bet = 10000L }));
                world.Until(() => XocDiaMainView.Instance.lstSlot[1].txtTotalMoney.text == "10.000", "the other player's bet (push XDG 3)");

                world.Click("XocDiaBottomView.OnBtnCancelClicked");
                // Cancel returns the whole 5.000 and clears the even total, while the other's
                // 10.000 on odd stays.
                world.Until(() => bottom.txtMoney.text == "100.000" && even.txtTotalMoney.text == "0", "the cancel (XDG 8)");
                Assert.Equal(user.userId, other.Push<CancelBetResponse>("XDG", 8).userId);

                even.OnSlotClicked();
                world.Until(() => bottom.txtCurrentBet.text == "5.000", "the bet again");
                world.Click("XocDiaBottomView.OnBtnDoubleBetClicked");
                // Doubling repeats the current 5.000, so the bet reaches 10.000 and the push lists
                // one bet of 5.000.
                world.Until(() => bottom.txtCurrentBet.text == "10.000", "the double (XDG 15)");
                Assert.Equal(5000, other.Push<MultiBet>("XDG", 15).bets.Single().bet);
                // On the server, 100.000 minus the 10.000 now on even leaves 90.000.
                Assert.Equal(90000, world.Money(user));

                StepTo(world, 3);
                Assert.Equal(Steps.Balance, XocDiaMainView.Instance.CurrentStep);
                StepTo(world, 7);
                var dices = Room(world).Dices;
                // A die equal to 1 counts as red. The parity of that count picks the result text
                // and the time sheet's "C" or "L".
                int red = dices.Count(d => d == 1);
                world.Until(() => XocDiaMainView.Instance.txtResult.text == (red % 2 == 0 ? "Chẵn" : "Lẻ") + " - " + red + " đỏ", "the dice (XDG 11)");
                Assert.Equal(dices, other.Push<DiceInfo>("XDG", 11).dices);
                Assert.Equal(red % 2 == 0 ? "C" : "L", bottom.TimeSheet.txtTimeSheet.text);

                StepTo(world, 8);
                // Each player has 10.000 on one side. The winner is paid its stake and an equal
                // win, so 90.000 + 20.000 = 110.000, and the loser stays at 90.000.
                long mine = 90000 + (red % 2 == 0 ? 20000 : 0), his = 90000 + (red % 2 == 1 ? 20000 : 0);
                world.Until(() => bottom.txtMoney.text == StringClass.FormatFormMoney(mine), "the pay (XDG 12)");
                Assert.Equal(mine, world.Money(user));
                Assert.Equal(mine, ClientConfigs.User.money);
                Assert.Equal(his, other.User.money);
                var pay = other.Push<PayResponse>("XDG", 12);
                // The push gives the client's net as +10.000 or -10.000, with no stake included.
                Assert.Equal(red % 2 == 0 ? 10000 : -10000, pay.players.Single(p => p.userId == user.userId).winMoney);

                // Next round: the last round's bets again, then bets up to the money; one more is refused.
                StepTo(world, 0);
                // Going back to step 0 clears the slot totals on the client.
                Assert.Equal("0", even.txtTotalMoney.text);
                StepTo(world, 2);
                // Re-bet places last round's 10.000 on even again.
                world.Click("XocDiaBottomView.OnBtnReBetClicked");
                world.Until(() => bottom.txtCurrentBet.text == "10.000", "the re-bet (XDG 15)");
                bottom.OnSelectedBet(3);
                // Chip index 3 bets 50.000 per click, as the wait inside shows. From 110.000 the
                // re-bet leaves 100.000 and two clicks leave 0; from 90.000 it leaves 80.000 and
                // one click leaves 30.000.
                while (ClientConfigs.User.money >= 50000)
                {
                    long before = ClientConfigs.User.money;
                    even.OnSlotClicked();
                    world.Until(() => ClientConfigs.User.money == before - 50000, "a bet of 50.000");
                }
                long left = ClientConfigs.User.money;
                // With less than 50.000 left, the next click only brings up the not-enough-money
                // dialog.
                even.OnSlotClicked();
                world.Run(0.3);
                Assert.Equal("Đại gia không đủ tiền để đặt cược", Dialog());
                world.DialogOk();
                world.Click("XocDiaBottomView.OnBtnDoubleBetClicked");
                world.Until(() => Dialog() == "Đại gia không đủ tiền để đặt cược" && Object.FindObjectOfType<PopupDialog>() != null, "the double refused (XDG 15)");
                // Neither the refused click nor the refused double took anything on the server.
                Assert.Equal(left, world.Money(user));
            }
        }

        // ---- seats, the dealer and the sold side ----

        [Fact]
        public void SitStandBecomeDealerAndSellASide()
        {
            using (var world = AtTable("giang_xd", out User user))
            using (var other = Other(world, "hoa_xd"))
            {
                var main = XocDiaMainView.Instance;
                world.Click("XocDiaMainView.OnBtnMenuClicked");
                world.Click("InGameMenuView.OnBtnStandUpClicked");
                // The stand-up asks for confirmation first, so OK has to be clicked.
                world.DialogOk();
                // The client held seat 1, having joined before the other player.
                world.Until(() => ClientConfigs.Stage == UserStage.VIEW && main.lstSeat[1].player == null, "the stand-up (XDG 5)");
                Assert.Equal(user.userId, other.Push<RoomPlayer>("XDG", 5).player.userId);
                world.Click("XocDiaMainView.OnBtnPlayerStandClicked");
                // Standing players are SeatViews that are not among lstSeat, and the client shows
                // up as one of them.
                world.Until(() => Object.FindObjectsOfType<SeatView>().Any(s => !main.lstSeat.Contains(s) && s.player != null && s.player.userId == user.userId), "the standing players (XDG 11)");

                world.Click("XocDiaMainView.OnBtnSitDownClicked");
                // Sitting down puts the client back in seat 1, and the other player's push
                // confirms seatId 1.
                world.Until(() => ClientConfigs.Stage == UserStage.SEAT && main.lstSeat[1].player != null, "the sit-down (XDG 4)");
                Assert.Equal(1, other.Push<RoomPlayer>("XDG", 4).player.seatId);

                // Seat 0: register as dealer; between rounds the seat is taken at once (XDG 6 to everyone).
                main.lstSeat[0].OnBtnSeatClicked();
                // Clicking the empty seat 0 offers the dealer's seat and asks for confirmation.
                Assert.Equal("Đại gia có muốn đăng ký làm cái không?", Dialog());
                world.DialogOk();
                world.Until(() => ClientConfigs.Stage == UserStage.MASTER && main.lstSeat[0].player != null, "the dealer's seat (XDG 10, XDG 6)");
                // The "XDG" 6 push shows the client's id in seat 0.
                Assert.Equal(user.userId, other.Push<XocDiaGamePlayInfo>("XDG", 6).seats[0].userId);

                world.Run(4);
                StepTo(world, 2);
                // The other player puts 10.000 on even, which the dealer's bar shows as the even
                // total.
                other.Request<Bet>("XDG", 3, InRoom(new { userId = other.User.userId, slotId = 0, bet = 10000L }));
                world.Until(() => XocDiaBottomView.Instance.txtCurrentBetEven.text == "10.000", "the even total on the dealer's bar");
                StepTo(world, 4);
                // Step 4 is the dealer's selling step; it comes only when a dealer is seated.
                Assert.Equal(Steps.MasterSell, main.CurrentStep);
                world.Click("XocDiaBottomView.OnBtnSellEvenClicked");
                world.Until(() => Notification() == "Đã bán cửa Chẵn", "the sale (XDG 9)");
                Assert.Equal(0, other.Push<Assets.Scripts.XocDia.Controllers.Entity.SellSlotResponse>("XDG", 9).slotId);
                // After the sale the other player is pushed step 5.
                Assert.Equal(5, other.Push<BuySlotStepPush>("XDG", 24).step.index);
                world.Run(4);

                var bought = other.Request<User>("XDG", 7, InRoom(new { slotId = 0, userId = other.User.userId }));
                // 100.000 minus the 10.000 bet and another 10.000 put up for the even side leaves
                // the buyer 80.000.
                Assert.Equal(80000, bought.money);
                // After the purchase the dealer is notified, and the open-bowl button shows.
                world.Until(() => Notification() == "hoa_xd đã mua cửa Chẵn" && main.btnOpenBowl.activeSelf, "the buyer (XDG 7) and the dealer's bowl");
                world.Click("XocDiaMainView.OnBtnOpenBowlClicked");
                // Opening the bowl moves the round on to step 7.
                world.Until(() => XocDiaGameManager.Instance.currentStep.index == 7, "the bowl opened (XDG 16)");
                StepTo(world, 8);
                world.Run(2);
                // The buyer pays or takes his own side: only the dealer's money is untouched.
                Assert.Equal(100000, world.Money(user));
                // The buyer's own bet lies on the side it bought, so its stake and what it put up
                // come back to 100.000 whatever the dice.
                Assert.Equal(100000, other.User.money);

                // A new round: the dealer short of money leaves seat 0 (sys 0), a seated player short of it stands (sys 2).
                lock (world.Server.Sync)
                {
                    // Set under the lock, so the round that starts at step 0 checks the dealer and
                    // the seated player against the new amounts.
                    user.money = 20000;
                    other.User.money = 5000;
                }
                StepTo(world, 0);
                world.Until(() => Dialog() == "Nhà cái không đủ tiền để tiếp tục làm cái, vui lòng nạp thêm." && ClientConfigs.Stage == UserStage.VIEW, "the dealer's cash-in notice (sys 0)");
                // The seated player's notice comes as a "sys" 2 push, while the dealer's comes as
                // a dialog on the client.
                Assert.Equal("Đại gia không đủ tiền để ngồi ghế, vui lòng nạp thêm.", other.Push<Assets.Scripts.XocDia.Controllers.PushApi.ServerMessage>("sys", 2).message);
                world.Until(() => main.lstSeat[0].player == null && main.lstSeat[1].player == null, "both seats emptied");
            }
        }

        // ---- invite a player / accept an invitation ----

        [Fact]
        public void InviteAPlayerAndAcceptAnInvitationToItsSeat()
        {
            using (var world = AtTable("khanh_xd", out User user))
            using (var other = Other(world, "linh_xd", atTable: false))
            {
                int room = ClientConfigs.RoomId;
                // Clicking the empty seat 3 while the other player is logged in but not at a table
                // sends it an invitation to that seat.
                XocDiaMainView.Instance.lstSeat[3].OnBtnSeatClicked();
                var invite = other.Push<Assets.Scripts.XocDia.Network.ROM.ROM3_Push>("rom", 3);
                Assert.Equal(room, invite.roomId);
                Assert.Equal(3, invite.seatId);
                // The message names the inviter's account, the room id and the bet.
                Assert.Equal("khanh_xd mời đại gia vào bàn " + room + " (cược 1.000)", invite.message);

                // Back in the lobby, the other player invites this one to seat 4 of its table.
                world.Click("XocDiaMainView.OnBtnMenuClicked");
                // Leaving the table asks for confirmation, which the DialogOk below answers.
                world.Click("InGameMenuView.OnBtnHomeClicked");
                world.DialogOk();
                world.Until(() => SceneManager.GetActiveScene().name == "Lobby" && LobbyViewManager.Instance != null, "the lobby");
                world.Run(0.5);
                // The other player first joins with the same bet level, then invites the client to
                // seat 4 of room.
                other.Request<XocDiaGamePlayInfo>("rom", 0, new { odds = Odds, moneyType = 0, gameId = "XDG" });
                other.Request("rom", 3, new { roomId = room, minBet = Odds, maxBet = 20 * Odds, moneyType = 0, gameId = "XDG", seatId = 4 });
                world.Until(() => Object.FindObjectOfType<DialogManager>() != null && Dialog() == "linh_xd mời đại gia vào bàn " + room + " (cược 1.000)", "the invitation (push rom 3)");
                // Accepting the invitation takes the client straight to seat 4 of the invited
                // room.
                world.DialogOk();
                world.Until(() => SceneManager.GetActiveScene().name == "XocDia" && XocDiaMainView.Instance != null && XocDiaMainView.Instance.lstSeat[4].player != null, "the invited seat (rom 4)");
                Assert.Equal(user.userId, XocDiaMainView.Instance.lstSeat[4].player.userId);
                Assert.Equal(room, ClientConfigs.RoomId);
            }
        }

        // ---- 45, 46. table chat, leave, being sent out ----

        [Fact]
        public void ChatLeaveAndBeingSentOut()
        {
            using (var world = AtTable("minh_xd", out User user))
            using (var other = Other(world, "nga_xd"))
            {
                world.Click("XocDiaMainView.OnBtnChatClicked");
                world.Run(0.5);
                // The chat line goes out through the chat view's own send method.
                Object.FindObjectOfType<ChatView>().SendChat("Chẵn đi!");
                // The other player hears the line as a "CHA" 0 push that carries the room id.
                var heard = other.Push<Assets.Scripts.XocDia.Network.CHA.CHA0_Push>("CHA", 0);
                Assert.Equal("Chẵn đi!", heard.message);
                Assert.Equal(ClientConfigs.RoomId, heard.roomId);
                other.Request("CHA", 0, InRoom(new { userId = other.User.userId, message = "Lẻ nhé" }));
                world.Until(() => Object.FindObjectsOfType<ChatPopupItem>().Any(c => c.txtMessage.text == "Lẻ nhé"), "the other's line (push CHA 0)");
                // The client's own line stays in the chat next to the other player's line.
                Assert.Contains(Object.FindObjectsOfType<ChatPopupItem>(), c => c.txtMessage.text == "Chẵn đi!");

                world.Click("XocDiaMainView.OnBtnMenuClicked");
                world.Click("InGameMenuView.OnBtnHomeClicked");
                // Leaving from the menu asks for confirmation before any request is sent.
                Assert.Equal("Đại gia có muốn rời khỏi bàn chơi?", Dialog());
                world.DialogOk();
                world.Until(() => SceneManager.GetActiveScene().name == "Lobby", "the lobby (rom 1)");
                Assert.Equal(user.userId, other.Push<RoomPlayer>("XDG", 1).player.userId);
                // The server has cleared the client's room.
                Assert.Equal(0, user.roomId);

                // Idle for a round: sent out (rom 6).
                world.Run(0.5);
                PickBet(world, Odds);
                world.Until(() => XocDiaMainView.Instance != null && ClientConfigs.RoomId > 0, "the table again");
                // With one idle round allowed, a round with no bet from the client gets it sent
                // out.
                lock (world.Server.Sync) world.Server.State.XocDiaIdleRounds = 1;
                StepTo(world, 8);
                // The step after 8 begins the next round, and that is where the client is sent
                // out.
                NextStep(world);
                world.Until(() => Dialog() == GameMessage.KickFromRoomPush, "the kick (rom 6)");
                world.DialogOk();
                world.Until(() => SceneManager.GetActiveScene().name == "Lobby", "the lobby after the kick");

                // Without the smallest chip's money: sent out of the game (sys 4).
                lock (world.Server.Sync) world.Server.State.XocDiaIdleRounds = 10;
                world.Run(0.5);
                PickBet(world, Odds);
                world.Until(() => XocDiaMainView.Instance != null && ClientConfigs.RoomId > 0, "the table once more");
                // 500 is set under the lock, so the next round start sees it.
                lock (world.Server.Sync) user.money = 500;
                StepTo(world, 8);
                NextStep(world);
                world.Until(() => Dialog() == "Đại gia không đủ tiền để tiếp tục chơi tại bàn này, vui lòng nạp thêm.", "sent out (sys 4)");
                world.DialogOk();
                world.Until(() => SceneManager.GetActiveScene().name == "Lobby", "the lobby after sys 4");
            }
        }

        // ---- play and dealer history ----

        [Fact]
        public void PlayAndDealerHistory()
        {
            // One round as a player, then one as dealer, then both history tabs.
            using (var world = AtTable("oanh_xd", out User user))
            using (var other = Other(world, "phuc_xd"))
            {
                var main = XocDiaMainView.Instance;
                StepTo(world, 2);
                // The default chip bets 1.000 on even.
                main.lstSlot[0].OnSlotClicked();
                world.Until(() => XocDiaBottomView.Instance.txtCurrentBet.text == "1.000", "the bet");
                StepTo(world, 8);
                // Read at step 8, when the dice are final.
                bool evenWon = Room(world).Dices.Count(d => d == 1) % 2 == 0;

                // The next round as dealer: the other player bets odd, the dealer keeps both sides and opens.
                StepTo(world, 0);
                // Seat 0 is taken at step 0, between rounds, so the client deals the next round.
                main.lstSeat[0].OnBtnSeatClicked();
                world.DialogOk();
                world.Until(() => ClientConfigs.Stage == UserStage.MASTER, "the dealer's seat");
                StepTo(world, 2);
                other.Request<Bet>("XDG", 3, InRoom(new { userId = other.User.userId, slotId = 1, bet = 5000L }));
                StepTo(world, 4);
                // Declining to sell keeps both sides with the dealer, and the open-bowl button
                // shows.
                world.Click("XocDiaBottomView.OnBtnCancelSellClicked");
                world.Until(() => main.btnOpenBowl.activeSelf, "the dealer's bowl (XDG 9 keeps both sides)");
                world.Click("XocDiaMainView.OnBtnOpenBowlClicked");
                world.Until(() => Room(world).Step == 7, "the bowl opened (XDG 16)");
                StepTo(world, 8);
                bool oddWon = Room(world).Dices.Count(d => d == 1) % 2 == 1;

                world.Click("XocDiaMainView.OnBtnHistoryClicked");
                world.Until(() => Object.FindObjectsOfType<HistoryItemView>().Length == 1, "the play history (HIS 0)");
                var row = Object.FindObjectOfType<HistoryItemView>();
                Assert.Equal("1.000", row.txtBetEven.text);
                // The play-history row shows the net for the round: +1.000 or -1.000 on the 1.000
                // bet.
                Assert.Equal(evenWon ? "1.000" : "-1.000", row.txtMoney.text);

                main.historyView.tgTabMasterHistory.isOn = true;
                world.Until(() => Object.FindObjectOfType<MasterHistoryView>() != null && Object.FindObjectOfType<MasterHistoryView>().GetComponentInChildren<HistoryItemView>() != null, "the dealer history (HIS 1)");
                row = Object.FindObjectOfType<MasterHistoryView>().GetComponentInChildren<HistoryItemView>();
                Assert.Equal("5.000", row.txtBetOdd.text);
                // Dealer history shows the other player's 5.000 on odd; the dealer loses 5.000
                // when odd wins and gains it otherwise.
                Assert.Equal(oddWon ? "-5.000" : "5.000", row.txtMoney.text);
                // Switching to the dealer tab takes the play-history view away.
                Assert.False(Object.FindObjectOfType<PlayHistoryView>() != null);
            }
        }

        // ---- the rules the jobs rest on ----

        [Fact]
        public void PayRuleByRedCoinsWithDealerBuyerAndHouse()
        {
            // Win slots follow the count of red coins: 0 gives {0, 2}, 1 gives {1, 4}, 2 gives
            // {0}, 3 gives {1, 5} and 4 gives {0, 3}. Slot 0 wins on every even count and slot 1
            // on every odd count.
            Assert.Equal(new[] { 0, 2 }, State.XocDiaWinSlots(new[] { 0, 0, 0, 0 }));
            Assert.Equal(new[] { 1, 4 }, State.XocDiaWinSlots(new[] { 0, 1, 0, 0 }));
            Assert.Equal(new[] { 0 }, State.XocDiaWinSlots(new[] { 1, 0, 1, 0 }));
            Assert.Equal(new[] { 1, 5 }, State.XocDiaWinSlots(new[] { 1, 1, 0, 1 }));
            Assert.Equal(new[] { 0, 3 }, State.XocDiaWinSlots(new[] { 1, 1, 1, 1 }));
            // For these cases, 1.000 on winning slot 3 nets 15.000, 1.000 on winning slot 4 nets
            // 3.000, and 1.000 on a losing slot nets -1.000.
            Assert.Equal(15000, State.XocDiaNet(3, 1000, new List<int> { 0, 3 }));
            Assert.Equal(3000, State.XocDiaNet(4, 1000, new List<int> { 1, 4 }));
            Assert.Equal(-1000, State.XocDiaNet(1, 1000, new List<int> { 0, 3 }));

            // Two red: even wins. A bets even 1.000, B odd 2.000, C four red 100; the dealer pays and takes.
            var state = new State(1);
            Func<string, long, XocDiaMember> member = (id, money) => new XocDiaMember { User = new User { userId = id, displayName = id, money = money } };
            var a = member("a", 9000); var b = member("b", 8000); var c = member("c", 900); var dealer = member("m", 50000);
            dealer.SeatId = 0;
            Func<XocDiaRoom> room = () =>
            {
                // Dice 1, 1, 0, 0 means two red coins. Bets are placed straight into the room, so
                // no stake has been taken from any player's money.
                var r = new XocDiaRoom { Id = 1, Odds = 100, Dices = new[] { 1, 1, 0, 0 }, RoundId = "0001000001" };
                r.Members.AddRange(new[] { a, b, c, dealer });
                r.Bets[0] = new Dictionary<string, long> { ["a"] = 1000 };
                r.Bets[1] = new Dictionary<string, long> { ["b"] = 2000 };
                r.Bets[3] = new Dictionary<string, long> { ["c"] = 100 };
                return r;
            };
            var pay = state.XocDiaPay(room(), DateTime.UtcNow);
            Assert.Equal(new[] { "0" }, pay.winSlots);
            // A gets back its 1.000 stake plus a 1.000 win: 9.000 + 2.000 = 11.000. B and C are
            // left unchanged because their losing stakes were never taken.
            Assert.Equal(11000, a.User.money);
            Assert.Equal(8000, b.User.money);
            Assert.Equal(900, c.User.money);
            // Dealer: 50.000 + 2.000 from B + 100 from C - 1.000 paid to A = 51.100, a net of
            // 1.100.
            Assert.Equal(51100, dealer.User.money);
            Assert.Equal(1100, pay.players.Single(p => p.userId == "m").winMoney);

            // Odd sold to A, who put up its 2.000: A takes B's stake; the dealer keeps the rest, never below zero.
            dealer.User.money = 500;
            var sold = room();
            sold.SoldSlot = 1;
            sold.Buyer = a;
            sold.BuyerEscrow = 2000;
            state.XocDiaPay(sold, DateTime.UtcNow);
            // A is paid its 2.000 on even again, gets back the 2.000 it put up, and takes B's
            // 2.000 on the odd side it bought: 11.000 + 6.000.
            Assert.Equal(11000 + 2000 + 2000 + 2000, a.User.money);
            // Dealer: 500 + 100 from C - 1.000 for A's win gives -400, which ends at 0.
            Assert.Equal(0, dealer.User.money);
            // A has one history entry per pay; the entry at index 0 has a total of 3.000.
            Assert.Equal(2, state.XocDiaHistoryOf("a", false, 0).Count);
            Assert.Equal(3000, state.XocDiaHistoryOf("a", false, 0)[0].total);
            // The dealer's history starts with the sold round (slot 1) and then the earlier round
            // with no sale, so the newest entry comes first.
            Assert.Equal(new[] { 1, -1 }, state.XocDiaHistoryOf("m", true, 0).Select(h => h.buySlot == null ? -1 : h.buySlot.slotId));
        }

        [Fact]
        public void StepsFollowTheDealerAndBetsOnlyInTheBetStep()
        {
            using (var world = AtTable("quang_xd", out User user))
            using (var other = Other(world, "rang_xd"))
            {
                // Starts at step 0. Without a dealer, the steps go 1, 2, 3, 7, 8 and back to 0,
                // skipping 4, 5 and 6.
                var seen = new List<int>();
                for (int i = 0; i < 6; i++)
                {
                    NextStep(world);
                    seen.Add(Room(world).Step);
                }
                Assert.Equal(new[] { 1, 2, 3, 7, 8, 0 }, seen);
                world.Until(() => XocDiaGameManager.Instance.currentStep.index == 0, "the steps on the client");
                Assert.Equal(Steps.Start, XocDiaMainView.Instance.CurrentStep);
                Assert.Equal("Chuẩn bị ván mới", XocDiaMainView.Instance.txtStep.text);

                // A bet sent at step 0 is refused with an error message instead of being placed.
                var refused = other.Request("XDG", 3, InRoom(new { userId = other.User.userId, slotId = 0, bet = 1000L }));
                Assert.Equal("Đã hết thời gian đặt cược", refused.error.message);

                // With a dealer: the balancing step, then the dealer's bowl.
                XocDiaMainView.Instance.lstSeat[0].OnBtnSeatClicked();
                world.DialogOk();
                world.Until(() => ClientConfigs.Stage == UserStage.MASTER, "the dealer");
                seen.Clear();
                // With a dealer who does not sell, the round goes 1, 2, 3, 4, 6, 7, so step 4 is
                // used and step 5 is skipped.
                for (int i = 0; i < 6; i++)
                {
                    NextStep(world);
                    seen.Add(Room(world).Step);
                }
                Assert.Equal(new[] { 1, 2, 3, 4, 6, 7 }, seen);
                world.Until(() => XocDiaGameManager.Instance.currentStep.index == 7, "the dealer's steps on the client");
            }
        }
    }
}
