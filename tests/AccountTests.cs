using System;
using System.Linq;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.Login_Scene;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static Tests.World;

namespace Tests
{
    /// <summary>
    /// Accounts: log in, register, log out, restore the session, profile and settings,
    /// through the views' own handlers against the server stand-in.
    /// </summary>
    public class AccountTests
    {
        // ---- log in with user name and password ----

        [Fact]
        public void LoginShowsTheUsersNameAndMoneyAndSavesTheSession()
        {
            using (var world = new World().InLobby())
            {
                world.NewUser("player01", "secret1", "Anh Ba");
                // The lobby info view is opened before logging in, so the screen text read below
                // can only contain the name and money if the view picks up the login.
                View<UserLobbyInfoView>();
                world.LogIn("player01", "secret1");
                // Runs the world for a short time after the login so the view's text has caught up
                // before the screen is read.
                world.Run(0.5);

                // The session id saved on the device must be the one the server gave this login,
                // since restoring the session later depends on that key alone.
                Assert.Equal(ClientConfigs.User.sessionId, PlayerPrefs.GetString("sessionId"));
                Assert.False(PlayerPrefs.HasKey("password"), "the password is not kept on the device");
                // Assert.Same checks for the same User object, so the session table points at the
                // account's own record and not at a copy of it.
                Assert.Same(world.Server.State.FindAccount("player01").User, world.Server.State.Sessions[ClientConfigs.User.sessionId]);
                string screen = world.Screen("UserLobbyInfoView");
                Assert.Contains("Anh Ba", screen);
                // The expected money is formatted with the client's own short-money formatter, so
                // the test does not depend on how large amounts are abbreviated.
                Assert.Contains(StringClass.FormatShortMoney(State.StartMoney), screen);
            }
        }

        [Fact]
        public void LoginRefusesAnEmptyNameAndAWrongPasswordWithTheirMessages()
        {
            using (var world = new World().InLobby())
            {
                world.NewUser("player02", "secret2", "Chi Tu");
                View<LobbyLoginView>();
                world.Type("LobbyLoginView.userNameTv", "");
                world.Type("LobbyLoginView.pwsdTv", "secret2");
                world.Click("LobbyLoginView.OnBtnLoginClicked");
                // Asserted with no wait, so the empty-name refusal comes from the client before
                // anything is sent to the server.
                Assert.Contains("Tên đăng nhập không được để trống", world.Screen("DialogManager"));

                world.Type("LobbyLoginView.userNameTv", "player02");
                world.Type("LobbyLoginView.pwsdTv", "wrong22");
                world.Click("LobbyLoginView.OnBtnLoginClicked");
                // The wrong-password message does need the server's reply, so this check waits for
                // it.
                world.Until(() => world.Screen("DialogManager").Contains("Tên đăng nhập hoặc mật khẩu không đúng"), "the wrong password message");
                // A refused login must leave the client logged out.
                Assert.Null(ClientConfigs.User);
            }
        }

        [Fact]
        public void LoginWorksFromTheOtherLobbyVariant()
        {
            using (var world = new World().InLobby())
            {
                world.NewUser("player03", "Secret3", "Co Nam");
                View<TopNotLoggedView>();
                // The user name is typed with a different capital letter from the registered one
                // and the login still succeeds. The password below, in contrast, must match
                // exactly.
                world.Type("TopNotLoggedView.tbUsername", "Player03");
                world.Type("TopNotLoggedView.tbPassword", "Secret3");
                world.Click("TopNotLoggedView.OnBtnLoginClicked");
                world.Until(() => ClientConfigs.User != null, "the login from the top bar");
                Assert.Equal("Co Nam", ClientConfigs.User.displayName);
                Assert.Equal(ClientConfigs.User.sessionId, PlayerPrefs.GetString("sessionId"));

                // The login pop-up sends the password as typed too.
                ClientConfigs.User = null;
                View<LoginView>();
                world.Type("LoginView.userNameTv", "player03");
                world.Type("LoginView.pwsdTv", "Secret3");
                world.Click("LoginView.login");
                world.Until(() => ClientConfigs.User != null, "the login from the login pop-up");
            }
        }

