// Game server stand-in (the real game server is not available here): the lobby services' state (mail, news, events, jackpots, zodiac, agents, gift codes, Facebook rewards).
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Api.Top;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.CHD;
using Assets.Scripts.XocDia.Network.DLI;
using Assets.Scripts.XocDia.Network.GIF;
using Assets.Scripts.XocDia.Network.HUX;
using Assets.Scripts.XocDia.Network.TML;
using MailGift = Assets.Scripts.XocDia.Views.Lobby.NhiemVu.Gift;
using CodeGift = Assets.Scripts.XocDia.Network.SPN.Gift;

namespace GameServer
{
    public partial class State
    {
        /// <summary>
        /// Mail types as the client's MailType enum numbers them; 6 and 7 are the VIP and level
        /// reward lists, built from the user each time.
        /// </summary>
        public const int MailSystem = 0, MailPersonal = 1, MailEvents = 2, MailSpecialOffer = 3, MailTestSpecialOffer = 4, MailVip = 6, MailLevel = 7;

        /// <summary>
        /// Gift types of mail items and gift codes: Ring (money), Xu (money_k), EXP.
        /// </summary>
        public const int GiftRing = 0, GiftXu = 1, GiftExp = 2;

        /// <summary>
        /// The lobby ticker's news lines (not 0).
        /// </summary>
        public List<string> News = new List<string>
        {
            "Chào mừng đại gia đến với Xóc Đĩa, chúc đại gia chơi game vui vẻ!",
            "Nạp thẻ lần đầu nhận thêm 50% giá trị thẻ nạp.",
            "Đua top đại gia tuần: phần thưởng lên tới 10.000.000 Ring."
        };

        /// <summary>
        /// Event pages (evn 0); the handler turns each name into image and content links on the
        /// HTTP port.
        /// </summary>
        public List<string> EventPages = new List<string> { "nap-the-lan-dau", "dua-top-dai-gia" };

        /// <summary>
        /// Seconds between two jackpot pushes (hux 11) and between two bot chat lines (CHA 0); 0
        /// stops them.
        /// </summary>
        public double PotPushSeconds = 10;
        public double BotChatSeconds = 60;

        public const int LobbyChatRoom = 696969, MiniGameChatRoom = 969696;

        public List<string> BotNames = new List<string> { "Đại Gia Hà Nội", "Cô Ba Sài Gòn", "Vua Xóc Đĩa" };
        public List<string> BotLines = new List<string>
        {
            "Hôm nay chẵn về liên tục, anh em theo chẵn đi!",
            "Vừa nổ hũ Mini Poker, sướng quá!",
            "Tài xỉu phiên này ai theo tài không?",
            "Chúc anh em một ngày đỏ bạc!"
        };

        private readonly Dictionary<string, List<Mail>> mails = new Dictionary<string, List<Mail>>();
        private int nextMailId;
        private readonly Dictionary<string, long> exp = new Dictionary<string, long>();
        private readonly Dictionary<string, DateTime> zodiacDays = new Dictionary<string, DateTime>();
        private readonly Dictionary<string, DateTime> facebookDays = new Dictionary<string, DateTime>();
        private Dictionary<string, SLOPot_Response> pots;

        /// <summary>
        /// Today's date for the once-a-day rules; tests may move it.
        /// </summary>
        public Func<DateTime> Today = () => DateTime.Now.Date;

        // ---------------------------------------------------------------- mail

        /// <summary>
        /// The user's stored mails (types 0-4), given on first use: a welcome gift, a newcomer
        /// gift, an event gift, an offer and the offer progress lines.
        /// </summary>
        public List<Mail> MailsOf(User user)
        {
            List<Mail> list;
            if (!mails.TryGetValue(user.userId, out list))
            {
                list = new List<Mail>
                {
                    NewMail(MailSystem, "Lịch bảo trì", "Hệ thống bảo trì định kỳ từ 2h đến 4h sáng thứ Hai hằng tuần."),
                    NewMail(MailSystem, "Chào mừng tân thủ", "Chào mừng " + user.displayName + " đến với Xóc Đĩa. Mời đại gia nhận quà khởi nghiệp.", Gift(GiftRing, 10000)),
                    NewMail(MailPersonal, "Quà đăng nhập", "Cảm ơn đại gia đã đồng hành cùng Xóc Đĩa.", Gift(GiftXu, 5000), Gift(GiftExp, 100)),
                    NewMail(MailEvents, "Sự kiện đua top", "Phần thưởng sự kiện đua top đại gia tuần.", Gift(GiftRing, 20000)),
                    NewMail(MailSpecialOffer, "Ưu đãi nạp thẻ", "Nạp thẻ lần đầu nhận thêm 50% giá trị thẻ nạp.")
                };
                Mail topUp = NewMail(MailTestSpecialOffer, "Nạp thẻ", string.Empty);
                topUp.num = 3;
                Mail play = NewMail(MailTestSpecialOffer, "Chơi Xóc Đĩa", string.Empty);
                play.num = 10;
                list.Add(topUp);
                list.Add(play);
                mails[user.userId] = list;
            }

            return list;
        }

