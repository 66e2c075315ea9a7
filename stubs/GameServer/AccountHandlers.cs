// Game server stand-in (the real game server is not available here): accounts (login, register, logout, profile).
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Assets.Scripts.XocDia.Controllers.Api.LGI;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.INF;
using Assets.Scripts.XocDia.Network.LGI;

namespace GameServer
{
    /// <summary>
    /// lgi 0, 1, 2, 4, 5, 6 and inf 2, 5, 6, 7. lgi 7 (restore) is in BootHandlers and reads
    /// State.Sessions, which the logins fill.
    /// </summary>
    public class AccountHandlers : IHandlers
    {
        private const string FacebookTokenPrefix = "fb-standin-";
        private const int OtpNeeded = 1101;

        private static readonly Regex UserNamePattern = new Regex("^[a-z0-9_]{6,32}$");
        private static readonly Regex PhonePattern = new Regex("^0[0-9]{9,10}$");

        private static readonly List<Bank> Banks = new List<Bank>
        {
            new Bank { bankId = "VCB", bankName = "Vietcombank" },
            new Bank { bankId = "CTG", bankName = "VietinBank" },
            new Bank { bankId = "BIDV", bankName = "BIDV" },
            new Bank { bankId = "AGR", bankName = "Agribank" },
            new Bank { bankId = "TCB", bankName = "Techcombank" },
            new Bank { bankId = "ACB", bankName = "ACB" },
            new Bank { bankId = "MB", bankName = "MB Bank" }
        };

        public void Register(HandlerTable table)
        {
            table.Add<LGI0_Request>("lgi", 0, Login);
            table.Add<LGI1_Request>("lgi", 1, Logout);
            table.Add<LGI2_Request>("lgi", 2, RegisterAccount);
            table.Add<LGI4_Request>("lgi", 4, FastLogin);
            table.Add<LoginTokenRequest>("lgi", 5, TokenLogin);
            table.Add<EmptyRequest>("lgi", 6, (context, request) => new Captcha { captcha = context.State.NewCaptcha(context.Session.Id) });
            table.Add<INF2_Request>("inf", 2, UpdateInfo);
            table.Add<EmptyRequest>("inf", 5, (context, request) => Banks);
            table.Add<INF6_Request>("inf", 6, UpdatePhone);
            table.Add<INF7_Request>("inf", 7, ConfirmOtp);
        }

        private object Login(RequestContext context, LGI0_Request request)
        {
            Account account = context.State.FindAccount(request.userName);
            if (account == null || account.Password == null || account.Password != request.userPassword)
            {
                throw new GameError(1, "Tên đăng nhập hoặc mật khẩu không đúng");
            }

            return LogIn(context, account, false);
        }

        /// <summary>
        /// The connection's session ends; the client then reconnects without one.
        /// </summary>
        private object Logout(RequestContext context, LGI1_Request request)
        {
            if (context.Session.SessionId != null)
            {
                context.State.Sessions.Remove(context.Session.SessionId);
                context.Session.SessionId = null;
            }

            return new OkResponse();
        }

        /// <summary>
        /// The captcha must be the one this connection was given (lgi 6), in any case; the client
        /// logs in afterwards with lgi 0.
        /// </summary>
        private object RegisterAccount(RequestContext context, LGI2_Request request)
        {
            State state = context.State;
            string captcha;
            if (!state.Captchas.TryGetValue(context.Session.Id, out captcha) || !string.Equals(captcha, request.captcha, StringComparison.OrdinalIgnoreCase))
            {
                throw new GameError(1, "Captcha không đúng!");
            }

            string userName = (request.userName ?? string.Empty).ToLowerInvariant();
            if (!UserNamePattern.IsMatch(userName))
            {
                throw new GameError(1, "Tên đăng nhập phải có từ 6 đến 32 ký tự, không chứa ký tự đặc biệt");
            }

            if (request.userPassword == null || request.userPassword.Length < 6 || request.userPassword.Length > 32)
            {
                throw new GameError(1, "Mật khẩu phải có từ 6 đến 32 ký tự");
            }

            if (state.FindAccount(userName) != null)
            {
                throw new GameError(1, "Tên đăng nhập đã tồn tại");
            }

            string displayName = (request.displayName ?? string.Empty).Trim();
            if (displayName.Length > 0 && state.DisplayNameTaken(displayName, null))
            {
                throw new GameError(1, "Tên hiển thị đã tồn tại");
            }

            state.Captchas.Remove(context.Session.Id);
            state.CreateAccount(userName, request.userPassword, displayName, 0);
            return new OkResponse();
        }

        /// <summary>
        /// One account per device id, made on its first login.
        /// </summary>
        private object FastLogin(RequestContext context, LGI4_Request request)
        {
            if (string.IsNullOrEmpty(request.deviceInfo))
            {
                throw new GameError(1, "Không xác định được thiết bị");
            }

            Account account;
            bool created = false;
            if (!context.State.AccountsByDevice.TryGetValue(request.deviceInfo, out account))
            {
                account = context.State.CreateAccount(null, null, string.Empty, 1);
                context.State.AccountsByDevice[request.deviceInfo] = account;
                created = true;
            }

            return LogIn(context, account, created);
        }