        [Fact]
        public void NameAndPasswordValidatorsRefuseEmptyShortAndSpecialCharacters()
        {
            var input = new GameObject("input").AddComponent<InputField>();
            var rules = new AbstractValidator[]
            {
                new NonNullValidator(input, "Tên đăng nhập"),
                new SpecialCharacterValidator(input, "Tên đăng nhập"),
                new SizeValidator(input, "Tên đăng nhập", 6, 32)
            };
            // Select is lazy and FirstOrDefault stops at the first non-null message, so the rules
            // report in list order and later rules are not run once one fails.
            Func<string, string> first = text =>
            {
                input.text = text;
                return rules.Select(r => r.Valid()).FirstOrDefault(m => m != null);
            };

            // Whitespace only counts as empty, so the first rule catches it before the size rule
            // would see three characters.
            Assert.Equal("Tên đăng nhập không được để trống", first("   "));
            Assert.Equal("Tên đăng nhập không được chứa ký tự đặc biệt", first("an@ba!"));
            // "abc" has 3 characters, below the minimum of 6.
            Assert.Equal("Tên đăng nhập phải có từ 6 đến 32 ký tự", first("abc"));
            // 33 characters is one past the maximum of 32.
            Assert.Equal("Tên đăng nhập phải có từ 6 đến 32 ký tự", first(new string('a', 33)));
            // "player_01" has 9 characters and passes every rule, so an underscore is not counted
            // as a special character.
            Assert.Null(first("player_01"));
            Object.Destroy(input.gameObject);
        }

        // ---- quick login and Facebook ----

        [Fact]
        public void QuickLoginKeepsOneAccountPerDevice()
        {
            using (var world = new World().InLobby())
            {
                View<LobbyLoginView>();
                world.Click("LobbyLoginView.OnBtnFastLoginClicked");
                world.Until(() => ClientConfigs.User != null, "the quick login");
                string userId = ClientConfigs.User.userId;
                // A quick login reports loginType 1, while a Facebook login reports 2.
                Assert.Equal(1, ClientConfigs.User.loginType);

                ClientConfigs.User = null;
                world.Click("LobbyLoginView.OnBtnFastLoginClicked");
                world.Until(() => ClientConfigs.User != null, "the second quick login");
                // The second quick login on the same device returns the same userId instead of
                // creating a new account.
                Assert.Equal(userId, ClientConfigs.User.userId);
            }
        }

        [Fact]
        public void FacebookLoginMakesAnAccountForTheStandInToken()
        {
            using (var world = new World().InLobby())
            {
                View<LobbyLoginView>();
                world.Click("LobbyLoginView.OnButtonLoginFbClicked");
                world.Until(() => ClientConfigs.User != null, "the Facebook login");
                // The register flag marks this login as the one that created the account.
                Assert.True(ClientConfigs.User.register);
                Assert.Equal(2, ClientConfigs.User.loginType);
                Assert.Equal(ClientConfigs.User.sessionId, PlayerPrefs.GetString("sessionId"));
            }
        }

        // ---- register ----

        [Fact]
        public void RegisterThenLogsInAutomatically()
        {
            using (var world = new World().InLobby())
            {
                View<LobbyRegisterView>();
                // Registering needs a captcha from the server first. The short Run lets the view
                // show it before the fields are filled.
                world.Until(() => world.Server.State.Captchas.Count > 0, "the captcha");
                world.Run(0.2);
                world.Type("LobbyRegisterView.userNameTv", "newbie01");
                world.Type("LobbyRegisterView.pwsdTv", "matkhau1");
                world.Type("LobbyRegisterView.rePwsdTv", "matkhau1");
                world.Type("LobbyRegisterView.tbDisplayName", "Tan Binh");
                world.Click("LobbyRegisterView.OnBtnRegisterClicked");
                world.Until(() => ClientConfigs.User != null, "the login after registering");

                Assert.Equal("newbie01", ClientConfigs.User.userName);
                Assert.Equal("Tan Binh", ClientConfigs.User.displayName);
                // A new account starts with the server's starting money.
                Assert.Equal(State.StartMoney, ClientConfigs.User.money);
                Assert.False(PlayerPrefs.HasKey("password"), "the password is not kept on the device");
            }
        }