        /// <summary>
        /// Puts a new mail in the user's box; the handler pushes tml 3.
        /// </summary>
        public Mail AddMail(User user, int type, string title, string message, params MailGift[] items)
        {
            Mail mail = NewMail(type, title, message, items);
            MailsOf(user).Add(mail);
            return mail;
        }

        private Mail NewMail(int type, string title, string message, params MailGift[] items)
        {
            Mail mail = new Mail();
            nextMailId++;
            mail.id = "M" + nextMailId;
            mail.type = type;
            mail.mail_type = type;
            mail.title = title;
            mail.message = message;
            mail.items = items.ToList();
            mail.time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            return mail;
        }

        private static MailGift Gift(int type, int value)
        {
            return new MailGift { type = type, value = value, description = CodeDescription(type, value) };
        }

        /// <summary>
        /// Mails of one type, newest (last added) first; VIP and level lists are the tiers marked reached.
        /// </summary>
        public List<Mail> MailList(User user, int type)
        {
            if (type == MailVip)
            {
                long[] topUp = { 100000, 500000, 2000000, 10000000, 50000000 };
                return topUp.Select((money, i) => new Mail
                {
                    id = "VIP" + (i + 1), type = MailVip, title = "VIP " + (i + 1), money = (int)money,
                    message = "Tổng nạp " + StringClass.FormatFormMoney(money) + " Ring, nhận thêm " + (i + 1) * 2 + "% khi nạp.",
                    isActive = user.vip >= i + 1
                }).ToList();
            }

            if (type == MailLevel)
            {
                return Enumerable.Range(1, 10).Select(level => new Mail
                {
                    id = "LV" + level, type = MailLevel, title = "Cấp " + level,
                    message = "Đạt cấp " + level + " nhận " + StringClass.FormatFormMoney(level * 1000L) + " Ring.",
                    isActive = user.level >= level
                }).ToList();
            }

            List<Mail> list = MailsOf(user).Where(m => m.type == type).ToList();
            list.Reverse();
            return list;
        }

        /// <summary>
        /// Mails that make the lobby badge: unread (status 0) system and personal mails.
        /// </summary>
        public int UnreadMails(User user)
        {
            return MailsOf(user).Count(m => m.status == 0 && (m.type == MailSystem || m.type == MailPersonal));
        }

        public Mail FindMail(User user, string mailId)
        {
            Mail mail = MailsOf(user).FirstOrDefault(m => m.id == mailId);
            if (mail == null)
            {
                throw new GameError(1, "Thư không tồn tại");
            }

            return mail;
        }

        /// <summary>
        /// Credits the mail's gifts once and empties it; returns the message the client shows.
        /// </summary>
        public string ClaimMail(User user, string mailId)
        {
            Mail mail = FindMail(user, mailId);
            if (mail.items == null || mail.items.Count == 0)
            {
                throw new GameError(2, mail.isActive ? "Quà trong thư đã được nhận" : "Thư không có quà");
            }

            string received = string.Join(", ", mail.items.Select(g => Credit(user, g.type, g.value)));
            mail.items = new List<MailGift>();
            mail.isActive = true;
            mail.status = 1;
            return "Nhận quà thành công: " + received;
        }

        // ---------------------------------------------------------------- money

        /// <summary>
        /// Adds one gift to the user's balances; returns its text ("+10.000 Ring").
        /// </summary>
        public string Credit(User user, int type, long value)
        {
            switch (type)
            {
                case GiftRing:
                case GiftXu:
                    Accounts.ChangeMoney(user, value, type);
                    break;
                case GiftExp:
                    exp[user.userId] = ExpOf(user) + value;
                    break;
            }

            return CodeDescription(type, value);
        }

        private static string CodeDescription(int type, long value)
        {
            return new CodeGift { type = type, value = (int)value }.GetDescription();
        }

        public long ExpOf(User user)
        {
            long value;
            exp.TryGetValue(user.userId, out value);
            return value;
        }

        // ---------------------------------------------------------------- jackpots

        /// <summary>
        /// Pot values per game at the three bet levels: mini poker (pkm), the wheel and both Mari
        /// slots (spn), and each slot machine (slo) and slot 33 (sl3) by index.
        /// </summary>
        public List<SLOPot_Response> Pots()
        {
            if (pots == null)
            {
                pots = new Dictionary<string, SLOPot_Response>();
                AddPot("pkm", null, 500000, 98.5f);
                AddPot("spn", null, 300000, 97f);
                for (int i = 0; i < 6; i++)
                {
                    AddPot("slo", i.ToString(), 1000000 + i * 100000, 97.5f + i * 0.1f);
                    AddPot("sl3", i.ToString(), 800000 + i * 100000, 97f + i * 0.1f);
                }
            }

            return pots.Values.ToList();
        }

