// Game server stand-in (the real game server is not available here): money side of the state (cash in, Xu, VIP, cash out, transfers).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts.XocDia.Controllers.Api.CAS;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.CRT;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;

namespace GameServer
{
    /// <summary>
    /// What the cash desk remembers of one user; the balances themselves are the User's money
    /// (Ring) and money_k (Xu), and its VIP level is User.vip.
    /// </summary>
    public class CashAccount
    {
        /// <summary>
        /// VNĐ paid in so far (cards and in-app purchases); the VIP level follows it.
        /// </summary>
        public long VipPoints;

        public List<CashInHistory> CashIns = new List<CashInHistory>();
        public List<CashOutHistory> CashOuts = new List<CashOutHistory>();
        public HashSet<int> VipClaimed = new HashSet<int>();

        /// <summary>
        /// No cash-out (card or bank) before this time.
        /// </summary>
        public DateTime NextCashOut = DateTime.MinValue;
    }

    public partial class State
    {
        /// <summary>
        /// Phone-card face values taken for cash-in, as the config's telPriceIn.
        /// </summary>
        public static readonly long[] CardPrices = { 10000, 20000, 50000, 100000, 200000, 500000 };

        /// <summary>
        /// Carriers of cash-in cards, in the order of CashInHistory.type (3 is the in-app purchase).
        /// </summary>
        public static readonly string[] CardTelcos = { "viettel", "vinaphone", "mobifone", "visa", "gate", "vcoin" };

        /// <summary>
        /// Phone cards given for cash-out (CashOutView's price table), their names, and the Ring
        /// cost of one VNĐ of card.
        /// </summary>
        public static readonly int[] CashOutValues = { 50000, 100000, 200000, 500000 };
        public static readonly string[] CashOutTelcos = { "Viettel", "Vinaphone", "Mobifone" };
        public const double CashOutRate = 1.2;
        public const int CashOutMaxCards = 5;

        /// <summary>
        /// VIP tiers: VNĐ paid in to reach tier i + 1, and its reward in Ring.
        /// </summary>
        public static readonly long[] VipTargets = { 100000, 500000, 2000000, 5000000, 20000000 };
        public static readonly long[] VipRewards = { 10000, 50000, 200000, 500000, 2000000 };

        /// <summary>
        /// Xu packs: Ring paid and Xu received.
        /// </summary>
        public static readonly int[] XuPackCosts = { 10000, 50000, 100000, 500000 };
        public static readonly int[] XuPackValues = { 10000, 52000, 105000, 550000 };

        /// <summary>
        /// Amounts offered for a transfer to a bank account, in Ring.
        /// </summary>
        public static readonly long[] BankTransferPrices = { 100000, 200000, 500000, 1000000, 2000000 };

        public Dictionary<string, CashAccount> CashAccounts = new Dictionary<string, CashAccount>();

        /// <summary>
        /// Cards (carrier + serial) and store purchase tokens already credited.
        /// </summary>
        public HashSet<string> UsedCards = new HashSet<string>();
        public HashSet<string> UsedPurchases = new HashSet<string>();

        /// <summary>
        /// The store's public key (SubjectPublicKeyInfo) that purchase signatures are checked with; without
        /// one, as here where no store is connected, no purchase verifies. Tests set it from the billing stand-in.
        /// </summary>
        public byte[] StoreKey;

        public TimeSpan CashOutCoolDown = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Clock of the cash desk (history times, cool-down); tests may move it.
        /// </summary>
        public Func<DateTime> CashClock = () => DateTime.UtcNow;

        public CashAccount CashOf(User user)
        {
            CashAccount account;
            if (!CashAccounts.TryGetValue(user.userId, out account))
            {
                account = new CashAccount();
                CashAccounts[user.userId] = account;
            }

            return account;
        }