        [Fact]
        public void RegisterFromTheOtherLobbySendsTheTypedCaptchaAndRefusesAWrongOne()
        {
            using (var world = new World().InLobby())
            {
                // The view is kept so its captcha text can be read and typed back in.
                var view = View<RegisterView>();
                world.Click("RegisterView.refreshCaptcha");
                world.Until(() => !string.IsNullOrEmpty(view.captchaTxt.text), "the captcha");
                world.Type("RegisterView.userNameTv", "newbie02");
                world.Type("RegisterView.pwsdTv", "Matkhau2");
                world.Type("RegisterView.rePwsdTv", "Matkhau2");
                world.Type("RegisterView.captchaTv", "nope");
                world.Click("RegisterView.register");
                // The wrong captcha is refused right after the click with no wait, so this check
                // is made on the client against the captcha it is showing. The next line confirms
                // no account reached the server.
                Assert.Contains("Captcha không đúng!", world.Screen("DialogManager"));
                Assert.Null(world.Server.State.FindAccount("newbie02"));

                // After the refusal a captcha is shown again, and the passwords are typed again
                // before the second attempt.
                world.Until(() => !string.IsNullOrEmpty(view.captchaTxt.text), "a new captcha");
                world.Type("RegisterView.pwsdTv", "Matkhau2");
                world.Type("RegisterView.rePwsdTv", "Matkhau2");
                world.Type("RegisterView.captchaTv", view.captchaTxt.text);
                world.Click("RegisterView.register");
                world.Until(() => ClientConfigs.User != null, "the login after registering");
                Assert.Equal("newbie02", ClientConfigs.User.userName);
                // The stored password equals the typed one, capitals included.
                Assert.Equal("Matkhau2", world.Server.State.FindAccount("newbie02").Password);
                // Registering must not switch off the server's feature switches, such as iap.
                Assert.True(ServerConfigs.ActiveConfig.iap, "the server's feature switches kept");
            }
        }

        [Fact]
        public void ServerRefusesAWrongCaptchaAndATakenName()
        {
            using (var world = new World().InLobby())
            {
                world.NewUser("taken001", "secret9", "Da Co");
                var view = View<LobbyRegisterView>();
                world.Until(() => world.Server.State.Captchas.Count > 0, "the captcha");
                world.Run(0.2);
                world.Type("LobbyRegisterView.userNameTv", "taken001");
                world.Type("LobbyRegisterView.pwsdTv", "matkhau3");
                world.Type("LobbyRegisterView.rePwsdTv", "matkhau3");
                world.Type("LobbyRegisterView.tbDisplayName", "Ten Moi");
                world.Click("LobbyRegisterView.OnBtnRegisterClicked");
                // The taken name is refused by the server, since only the server knows the account
                // exists.
                world.Until(() => world.Screen("DialogManager").Contains("Tên đăng nhập đã tồn tại"), "the taken name message");

                // Overwrites the captcha stored for the only connected client, holding the
                // server's lock, so the next attempt passes the client-side check but fails on the
                // server.
                lock (world.Server.Sync) world.Server.State.Captchas[world.Server.Clients().Single().Id] = "other";
                world.Type("LobbyRegisterView.userNameTv", "fresh001");
                world.Click("LobbyRegisterView.OnBtnRegisterClicked");
                world.Until(() => world.Screen("DialogManager").Contains("Captcha không đúng!"), "the wrong captcha message");
                // The captcha failure stops registration before any account is created.
                Assert.Null(world.Server.State.FindAccount("fresh001"));
            }
        }

        // ---- display name on first login ----

        [Fact]
        public void FirstLoginAsksForADisplayName()
        {
            using (var world = new World().InLobby())
            {
                // An empty display name is what makes the login ask for one.
                world.NewUser("noname01", "secret4", "");
                View<TopNotLoggedView>();
                world.Type("TopNotLoggedView.tbUsername", "noname01");
                world.Type("TopNotLoggedView.tbPassword", "secret4");
                world.Click("TopNotLoggedView.OnBtnLoginClicked");
                // The name prompt is found as a live object, and its later disappearance marks
                // that the update was accepted.
                world.Until(() => Object.FindObjectOfType<LoginUpdateDisplayName>() != null, "the name prompt");
                world.Run(0.2);

                world.Type("LoginUpdateDisplayName.displayName", "Ong Sau");
                world.Click("LoginUpdateDisplayName.OnBtnUpdateClicked");
                world.Until(() => Object.FindObjectOfType<LoginUpdateDisplayName>() == null, "the prompt to close");
                // The new name must reach both the server's account and the client's user.
                Assert.Equal("Ong Sau", world.Server.State.FindAccount("noname01").User.displayName);
                Assert.Equal("Ong Sau", ClientConfigs.User.displayName);
            }
        }

        // ---- forgot password, log out ----

        [Fact]
        public void ForgotPasswordComposesTheSms()
        {
            using (var world = new World().InLobby())
            {
                // Printed captures what the block writes out, so the composed SMS can be checked
                // as text.
                string output = Printed(() =>
                {
                    View<LoginViewManager>();
                    world.Type("LoginViewManager.txtUsername", "player05");
                    world.Click("LoginViewManager.OnBtnForgetPassClicked");
                });

                Assert.Contains("SMS to ", output);
                // The typed user name appears in the message after a space, so the SMS carries the
                // account to recover.
                Assert.Contains(" player05", output);
            }
        }