        private void AddPot(string gameId, string subGameId, long baseValue, float winRate)
        {
            SLOPot_Response pot = new SLOPot_Response();
            pot.gameId = gameId;
            pot.subGameId = subGameId;
            pot.money = new[] { baseValue, baseValue * 10, baseValue * 100 };
            pot.loseMoney = new long[3];
            pot.position = new int[3];
            pot.winRate = winRate;
            pots[gameId + "/" + subGameId] = pot;
        }

        /// <summary>
        /// Every pot grows by a little of what players lose at its bet level (100, 1.000, 10.000).
        /// </summary>
        public List<SLOPot_Response> GrowPots()
        {
            List<SLOPot_Response> all = Pots();
            foreach (SLOPot_Response pot in all)
            {
                for (int i = 0; i < pot.money.Length; i++)
                {
                    long bet = i == 0 ? 100 : i == 1 ? 1000 : 10000;
                    long lost = bet * Random.Next(0, 20);
                    pot.money[i] += lost / 100;
                    pot.loseMoney[i] += lost;
                }
            }

            return all;
        }

        // ---------------------------------------------------------------- leaderboards

        /// <summary>
        /// Big wins per game id (lower case) that the games report; top 1 lists them.
        /// </summary>
        public Dictionary<string, List<TopHonorResponse>> Honors = new Dictionary<string, List<TopHonorResponse>>();

        public void AddHonor(string gameId, string displayName, long money, string note)
        {
            string key = (gameId ?? string.Empty).ToLower();
            if (!Honors.ContainsKey(key))
            {
                Honors[key] = new List<TopHonorResponse>();
            }

            Honors[key].Add(new TopHonorResponse { displayName = displayName, money = money, note = note });
        }

        /// <summary>
        /// The accounts the server knows, one per user id.
        /// </summary>
        public List<User> KnownUsers()
        {
            return AccountsByName.Values.Select(a => a.User).Distinct().ToList();
        }

        /// <summary>
        /// Richest accounts first (top 0).
        /// </summary>
        public List<TopPlayerResponse> TopPlayers(int count)
        {
            return KnownUsers().OrderByDescending(u => u.money).ThenBy(u => u.userId, StringComparer.Ordinal).Take(count)
                .Select((u, i) => new TopPlayerResponse
                {
                    stt = i + 1,
                    user = new UserTop { userId = u.userId, displayName = u.displayName, avatar = u.avatar, vip = u.vip, level = u.level, exp = ExpOf(u), money = u.money }
                }).ToList();
        }

        /// <summary>
        /// A game's honour board (top 1): its reported wins, biggest first; before any win, its
        /// players ranked by balance.
        /// </summary>
        public List<TopHonorResponse> TopHonors(string gameId, int count)
        {
            List<TopHonorResponse> wins;
            IEnumerable<TopHonorResponse> rows;
            if (Honors.TryGetValue((gameId ?? string.Empty).ToLower(), out wins) && wins.Count > 0)
            {
                rows = wins.OrderByDescending(w => w.money);
            }
            else
            {
                rows = KnownUsers().OrderByDescending(u => u.money).ThenBy(u => u.userId, StringComparer.Ordinal)
                    .Select(u => new TopHonorResponse { displayName = u.displayName, money = u.money, note = "Đại gia" });
            }

            return rows.Take(count).Select((r, i) => new TopHonorResponse { stt = i + 1, displayName = r.displayName, money = r.money, note = r.note }).ToList();
        }

        // ---------------------------------------------------------------- zodiac

        /// <summary>
        /// The wheel's 12 segments: Ring, Xu, EXP.
        /// </summary>
        public static readonly int[][] ZodiacPrizes =
        {
            new[] { 1000, 0, 0 }, new[] { 0, 1000, 0 }, new[] { 0, 0, 50 }, new[] { 2000, 0, 0 },
            new[] { 0, 2000, 0 }, new[] { 0, 0, 100 }, new[] { 5000, 0, 0 }, new[] { 0, 5000, 0 },
            new[] { 0, 0, 200 }, new[] { 10000, 0, 0 }, new[] { 0, 10000, 0 }, new[] { 50000, 0, 0 }
        };

        public bool CanSpinZodiac(User user)
        {
            DateTime day;
            return !zodiacDays.TryGetValue(user.userId, out day) || day != Today();
        }

