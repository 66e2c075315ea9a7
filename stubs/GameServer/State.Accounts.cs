// Game server stand-in (the real game server is not available here): accounts, captchas and sessions in memory.
using System;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.XocDia.Controllers.Entity;

namespace GameServer
{
    /// <summary>
    /// One account: the User the client sees (money included) and what only the server knows.
    /// </summary>
    public class Account
    {
        public User User;
        public string Password;

        /// <summary>
        /// Phone number waiting for its OTP (inf 6 then inf 7).
        /// </summary>
        public string PendingPhone;
        public string PendingOtp;
    }

    public partial class State
    {
        /// <summary>
        /// "prefix|number" of the forgot-password SMS (CRT 0 smsMk): the client texts "prefix userName"
        /// to number.
        /// </summary>
        public string SmsMk = "MK|8785";

        public const long StartMoney = 100000;
        public const long StartMoneyK = 100000;

        /// <summary>
        /// Accounts by lower-case user name; device and Facebook accounts by their key as well.
        /// </summary>
        public Dictionary<string, Account> AccountsByName = new Dictionary<string, Account>();
        public Dictionary<string, Account> AccountsByDevice = new Dictionary<string, Account>();
        public Dictionary<string, Account> AccountsByToken = new Dictionary<string, Account>();

        /// <summary>
        /// The captcha last given to each connection (ClientSession.Id).
        /// </summary>
        public Dictionary<int, string> Captchas = new Dictionary<int, string>();

        private int lastUserId = 100000;

        public Account FindAccount(string userName)
        {
            Account account;
            AccountsByName.TryGetValue((userName ?? string.Empty).ToLowerInvariant(), out account);
            return account;
        }

        public Account AccountOf(User user)
        {
            return user == null ? null : FindAccount(user.userName);
        }

        /// <summary>
        /// loginType 0 for a user name and password, 1 for a device, 2 for Facebook.
        /// </summary>
        public Account CreateAccount(string userName, string password, string displayName, int loginType)
        {
            lastUserId++;
            User user = new User();
            user.userId = lastUserId.ToString();
            user.userName = string.IsNullOrEmpty(userName) ? (loginType == 1 ? "khach" : "fb") + lastUserId : userName.ToLowerInvariant();
            user.displayName = displayName ?? string.Empty;
            user.avatar = "avatar_01";
            user.money = StartMoney;
            user.money_k = StartMoneyK;
            user.level = 1;
            user.loginType = loginType;
            user.created = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            user.gameId = string.Empty;
            user.activeConfig = DefaultActiveConfig();
            Account account = new Account { User = user, Password = password };
            AccountsByName[user.userName] = account;
            return account;
        }

        public bool DisplayNameTaken(string displayName, User except)
        {
            foreach (Account account in AccountsByName.Values)
            {
                if (account.User != except && string.Equals(account.User.displayName, displayName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A new session id for the user, kept in Sessions so lgi 7 restores it.
        /// </summary>
        public string OpenSession(User user)
        {
            string sessionId = RandomText("0123456789abcdef", 32);
            user.sessionId = sessionId;
            user.chd = CanSpinZodiac(user) ? 1 : 0;
            Sessions[sessionId] = user;
            return sessionId;
        }

        public string NewCaptcha(int connectionId)
        {
            string captcha = RandomText("abcdefghkmnpqrstuvwxyz23456789", 5);
            Captchas[connectionId] = captcha;
            return captcha;
        }

        public string NewOtp()
        {
            return RandomText("0123456789", 6);
        }

        private string RandomText(string alphabet, int length)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                text.Append(alphabet[Random.Next(alphabet.Length)]);
            }

            return text.ToString();
        }

        private static ActiveConfig DefaultActiveConfig()
        {
            return new ActiveConfig
            {
                vip = true, cashout = true, money_k = true, ex_money = true, level = true, mission_tab = true,
                iap = true, none_iap = true, mail_cashout = true, support = true, popup_mission = true, popup_ads = false,
                notify = true, cashin_card = true, cashin_sms = true, cashout_bank = true, cashout_card = true, daily = true,
                shop = true, shop_link = string.Empty
            };
        }
    }

    /// <summary>
    /// For every handler group: the user logged in on a connection, and balances.
    /// </summary>
    public static class Accounts
    {
        /// <summary>
        /// The User of this connection's session (the one the client sees); GameError when nobody
        /// is logged in.
        /// </summary>
        public static User UserOf(RequestContext context)
        {
            User user = UserOrNull(context);
            if (user == null)
            {
                throw new GameError(2, "Đại gia cần phải đăng nhập");
            }

            return user;
        }

        /// <summary>
        /// The User of this connection's session, or null when nobody is logged in.
        /// </summary>
        public static User UserOrNull(RequestContext context)
        {
            return UserOrNull(context.State, context.Session);
        }

        public static User UserOrNull(State state, ClientSession session)
        {
            User user;
            if (session.SessionId == null || !state.Sessions.TryGetValue(session.SessionId, out user))
            {
                return null;
            }

            return user;
        }

        /// <summary>
        /// Adds amount (negative to take) to money (moneyType 0) or money_k (1) and returns the new
        /// balance; GameError 3 when the balance would go below zero.
        /// </summary>
        public static long ChangeMoney(User user, long amount, int moneyType)
        {
            long balance = (moneyType == 0 ? user.money : user.money_k) + amount;
            if (balance < 0)
            {
                throw new GameError(3, "Đại gia không đủ tiền, vui lòng nạp thêm");
            }

            if (moneyType == 0)
            {
                user.money = balance;
            }
            else
            {
                user.money_k = balance;
            }

            return balance;
        }

        /// <summary>
        /// The inf 0 push (INF0_Push) to every connection this user is logged in on, so the client
        /// takes the new balances, avatar and name.
        /// </summary>
        public static void PushUserInfo(RequestContext context, User user)
        {
            Assets.Scripts.XocDia.Network.INF.INF0_Push push = new Assets.Scripts.XocDia.Network.INF.INF0_Push();
            push.user = user;
            push.up = new Assets.Scripts.XocDia.Network.INF.Up { avatar = user.avatar, displayName = user.displayName };
            foreach (ClientSession client in context.Host.Clients())
            {
                if (UserOrNull(context.State, client) == user)
                {
                    client.Push("inf", 0, push);
                }
            }
        }
    }
}