        [Fact]
        public void LogoutEndsTheSessionAndReconnects()
        {
            using (var world = new World().InLobby())
            {
                world.NewUser("player06", "secret6", "Bac Sau");
                world.LogIn("player06", "secret6");
                string sessionId = ClientConfigs.User.sessionId;
                world.Click("LobbyLoginView.OnBtnLogoutClicked");
                // Logging out clears the client user and leaves the network connected, so another
                // login can follow without a restart.
                world.Until(() => ClientConfigs.User == null && NetworkProcessor.NetWorkState == NetWorkState.CONNECTED, "the logout");

                // Both the saved session id on the device and the server's session entry must be
                // gone. The login that follows shows the account itself still works.
                Assert.False(PlayerPrefs.HasKey("sessionId"));
                Assert.False(world.Server.State.Sessions.ContainsKey(sessionId));
                world.LogIn("player06", "secret6");
            }
        }

        // ---- restore the session ----

        [Fact]
        public void ARestartWithTheSamePrefsRestoresTheSession()
        {
            var server = World.StartServer();
            string prefs = World.NewPrefs();
            // The first World shares the server and the prefs folder with the next one, so the
            // saved session id can carry over.
            var first = new World(server, prefs).InLobby();
            first.NewUser("player07", "secret7", "Chu Bay");
            first.LogIn("player07", "secret7");
            // Resets the engine between the two Worlds, standing for the game being closed and
            // opened again.
            EngineHost.Reset();

            // A new Player on the same prefs folder, as after a restart.
            using (var world = new World(server, prefs))
            {
                // No InLobby call is made: the restored session alone has to bring the client into
                // the Lobby scene and log the user in.
                world.Until(() => SceneManager.GetActiveScene().name == "Lobby" && ClientConfigs.User != null, "the restored session");
                Assert.Equal("player07", ClientConfigs.User.userName);
            }
        }

        [Fact]
        public void ADroppedConnectionReconnectsWithTheSession()
        {
            using (var world = new World().InLobby())
            {
                world.NewUser("player08", "secret8", "Chu Tam");
                world.LogIn("player08", "secret8");
                // Closes the connection from the server's side so the client has to notice the
                // drop and reconnect.
                world.Server.Clients().Single().Close();
                // Done once exactly one client is connected again and it carries the same session
                // id. The null-conditional allows for a moment when the client user is null, and
                // 30 is passed as the third argument to Until.
                world.Until(() => world.Server.Clients().Count == 1 && world.Server.Clients()[0].SessionId == ClientConfigs.User?.sessionId, "the reconnect", 30);
                Assert.Equal("player08", ClientConfigs.User.userName);
            }
        }

        // ---- profile and settings ----

        [Fact]
        public void ChangeAvatarIsSavedAndShown()
        {
            using (var world = new World().InLobby())
            {
                world.NewUser("player09", "secret9", "Anh Chin");
                world.LogIn("player09", "secret9");
                View<ChangeUserAvatar>();
                // The avatar at index 4 is picked and saved as "avatar_05", so the saved names are
                // numbered from 1 with two digits.
                world.Click("ChangeUserAvatar.OnAvatarChange 4");
                world.Click("ChangeUserAvatar.OnAcceptAvatarChange");
                world.Until(() => world.Screen("DialogManager").Contains("Đổi ảnh đại diện thành công"), "the avatar message");

                Assert.Equal("avatar_05", world.Server.State.FindAccount("player09").User.avatar);
                Assert.Equal("avatar_05", ClientConfigs.User.avatar);
            }
        }

        [Fact]
        public void ChangePasswordNeedsTheOldOneAndTheNewOneLogsIn()
        {
            using (var world = new World().InLobby())
            {
                world.NewUser("player10", "secret10", "Anh Muoi");
                world.LogIn("player10", "secret10");
                View<ChangeUserInfoView>();
                // The new password is typed twice so that only the old-password check can fail.
                world.Type("ChangeUserInfoView.txtOldPass", "wrong10");
                world.Type("ChangeUserInfoView.txtPass", "newpass10");
                world.Type("ChangeUserInfoView.txtPassReInput", "newpass10");
                world.Click("ChangeUserInfoView.OnBtnAcceptChangePassClicked");
                world.Until(() => world.Screen("DialogManager").Contains("Mật khẩu cũ không đúng"), "the old password message");

                // Only the old password is typed again; the two new-password fields keep their
                // earlier text.
                world.Type("ChangeUserInfoView.txtOldPass", "secret10");
                world.Click("ChangeUserInfoView.OnBtnAcceptChangePassClicked");
                world.Until(() => world.Server.State.FindAccount("player10").Password == "newpass10", "the new password");

                ClientConfigs.User = null;
                // The client user is cleared so the login with the new password is a real new
                // login.
                world.LogIn("player10", "newpass10");
            }
        }