        /// <summary>
        /// One spin a day: picks a segment, credits it and clears the user's chd.
        /// </summary>
        public CHD0_Response SpinZodiac(User user)
        {
            if (!CanSpinZodiac(user))
            {
                throw new GameError(1, "Hôm nay đại gia đã quay rồi, mời quay lại vào ngày mai");
            }

            zodiacDays[user.userId] = Today();
            int index = Random.Next(ZodiacPrizes.Length);
            int[] prize = ZodiacPrizes[index];
            Credit(user, GiftRing, prize[0]);
            Credit(user, GiftXu, prize[1]);
            Credit(user, GiftExp, prize[2]);
            user.chd = 0;

            CHD0_Response response = new CHD0_Response();
            response.result = new Result { index = index, type = prize[0] > 0 ? GiftRing : prize[1] > 0 ? GiftXu : GiftExp };
            response.money = prize[0];
            response.moneyK = prize[1];
            response.exp = prize[2];
            response.user = new UserResult { userId = user.userId, money = user.money, money_k = user.money_k };
            return response;
        }

        // ---------------------------------------------------------------- agents

        /// <summary>
        /// Agents by location (0 Miền Bắc, 1 Miền Trung, 2 Miền Nam).
        /// </summary>
        public Dictionary<int, List<DLI0_Response>> Agents = new Dictionary<int, List<DLI0_Response>>
        {
            { 0, new List<DLI0_Response>
                {
                    new DLI0_Response { displayName = "Đại lý Hà Nội", userId = "dl_hanoi", phone1 = "0912000001", phone2 = "0912000001", fbLink = "https://www.facebook.com/dlhanoi" },
                    new DLI0_Response { displayName = "Đại lý Hải Phòng", userId = "dl_haiphong", phone1 = "0912000002", phone2 = "0912000002", fbLink = "https://www.facebook.com/dlhaiphong" }
                } },
            { 1, new List<DLI0_Response>
                {
                    new DLI0_Response { displayName = "Đại lý Đà Nẵng", userId = "dl_danang", phone1 = "0905000001", phone2 = "0905000001", fbLink = "https://www.facebook.com/dldanang" }
                } },
            { 2, new List<DLI0_Response>
                {
                    new DLI0_Response { displayName = "Đại lý Sài Gòn", userId = "dl_saigon", phone1 = "0908000001", phone2 = "0908000001", fbLink = "https://www.facebook.com/dlsaigon" }
                } }
        };

        // ---------------------------------------------------------------- gift codes

        public class GiftCode
        {
            public string Name;
            public List<CodeGift> Gifts;
            public long Created;
            public string UsedBy;
        }

        /// <summary>
        /// Codes by upper-case text; each works once.
        /// </summary>
        public Dictionary<string, GiftCode> GiftCodes = new Dictionary<string, GiftCode>
        {
            { "TANTHU", new GiftCode { Name = "Quà tân thủ", Gifts = new List<CodeGift> { new CodeGift { type = GiftRing, value = 10000 } } } },
            { "XUVANG", new GiftCode { Name = "Quà Xu", Gifts = new List<CodeGift> { new CodeGift { type = GiftXu, value = 5000 } } } },
            { "DAIGIA", new GiftCode { Name = "Quà đại gia", Gifts = new List<CodeGift> { new CodeGift { type = GiftRing, value = 50000 }, new CodeGift { type = GiftExp, value = 200 } } } }
        };

        public GIF0_Response RedeemGiftCode(User user, string code)
        {
            string key = (code ?? string.Empty).Trim().ToUpperInvariant();
            GiftCode gift;
            if (key.Length == 0 || !GiftCodes.TryGetValue(key, out gift))
            {
                throw new GameError(1, "Mã quà tặng không tồn tại");
            }

            if (gift.UsedBy != null)
            {
                throw new GameError(2, "Mã quà tặng đã được sử dụng");
            }

            gift.UsedBy = user.userId;
            foreach (CodeGift item in gift.Gifts)
            {
                Credit(user, item.type, item.value);
            }

            GIF0_Response response = new GIF0_Response();
            response.giftCode = key;
            response.name = gift.Name;
            response.gifts = gift.Gifts;
            response.created = gift.Created;
            response.active = false;
            response.user = user;
            return response;
        }

        // ---------------------------------------------------------------- Facebook

        /// <summary>
        /// Share (type 0) and invite (type 1) each pay once a day; returns the Ring paid (0 when
        /// already paid today).
        /// </summary>
        public long FacebookReward(User user, int type)
        {
            if (type != 0 && type != 1)
            {
                throw new GameError(1, "Yêu cầu không hợp lệ");
            }

            string key = user.userId + "/" + type;
            DateTime day;
            if (facebookDays.TryGetValue(key, out day) && day == Today())
            {
                return 0;
            }

            facebookDays[key] = Today();
            long reward = type == 0 ? 2000 : 1000;
            Credit(user, GiftRing, reward);
            return reward;
        }
    }
}