        /// <summary>
        /// An account's user by id, login name or display name (names in any case); null if none.
        /// </summary>
        public User FindUser(string idOrName)
        {
            if (string.IsNullOrEmpty(idOrName))
            {
                return null;
            }

            List<User> users = AccountsByName.Values.Select(a => a.User).ToList();
            return users.FirstOrDefault(u => u.userId == idOrName)
                ?? users.FirstOrDefault(u => string.Equals(u.userName, idOrName, StringComparison.OrdinalIgnoreCase))
                ?? users.FirstOrDefault(u => string.Equals(u.displayName, idOrName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Highest VIP tier reached with these points, 0 below the first.
        /// </summary>
        public static int VipLevel(long points)
        {
            int level = 0;
            while (level < VipTargets.Length && points >= VipTargets[level])
            {
                level++;
            }

            return level;
        }

        /// <summary>
        /// Card format: the pin is 10 to 15 digits, the serial 10 to 15 letters or digits. Returns
        /// the refusal message, or null for a well-formed card.
        /// </summary>
        public static string CheckCard(string telco, string pin, string serial)
        {
            if (telco == null || Array.IndexOf(CardTelcos, telco.ToLower()) < 0 || telco.ToLower() == "visa")
            {
                return "Loại thẻ không hợp lệ";
            }

            if (string.IsNullOrEmpty(serial) || !Regex.IsMatch(serial, "^[A-Za-z0-9]{10,15}$"))
            {
                return "Mã Seri không hợp lệ";
            }

            if (string.IsNullOrEmpty(pin) || !Regex.IsMatch(pin, "^[0-9]{10,15}$"))
            {
                return "Mã thẻ không hợp lệ";
            }

            return null;
        }

        /// <summary>
        /// The SMS top-up offer (CRT 0 sms_config and tra 6): QuickCashIn offers 20.000 and 100.000.
        /// </summary>
        public static SmsConfig CashSmsConfig()
        {
            SmsConfig config = new SmsConfig();
            config.smsNumber = "8785";
            config.smsRegisterNumber = "8785";
            config.smsRegisterContent = "DK [optional]";
            config.smsFormat = new SmsFormat { viettel = "NAP [smsId] [optional]", mobiphone = "NAP [smsId] [optional]", vinaphone = "NAP [smsId] [optional]" };
            config.smsType = new List<SmsType>
            {
                new SmsType { smsId = "S10", price = 10000, kim = 8000, kimVip = 9000 },
                new SmsType { smsId = "S20", price = 20000, kim = 16000, kimVip = 18000 },
                new SmsType { smsId = "S50", price = 50000, kim = 40000, kimVip = 45000 },
                new SmsType { smsId = "S100", price = 100000, kim = 80000, kimVip = 90000 }
            };
            return config;
        }

        /// <summary>
        /// tra 3: card carriers (type 0), SMS (type 2) and the store products (type 3).
        /// </summary>
        public static List<CardType> CashInChannels()
        {
            return new List<CardType>
            {
                new CardType { id = 0, type = 0, index = 0, name = "Viettel" },
                new CardType { id = 1, type = 0, index = 1, name = "Vinaphone" },
                new CardType { id = 2, type = 0, index = 2, name = "Mobifone" },
                new CardType { id = 3, type = 2, index = 3, name = "SMS" },
                new CardType { id = 4, type = 3, index = 4, name = "Gói 22.000", price = 22000, kim = 20000, kimVip = 22000, productId = "ring.20k" },
                new CardType { id = 5, type = 3, index = 5, name = "Gói 55.000", price = 55000, kim = 50000, kimVip = 55000, productId = "ring.50k" },
                new CardType { id = 6, type = 3, index = 6, name = "Gói 109.000", price = 109000, kim = 100000, kimVip = 110000, productId = "ring.100k" },
                new CardType { id = 7, type = 3, index = 7, name = "Gói 549.000", price = 549000, kim = 500000, kimVip = 550000, productId = "ring.500k" }
            };
        }

        /// <summary>
        /// A delivered phone card's pin or serial: digits from the seeded Random.
        /// </summary>
        public string CardDigits(int length)
        {
            char[] digits = new char[length];
            for (int i = 0; i < length; i++)
            {
                digits[i] = (char)('0' + Random.Next(10));
            }

            return new string(digits);
        }
    }
}
