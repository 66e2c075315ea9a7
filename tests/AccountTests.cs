using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.Login_Scene;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Accounts (issue 4): log in, register, log out, restore the session, profile and settings,
    /// through the views' own handlers against the server stand-in.
    /// </summary>
    public class AccountTests
    {
        // ---- helpers ----

        /// <summary>
        /// A new World after resetting the statics a previous one leaves behind: the message processors
        /// (EngineHost.Reset makes a new one while views unregister), the disconnect watch flag and the
        /// instances a new process would not have.
        /// </summary>
        static World InLobby(World world)
        {
            world.Until(() => SceneManager.GetActiveScene().name == "Lobby" && NetworkProcessor.NetWorkState == NetWorkState.CONNECTED, "the lobby");
            world.Run(0.3);
            return world;
        }

        /// <summary>The view the Lobby scene holds, opened as its page or pop-up button would open it.</summary>
        static T View<T>() where T : Component
        {
            T view = SceneManager.GetActiveScene().GetRootGameObjects().Select(r => r.GetComponentInChildren<T>(true)).FirstOrDefault(v => v != null);
            Assert.True(view != null, "the Lobby scene has no " + typeof(T).Name);
            var hidden = new System.Collections.Generic.List<GameObject>();
            for (var t = view.transform; t != null; t = t.parent) if (!t.gameObject.activeSelf) hidden.Insert(0, t.gameObject);
            foreach (var go in hidden)
            {
                if (go.GetComponent<UIPage>() != null) go.GetComponent<UIPage>().ShowPage();
                else if (go.GetComponent<UIPopUp>() != null) go.GetComponent<UIPopUp>().ShowDialog();
                else go.SetActive(true);
            }
            return view;
        }

        static Account NewAccount(World world, string name, string password, string displayName)
        {
            lock (world.Server.Sync) return world.Server.State.CreateAccount(name, password, displayName, 0);
        }

        static void Type(World world, string field, string text)
        {
            world.Player.TypeText(field + " " + text, null);
        }

        static string Screen(World world, string under = null)
        {
            return world.Player.Show(under);
        }

        static void LogIn(World world, string name, string password)
        {
            View<LobbyLoginView>();
            Type(world, "LobbyLoginView.userNameTv", name);
            Type(world, "LobbyLoginView.pwsdTv", password);
            world.Click("LobbyLoginView.OnBtnLoginClicked");
            world.Until(() => ClientConfigs.User != null && ClientConfigs.User.userName == name, "the login of " + name);
        }

        // ---- 1. log in with user name and password ----

        [Fact]
        public void LoginShowsTheUsersNameAndMoneyAndSavesTheSession()
        {
            using (var world = InLobby(new World()))
            {
                NewAccount(world, "player01", "secret1", "Anh Ba");
                View<UserLobbyInfoView>();
                LogIn(world, "player01", "secret1");
                world.Run(0.5);

                Assert.Equal(ClientConfigs.User.sessionId, PlayerPrefs.GetString("sessionId"));
                Assert.Same(world.Server.State.FindAccount("player01").User, world.Server.State.Sessions[ClientConfigs.User.sessionId]);
                string screen = Screen(world, "UserLobbyInfoView");
                Assert.Contains("Anh Ba", screen);
                Assert.Contains(StringClass.FormatShortMoney(State.StartMoney), screen);
            }
        }

        [Fact]
        public void LoginRefusesAnEmptyNameAndAWrongPasswordWithTheirMessages()
        {
            using (var world = InLobby(new World()))
            {
                NewAccount(world, "player02", "secret2", "Chi Tu");
                View<LobbyLoginView>();
                Type(world, "LobbyLoginView.userNameTv", "");
                Type(world, "LobbyLoginView.pwsdTv", "secret2");
                world.Click("LobbyLoginView.OnBtnLoginClicked");
                Assert.Contains("Tên đăng nhập không được để trống", Screen(world, "DialogManager"));

                Type(world, "LobbyLoginView.userNameTv", "player02");
                Type(world, "LobbyLoginView.pwsdTv", "wrong22");
                world.Click("LobbyLoginView.OnBtnLoginClicked");
                world.Until(() => Screen(world, "DialogManager").Contains("Tên đăng nhập hoặc mật khẩu không đúng"), "the wrong password message");
                Assert.Null(ClientConfigs.User);
            }
        }

        [Fact]
        public void LoginWorksFromTheOtherLobbyVariant()
        {
            using (var world = InLobby(new World()))
            {
                NewAccount(world, "player03", "secret3", "Co Nam");
                View<TopNotLoggedView>();
                Type(world, "TopNotLoggedView.tbUsername", "Player03");
                Type(world, "TopNotLoggedView.tbPassword", "secret3");
                world.Click("TopNotLoggedView.OnBtnLoginClicked");
                world.Until(() => ClientConfigs.User != null, "the login from the top bar");
                Assert.Equal("Co Nam", ClientConfigs.User.displayName);
                Assert.Equal(ClientConfigs.User.sessionId, PlayerPrefs.GetString("sessionId"));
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
            Func<string, string> first = text =>
            {
                input.text = text;
                return rules.Select(r => r.Valid()).FirstOrDefault(m => m != null);
            };

            Assert.Equal("Tên đăng nhập không được để trống", first("   "));
            Assert.Equal("Tên đăng nhập không được chứa ký tự đặc biệt", first("an@ba!"));
            Assert.Equal("Tên đăng nhập phải có từ 6 đến 32 ký tự", first("abc"));
            Assert.Equal("Tên đăng nhập phải có từ 6 đến 32 ký tự", first(new string('a', 33)));
            Assert.Null(first("player_01"));
            Object.Destroy(input.gameObject);
        }

        // ---- 2. quick login and Facebook ----

        [Fact]
        public void QuickLoginKeepsOneAccountPerDevice()
        {
            using (var world = InLobby(new World()))
            {
                View<LobbyLoginView>();
                world.Click("LobbyLoginView.OnBtnFastLoginClicked");
                world.Until(() => ClientConfigs.User != null, "the quick login");
                string userId = ClientConfigs.User.userId;
                Assert.Equal(1, ClientConfigs.User.loginType);

                ClientConfigs.User = null;
                world.Click("LobbyLoginView.OnBtnFastLoginClicked");
                world.Until(() => ClientConfigs.User != null, "the second quick login");
                Assert.Equal(userId, ClientConfigs.User.userId);
            }
        }

        [Fact]
        public void FacebookLoginMakesAnAccountForTheStandInToken()
        {
            using (var world = InLobby(new World()))
            {
                View<LobbyLoginView>();
                world.Click("LobbyLoginView.OnButtonLoginFbClicked");
                world.Until(() => ClientConfigs.User != null, "the Facebook login");
                Assert.True(ClientConfigs.User.register);
                Assert.Equal(2, ClientConfigs.User.loginType);
                Assert.Equal(ClientConfigs.User.sessionId, PlayerPrefs.GetString("sessionId"));
            }
        }

        // ---- 3. register ----

        [Fact]
        public void RegisterThenLogsInAutomatically()
        {
            using (var world = InLobby(new World()))
            {
                View<LobbyRegisterView>();
                world.Until(() => world.Server.State.Captchas.Count > 0, "the captcha");
                world.Run(0.2);
                Type(world, "LobbyRegisterView.userNameTv", "newbie01");
                Type(world, "LobbyRegisterView.pwsdTv", "matkhau1");
                Type(world, "LobbyRegisterView.rePwsdTv", "matkhau1");
                Type(world, "LobbyRegisterView.tbDisplayName", "Tan Binh");
                world.Click("LobbyRegisterView.OnBtnRegisterClicked");
                world.Until(() => ClientConfigs.User != null, "the login after registering");

                Assert.Equal("newbie01", ClientConfigs.User.userName);
                Assert.Equal("Tan Binh", ClientConfigs.User.displayName);
                Assert.Equal(State.StartMoney, ClientConfigs.User.money);
                Assert.Equal("matkhau1", PlayerPrefs.GetString("password"));
            }
        }

        [Fact]
        public void RegisterFromTheOtherLobbySendsTheTypedCaptchaAndRefusesAWrongOne()
        {
            using (var world = InLobby(new World()))
            {
                var view = View<RegisterView>();
                world.Click("RegisterView.refreshCaptcha");
                world.Until(() => !string.IsNullOrEmpty(view.captchaTxt.text), "the captcha");
                Type(world, "RegisterView.userNameTv", "newbie02");
                Type(world, "RegisterView.pwsdTv", "matkhau2");
                Type(world, "RegisterView.rePwsdTv", "matkhau2");
                Type(world, "RegisterView.captchaTv", "nope");
                world.Click("RegisterView.register");
                Assert.Contains("Captcha không đúng!", Screen(world, "DialogManager"));
                Assert.Null(world.Server.State.FindAccount("newbie02"));

                world.Until(() => !string.IsNullOrEmpty(view.captchaTxt.text), "a new captcha");
                Type(world, "RegisterView.pwsdTv", "matkhau2");
                Type(world, "RegisterView.rePwsdTv", "matkhau2");
                Type(world, "RegisterView.captchaTv", view.captchaTxt.text);
                world.Click("RegisterView.register");
                world.Until(() => ClientConfigs.User != null, "the login after registering");
                Assert.Equal("newbie02", ClientConfigs.User.userName);
            }
        }

        [Fact]
        public void ServerRefusesAWrongCaptchaAndATakenName()
        {
            using (var world = InLobby(new World()))
            {
                NewAccount(world, "taken001", "secret9", "Da Co");
                var view = View<LobbyRegisterView>();
                world.Until(() => world.Server.State.Captchas.Count > 0, "the captcha");
                world.Run(0.2);
                Type(world, "LobbyRegisterView.userNameTv", "taken001");
                Type(world, "LobbyRegisterView.pwsdTv", "matkhau3");
                Type(world, "LobbyRegisterView.rePwsdTv", "matkhau3");
                Type(world, "LobbyRegisterView.tbDisplayName", "Ten Moi");
                world.Click("LobbyRegisterView.OnBtnRegisterClicked");
                world.Until(() => Screen(world, "DialogManager").Contains("Tên đăng nhập đã tồn tại"), "the taken name message");

                lock (world.Server.Sync) world.Server.State.Captchas[world.Server.Clients().Single().Id] = "other";
                Type(world, "LobbyRegisterView.userNameTv", "fresh001");
                world.Click("LobbyRegisterView.OnBtnRegisterClicked");
                world.Until(() => Screen(world, "DialogManager").Contains("Captcha không đúng!"), "the wrong captcha message");
                Assert.Null(world.Server.State.FindAccount("fresh001"));
            }
        }

        // ---- 4. display name on first login ----

        [Fact]
        public void FirstLoginAsksForADisplayName()
        {
            using (var world = InLobby(new World()))
            {
                NewAccount(world, "noname01", "secret4", "");
                View<TopNotLoggedView>();
                Type(world, "TopNotLoggedView.tbUsername", "noname01");
                Type(world, "TopNotLoggedView.tbPassword", "secret4");
                world.Click("TopNotLoggedView.OnBtnLoginClicked");
                world.Until(() => Object.FindObjectOfType<LoginUpdateDisplayName>() != null, "the name prompt");
                world.Run(0.2);

                Type(world, "LoginUpdateDisplayName.displayName", "Ong Sau");
                world.Click("LoginUpdateDisplayName.OnBtnUpdateClicked");
                world.Until(() => Object.FindObjectOfType<LoginUpdateDisplayName>() == null, "the prompt to close");
                Assert.Equal("Ong Sau", world.Server.State.FindAccount("noname01").User.displayName);
                Assert.Equal("Ong Sau", ClientConfigs.User.displayName);
            }
        }

        // ---- 5. forgot password, log out ----

        [Fact]
        public void ForgotPasswordComposesTheSms()
        {
            using (var world = InLobby(new World()))
            {
                var output = new StringWriter();
                var console = Console.Out;
                Console.SetOut(output);
                try
                {
                    View<LoginViewManager>();
                    Type(world, "LoginViewManager.txtUsername", "player05");
                    world.Click("LoginViewManager.OnBtnForgetPassClicked");
                }
                finally
                {
                    Console.SetOut(console);
                }

                Assert.Contains("SMS to ", output.ToString());
                Assert.Contains(" player05", output.ToString());
            }
        }

        [Fact]
        public void LogoutEndsTheSessionAndReconnects()
        {
            using (var world = InLobby(new World()))
            {
                NewAccount(world, "player06", "secret6", "Bac Sau");
                LogIn(world, "player06", "secret6");
                string sessionId = ClientConfigs.User.sessionId;
                world.Click("LobbyLoginView.OnBtnLogoutClicked");
                world.Until(() => ClientConfigs.User == null && NetworkProcessor.NetWorkState == NetWorkState.CONNECTED, "the logout");

                Assert.False(PlayerPrefs.HasKey("sessionId"));
                Assert.False(world.Server.State.Sessions.ContainsKey(sessionId));
                LogIn(world, "player06", "secret6");
            }
        }

        // ---- 6. restore the session ----

        [Fact]
        public void ARestartWithTheSamePrefsRestoresTheSession()
        {
            var server = GameServerHost.Start(World.FreePortPair(), 1);
            string prefs = Path.Combine(Path.GetTempPath(), "xocdia-tests-" + Guid.NewGuid().ToString("N"));
            var first = InLobby(new World(server, prefs));
            NewAccount(first, "player07", "secret7", "Chu Bay");
            LogIn(first, "player07", "secret7");
            EngineHost.Reset();

            // A new Player on the same prefs folder, as after a restart.
            using (var world = new World(server, prefs))
            {
                world.Until(() => SceneManager.GetActiveScene().name == "Lobby" && ClientConfigs.User != null, "the restored session");
                Assert.Equal("player07", ClientConfigs.User.userName);
            }
        }

        [Fact]
        public void ADroppedConnectionReconnectsWithTheSession()
        {
            using (var world = InLobby(new World()))
            {
                NewAccount(world, "player08", "secret8", "Chu Tam");
                LogIn(world, "player08", "secret8");
                world.Server.Clients().Single().Close();
                world.Until(() => world.Server.Clients().Count == 1 && world.Server.Clients()[0].SessionId == ClientConfigs.User?.sessionId, "the reconnect", 30);
                Assert.Equal("player08", ClientConfigs.User.userName);
            }
        }

        // ---- 7. profile and settings ----

        [Fact]
        public void ChangeAvatarIsSavedAndShown()
        {
            using (var world = InLobby(new World()))
            {
                NewAccount(world, "player09", "secret9", "Anh Chin");
                LogIn(world, "player09", "secret9");
                View<ChangeUserAvatar>();
                world.Click("ChangeUserAvatar.OnAvatarChange 4");
                world.Click("ChangeUserAvatar.OnAcceptAvatarChange");
                world.Until(() => Screen(world, "DialogManager").Contains("Đổi ảnh đại diện thành công"), "the avatar message");

                Assert.Equal("avatar_05", world.Server.State.FindAccount("player09").User.avatar);
                Assert.Equal("avatar_05", ClientConfigs.User.avatar);
            }
        }

        [Fact]
        public void ChangePasswordNeedsTheOldOneAndTheNewOneLogsIn()
        {
            using (var world = InLobby(new World()))
            {
                NewAccount(world, "player10", "secret10", "Anh Muoi");
                LogIn(world, "player10", "secret10");
                View<ChangeUserInfoView>();
                Type(world, "ChangeUserInfoView.txtOldPass", "wrong10");
                Type(world, "ChangeUserInfoView.txtPass", "newpass10");
                Type(world, "ChangeUserInfoView.txtPassReInput", "newpass10");
                world.Click("ChangeUserInfoView.OnBtnAcceptChangePassClicked");
                world.Until(() => Screen(world, "DialogManager").Contains("Mật khẩu cũ không đúng"), "the old password message");

                Type(world, "ChangeUserInfoView.txtOldPass", "secret10");
                world.Click("ChangeUserInfoView.OnBtnAcceptChangePassClicked");
                world.Until(() => world.Server.State.FindAccount("player10").Password == "newpass10", "the new password");

                ClientConfigs.User = null;
                LogIn(world, "player10", "newpass10");
            }
        }

        [Fact]
        public void PhoneNumberNeedsTheOtp()
        {
            using (var world = InLobby(new World()))
            {
                NewAccount(world, "player11", "secret11", "Anh Muoi Mot");
                LogIn(world, "player11", "secret11");
                var view = View<ChangeUserInfoView>();
                Type(world, "ChangeUserInfoView.txtPhone", "0912345678");
                world.Click("ChangeUserInfoView.OnBtnAcceptChangeInfoClicked");
                world.Until(() => view.objOTP.activeSelf, "the OTP panel");
                Assert.False(view.objChangeInfo.activeSelf);

                Type(world, "ChangeUserInfoView.txtOTP", "000000x");
                world.Click("ChangeUserInfoView.OnBtnAcceptOTPClicked");
                world.Until(() => Screen(world, "DialogManager").Contains("Mã OTP không đúng"), "the wrong OTP message");

                Type(world, "ChangeUserInfoView.txtOTP", world.Server.State.FindAccount("player11").PendingOtp);
                world.Click("ChangeUserInfoView.OnBtnAcceptOTPClicked");
                world.Until(() => Screen(world, "DialogManager").Contains("Cập nhật số điện thoại thành công."), "the phone message");
                Assert.Equal("0912345678", world.Server.State.FindAccount("player11").User.phone);
            }
        }

        [Fact]
        public void BankInfoListsTheBanksAndSavesTheCard()
        {
            using (var world = InLobby(new World()))
            {
                NewAccount(world, "player12", "secret12", "Anh Muoi Hai");
                LogIn(world, "player12", "secret12");
                var view = View<ChangeBankInfoView>();
                world.Until(() => view.bankContainer.childCount > 0, "the bank list");
                view.bankContainer.GetChild(0).GetComponent<DropDownItemView>().OnItemClicked();
                Type(world, "ChangeBankInfoView.txtBankAccountName", "NGUYEN VAN A");
                Type(world, "ChangeBankInfoView.txtBankAccount", "12a45678");
                world.Click("ChangeBankInfoView.OnBtnAcceptChangeBankInfoClicked");
                Assert.Contains("Số thẻ ATM", Screen(world, "DialogManager"));

                Type(world, "ChangeBankInfoView.txtBankAccount", "0123456789");
                world.Click("ChangeBankInfoView.OnBtnAcceptChangeBankInfoClicked");
                world.Until(() => Screen(world, "DialogManager").Contains("Đổi số thẻ ATM thành công"), "the bank message");
                var user = world.Server.State.FindAccount("player12").User;
                Assert.Equal("0123456789", user.bankAccount);
                Assert.Equal("NGUYEN VAN A", user.bankAccountName);
                Assert.False(string.IsNullOrEmpty(user.bankId));
            }
        }

        // ---- the money helper other areas use ----

        [Fact]
        public void MoneyCannotGoBelowZero()
        {
            var user = new User { money = 100, money_k = 5 };
            Assert.Equal(40, Accounts.ChangeMoney(user, -60, 0));
            Assert.Equal(15, Accounts.ChangeMoney(user, 10, 1));
            var error = Assert.Throws<GameError>(() => Accounts.ChangeMoney(user, -41, 0));
            Assert.Equal(3, error.Code);
            Assert.Equal(40, user.money);
        }
    }
}