        /// <summary>
        /// Only the Facebook stand-in's tokens are accepted; one account per token.
        /// </summary>
        private object TokenLogin(RequestContext context, LoginTokenRequest request)
        {
            if (request.channel != LoginTokenApi.FACEBOOK || request.accessToken == null || !request.accessToken.StartsWith(FacebookTokenPrefix, StringComparison.Ordinal))
            {
                throw new GameError(1, "Đăng nhập Facebook không thành công");
            }

            Account account;
            bool created = false;
            if (!context.State.AccountsByToken.TryGetValue(request.accessToken, out account))
            {
                account = context.State.CreateAccount(null, null, request.displayName, 2);
                context.State.AccountsByToken[request.accessToken] = account;
                created = true;
            }

            return LogIn(context, account, created);
        }

        /// <summary>
        /// A new session for this connection (its previous one ends); the User goes back with it.
        /// </summary>
        private static User LogIn(RequestContext context, Account account, bool created)
        {
            if (context.Session.SessionId != null)
            {
                context.State.Sessions.Remove(context.Session.SessionId);
            }

            User user = account.User;
            context.Session.SessionId = context.State.OpenSession(user);
            user.register = created;
            user.activeConfig.shop_link = "http://" + context.Host.Address + ":" + context.Host.HttpPort + "/shop?userId={0}&sessionId={1}";
            return user;
        }

        /// <summary>
        /// Only the fields the client filled change; a new password needs the old one. The
        /// client's copy is refreshed by the inf 0 push.
        /// </summary>
        private object UpdateInfo(RequestContext context, INF2_Request request)
        {
            User user = Accounts.UserOf(context);
            Account account = context.State.AccountOf(user);
            if (!string.IsNullOrEmpty(request.newPassword))
            {
                if (account.Password == null || account.Password != request.password)
                {
                    throw new GameError(1, "Mật khẩu cũ không đúng");
                }

                if (request.newPassword.Length < 6 || request.newPassword.Length > 32)
                {
                    throw new GameError(1, "Mật khẩu mới phải có từ 6 đến 32 ký tự");
                }
            }

            string displayName = request.displayName == null ? null : request.displayName.Trim();
            if (!string.IsNullOrEmpty(displayName))
            {
                if (displayName.Length < 4 || displayName.Length > 32)
                {
                    throw new GameError(1, "Tên hiển thị phải có từ 4 đến 32 ký tự");
                }

                if (context.State.DisplayNameTaken(displayName, user))
                {
                    throw new GameError(1, "Tên hiển thị đã tồn tại");
                }
            }

            if (!string.IsNullOrEmpty(request.avatar) && !Regex.IsMatch(request.avatar, "^avatar_[0-9]{2}$"))
            {
                throw new GameError(1, "Ảnh đại diện không hợp lệ");
            }

            if (!string.IsNullOrEmpty(request.bankId) && !Banks.Exists(b => b.bankId == request.bankId))
            {
                throw new GameError(1, "Ngân hàng không hợp lệ");
            }

            if (!string.IsNullOrEmpty(request.bankAccount) && !Regex.IsMatch(request.bankAccount, "^[0-9]{6,32}$"))
            {
                throw new GameError(1, "Số thẻ ATM không hợp lệ");
            }

            if (!string.IsNullOrEmpty(request.newPassword))
            {
                account.Password = request.newPassword;
            }

            user.displayName = string.IsNullOrEmpty(displayName) ? user.displayName : displayName;
            user.avatar = Pick(request.avatar, user.avatar);
            user.email = Pick(request.email, user.email);
            user.phone = Pick(request.phone, user.phone);
            user.bankId = Pick(request.bankId, user.bankId);
            user.bankAccount = Pick(request.bankAccount, user.bankAccount);
            user.bankAccountName = Pick(request.bankAccountName, user.bankAccountName);
            user.bankBranchName = Pick(request.bankBranchName, user.bankBranchName);
            Accounts.PushUserInfo(context, user);
            return new OkResponse();
        }

        private static string Pick(string value, string current)
        {
            return string.IsNullOrEmpty(value) ? current : value;
        }

        /// <summary>
        /// A new number needs an OTP: it is "sent" (printed in the server log) and error 1101 asks the
        /// client for it.
        /// </summary>
        private object UpdatePhone(RequestContext context, INF6_Request request)
        {
            User user = Accounts.UserOf(context);
            string phone = (request.phone ?? string.Empty).Trim();
            if (!PhonePattern.IsMatch(phone))
            {
                throw new GameError(1, "Số điện thoại không hợp lệ");
            }

            if (phone == user.phone)
            {
                throw new GameError(1, "Số điện thoại không thay đổi");
            }

            Account account = context.State.AccountOf(user);
            account.PendingPhone = phone;
            account.PendingOtp = context.State.NewOtp();
            context.Host.Log("[sms] to " + phone + ": Ma OTP cua ban la " + account.PendingOtp);
            throw new GameError(OtpNeeded, "Vui lòng nhập mã OTP đã gửi tới số " + phone);
        }

        private object ConfirmOtp(RequestContext context, INF7_Request request)
        {
            User user = Accounts.UserOf(context);
            Account account = context.State.AccountOf(user);
            if (account.PendingOtp == null)
            {
                throw new GameError(1, "Vui lòng nhập số điện thoại trước");
            }

            if (request.otp != account.PendingOtp)
            {
                throw new GameError(1102, "Mã OTP không đúng");
            }

            user.phone = account.PendingPhone;
            account.PendingPhone = null;
            account.PendingOtp = null;
            return new INF7_Response { userId = user.userId, phone = user.phone };
        }
    }
}