        [Fact]
        public void PhoneNumberNeedsTheOtp()
        {
            using (var world = new World().InLobby())
            {
                world.NewUser("player11", "secret11", "Anh Muoi Mot");
                world.LogIn("player11", "secret11");
                var view = View<ChangeUserInfoView>();
                world.Type("ChangeUserInfoView.txtPhone", "0912345678");
                world.Click("ChangeUserInfoView.OnBtnAcceptChangeInfoClicked");
                world.Until(() => view.objOTP.activeSelf, "the OTP panel");
                // Sending the phone number swaps the info panel for the OTP panel.
                Assert.False(view.objChangeInfo.activeSelf);

                world.Type("ChangeUserInfoView.txtOTP", "000000x");
                world.Click("ChangeUserInfoView.OnBtnAcceptOTPClicked");
                world.Until(() => world.Screen("DialogManager").Contains("Mã OTP không đúng"), "the wrong OTP message");

                // The correct code is read from the account's pending OTP on the server.
                world.Type("ChangeUserInfoView.txtOTP", world.Server.State.FindAccount("player11").PendingOtp);
                world.Click("ChangeUserInfoView.OnBtnAcceptOTPClicked");
                world.Until(() => world.Screen("DialogManager").Contains("Cập nhật số điện thoại thành công."), "the phone message");
                Assert.Equal("0912345678", world.Server.State.FindAccount("player11").User.phone);
            }
        }

        [Fact]
        public void BankInfoListsTheBanksAndSavesTheCard()
        {
            using (var world = new World().InLobby())
            {
                world.NewUser("player12", "secret12", "Anh Muoi Hai");
                world.LogIn("player12", "secret12");
                var view = View<ChangeBankInfoView>();
                world.Until(() => view.bankContainer.childCount > 0, "the bank list");
                // Picks the first bank through its list item's click handler, the same path a
                // player's tap takes.
                view.bankContainer.GetChild(0).GetComponent<DropDownItemView>().OnItemClicked();
                world.Type("ChangeBankInfoView.txtBankAccountName", "NGUYEN VAN A");
                world.Type("ChangeBankInfoView.txtBankAccount", "12a45678");
                world.Click("ChangeBankInfoView.OnBtnAcceptChangeBankInfoClicked");
                // The card number "12a45678" contains a letter and is refused at once, on the
                // client, with the card-number message.
                Assert.Contains("Số thẻ ATM", world.Screen("DialogManager"));

                world.Type("ChangeBankInfoView.txtBankAccount", "0123456789");
                world.Click("ChangeBankInfoView.OnBtnAcceptChangeBankInfoClicked");
                world.Until(() => world.Screen("DialogManager").Contains("Đổi số thẻ ATM thành công"), "the bank message");
                var user = world.Server.State.FindAccount("player12").User;
                Assert.Equal("0123456789", user.bankAccount);
                Assert.Equal("NGUYEN VAN A", user.bankAccountName);
                // Only the presence of a bank id is checked, since it comes from whichever bank is
                // listed first.
                Assert.False(string.IsNullOrEmpty(user.bankId));
            }
        }

        // ---- the money helper other areas use ----

        [Fact]
        public void MoneyCannotGoBelowZero()
        {
            var user = new User { money = 100, money_k = 5 };
            // 100 + (−60) = 40. The third argument 0 selects money.
            Assert.Equal(40, Accounts.ChangeMoney(user, -60, 0));
            // The third argument 1 selects money_k: 5 + 10 = 15.
            Assert.Equal(15, Accounts.ChangeMoney(user, 10, 1));
            // 40 − 41 would be −1, so the change is refused with error code 3.
            var error = Assert.Throws<GameError>(() => Accounts.ChangeMoney(user, -41, 0));
            Assert.Equal(3, error.Code);
            // The refused change leaves the balance at 40, unchanged.
            Assert.Equal(40, user.money);
        }
    }
}
