using System;
using System.Linq;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Views.Lobby;
using Assets.Scripts.XocDia.Views.Lobby.Cash;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using XocDia.Views.Lobby.Cash;
using Xunit;
using Object = UnityEngine.Object;
using static Tests.World;
using CashVipItemView = Assets.Scripts.XocDia.Views.Lobby.Cash.VipItemView;

namespace Tests
{
    /// <summary>
    /// Cash jobs (cash in, Xu, VIP, cash out, transfers) through the views' own handlers, for a user whose
    /// saved session the client restores (lgi 7), against the server stand-in.
    /// </summary>
    public class CashTests
    {
        /// <summary>
        /// Twelve-digit card code shared by every card expected to go through; each accepted card
        /// gets its own serial, since the same code and serial sent twice is refused as used.
        /// </summary>
        const string Pin = "123456789012";

        /// <summary>A new account (user name and password) with that money and no Xu, and a session for it.</summary>
        static User NewUser(World world, string name, long money = 0, Action<User> setup = null, Action<ActiveConfig> config = null)
        {
            // The callback fills the user in a fixed order: money, zero Xu, a fresh ActiveConfig
            // with card, SMS, IAP and shop on, then the config tweaks, then setup, and OpenSession
            // last, so setup can override money and the session opens for the finished user.
            return world.NewUser(name, "matkhau1", name, user =>
            {
                user.money = money;
                user.money_k = 0;
                // The shop link's {0} and {1} become the user id and session id, as the opened URL
                // in SmsShopLinkAndCashInHistory shows.
                user.activeConfig = new ActiveConfig { iap = true, cashin_card = true, cashin_sms = true, shop = true, shop_link = "http://127.0.0.1/shop?u={0}&s={1}" };
                if (config != null) config(user.activeConfig);
                if (setup != null) setup(user);
                world.Server.State.OpenSession(user);
            });
        }

        /// <summary>A client in the Lobby logged in as a new user with that money (the client restores its session, lgi 7).</summary>
        static World LoggedIn(string name, long money, out User user, Action<User> setup = null, Action<ActiveConfig> config = null)
        {
            var world = new World();
            world.Server.Log = line => { };
            // C# forbids capturing an out parameter in a lambda, so the wait below reads this
            // local copy instead of user.
            User created = user = NewUser(world, name, money, setup, config);
            world.Until(() => SceneManager.GetActiveScene().name == "Lobby", "the Lobby");
            // The saved session id is handed over only after the Lobby is up, and the wait holds
            // until the client's user is the new one.
            world.Click("NetworkProcessor.CheckReconnect " + user.sessionId);
            world.Until(() => ClientConfigs.User != null && ClientConfigs.User.userId == created.userId, "the restored session");
            world.Run(0.5);
            return world;
        }

        /// <summary>Opens a page of the lobby the way its button does, and lets it slide in.</summary>
        static T Open<T>(World world, string opener) where T : Component
        {
            world.Click(opener);
            // One second lets the page slide in before it is searched for.
            world.Run(1);
            T view = Object.FindObjectOfType<T>();
            // FindObjectOfType gives null when no such view is shown; the message names the
            // missing type.
            Assert.True(view != null, typeof(T).Name + " is not shown");
            return view;
        }

        /// <summary>The legacy lobby's cash-in page (content 9) on one of its tabs: 0 channels, 1 history, 2 Xu, 3 VIP, 5 SMS.</summary>
        static void CashInTab(World world, int tab)
        {
            world.Click("LobbyViewManager.SetContentActive 9");
            world.Run(1);
            // Switches the tab through the page's TabButtonManager directly rather than through a
            // Click string.
            Object.FindObjectOfType<CashInContentView>().GetComponent<TabButtonManager>().ShowContent(tab);
            world.Run(1);
        }

        /// <summary>Clicks the row of a pooled list, as its UICallbackButton does.</summary>
        static void ClickRow<TRow>(World world, int index) where TRow : Component
        {
            // Rows are picked by index in FindObjectsOfType's result, so callers first wait for
            // the row count. The pointer event passed is null, so the row's handler must not read
            // it.
            Object.FindObjectsOfType<TRow>()[index].GetComponent<UICallbackButton>().OnPointerClick(null);
            world.Run(0.5);
        }

        [Fact]
        public void CardCashInCreditsTheFaceValueFromEachOfTheThreeForms()
        {
            using (var world = LoggedIn("an", 0, out User user, config: c => c.none_iap = true))
            {
                Open<CashInCardView>(world, "CashInViewManager.ShowPageCashInCard");
                // Telco index 0 is viettel, the first entry in the server's history checked at the
                // end.
                world.Click("CashInCardView.OnTelChanged 0");
                // Price index 2 is the 50.000 card: from a zero balance, the wait below holds only
                // at exactly 50000.
                world.Click("CashInCardView.OnPriceChanged 2");
                world.Type("CashInCardView.tbCardNumber", Pin);
                world.Type("CashInCardView.tbCardSeri", "10000000001");
                world.Click("CashInCardView.OnBtnAcceptClicked");
                world.Until(() => ClientConfigs.User.money == 50000, "the card's 50.000 Ring");
                Assert.Equal("Nạp thành công, đại gia được nhận 50.000 Ring và được tặng 5.000 Xu", Dialog());
                // The bonus is 5.000 Xu, a tenth of this 50.000 card, and Xu started at zero.
                Assert.Equal(5000, ClientConfigs.User.money_k);

                // The legacy lobby's form and the quick pop-up send no price: the carrier's value counts.
                CashInTab(world, 0);
                world.Until(() => Object.FindObjectsOfType<CardTypeView>().Length == 8, "the channels (tra 3)");
                ClickRow<CardTypeView>(world, 1);
                // Row 1 opens the Vinaphone form, which lists six values.
                world.Until(() => Object.FindObjectsOfType<MenhGiaItemView>().Length == 6, "the Vinaphone form's values (tra 4)");
                world.Type("CashInInputContentView.seri", "10000000002");
                world.Type("CashInInputContentView.pin", Pin);
                world.Click("CashInInputContentView.OnBtnNaptheClicked");
                // No value was picked, so the wait only asks that money rise above the first
                // card's 50000.
                world.Until(() => ClientConfigs.User.money > 50000, "the second card");

                world.Click("TopManager.ShowQuickCashIn");
                world.Run(0.5);
                // Card index 1 in the quick pop-up is mobifone, the third telco in the server's
                // history.
                world.Click("QuickCashIn.OnCadClicked 1");
                world.Type("QuickCashIn.serial", "10000000003");
                world.Type("QuickCashIn.pin", Pin);
                // Kept because the third card's value is not known in advance.
                long before = ClientConfigs.User.money;
                world.Click("QuickCashIn.OnNapCadClicked");
                world.Until(() => ClientConfigs.User.money > before, "the third card");

                Assert.Equal(world.Money(user), ClientConfigs.User.money);
                lock (world.Server.Sync)
                    Assert.Equal(new[] { "viettel", "vinaphone", "mobifone" }, world.Server.State.CashOf(user).CashIns.Select(h => h.telco));
            }
        }

        [Fact]
        public void CardRulesRefuseABadOrUsedCardWithTheirMessage()
        {
            // CheckCard gives the refusal message, or null for a valid card; an empty serial or
            // one with a dash is refused even with a good code.
            Assert.Equal("Mã Seri không hợp lệ", State.CheckCard("viettel", Pin, ""));
            Assert.Equal("Mã Seri không hợp lệ", State.CheckCard("viettel", Pin, "12-34567890"));
            // A five-digit code, or a twelve-character code with a letter, is refused as a bad
            // card code.
            Assert.Equal("Mã thẻ không hợp lệ", State.CheckCard("viettel", "12345", "10000000001"));
            Assert.Equal("Mã thẻ không hợp lệ", State.CheckCard("mobifone", "12345678901a", "10000000001"));
            Assert.Equal("Loại thẻ không hợp lệ", State.CheckCard("visa", Pin, "10000000001"));
            // Gate accepts a ten-digit code and a serial with letters.
            Assert.Null(State.CheckCard("Gate", "1234567890", "GA12345678"));

            using (var world = LoggedIn("binh", 0, out User user))
            {
                Open<CashInCardView>(world, "CashInViewManager.ShowPageCashInCard");
                world.Click("CashInCardView.OnTelChanged 0");
                // Price index 0 is the 10.000 card. No serial is typed before the first send, so
                // that send is refused.
                world.Click("CashInCardView.OnPriceChanged 0");
                world.Type("CashInCardView.tbCardNumber", Pin);
                world.Click("CashInCardView.OnBtnAcceptClicked");
                world.Until(() => Dialog() == "Mã Seri không hợp lệ", "the empty serial's message");

                world.Type("CashInCardView.tbCardSeri", "10000000009");
                world.Click("CashInCardView.OnBtnAcceptClicked");
                world.Until(() => ClientConfigs.User.money == 10000, "the card");
                // The same code and serial again is refused as used, and the server balance stays
                // 10000.
                world.Click("CashInCardView.OnBtnAcceptClicked");
                world.Until(() => Dialog() == "Thẻ đã được sử dụng", "the used card's message");
                Assert.Equal(10000, world.Money(user));
            }
        }

        [Fact]
        public void InAppPurchaseEndsUnpaidUnlessTheStorePaysAndThenCreditsOnce()
        {
            using (var world = LoggedIn("chi", 0, out User user))
            {
                var prices = Open<CashInIAPView>(world, "LobbyMainView.OnBtnShopClicked").lstIAPPrice;
                // Index 0 shows 22.000 VNĐ, the ring.20k product bought below.
                world.Until(() => prices[3].text == "549.000 VNĐ", "the product list (tra 3)");
                Assert.Equal("22.000 VNĐ", prices[0].text);

                // The click only logs the purchase request; with no payment from the store, the
                // balance is still 0 a second later.
                string log = Printed(() => world.Click("CashInIAPView.OnBtnIAPClicked 0"));
                Assert.Contains("PurchaseDebug: PurchaseItem ring.20k", log);
                world.Run(1);
                Assert.Equal(0, ClientConfigs.User.money);
                // The Player's click does not reach the billing stand-in's hook; only this test's own call does.
                Assert.ThrowsAny<Exception>(() => world.Click("BillingService.CompletePurchaseForTest ring.20k t1"));

                // Set under Server.Sync before the store completes the purchase.
                lock (world.Server.Sync) world.Server.State.StoreKey = BillingService.StorePublicKey;
                BillingService.Connected.CompletePurchaseForTest("ring.20k", "token-1");
                // ring.20k credits 20000 Ring.
                world.Until(() => ClientConfigs.User.money == 20000, "the purchase credited (tra 1)");
                Assert.StartsWith("Nạp thành công, đại gia được nhận 20.000 Ring", Dialog());

                // The same token again is refused, and the server balance stays 20000, so the
                // purchase credits only once.
                BillingService.Connected.CompletePurchaseForTest("ring.20k", "token-1");
                world.Until(() => Dialog() == "Giao dịch đã được xử lý", "the replayed purchase refused");
                Assert.Equal(20000, world.Money(user));
            }
        }

        [Fact]
        public void SmsShopLinkAndCashInHistory()
        {
            using (var world = LoggedIn("dung", 0, out User user, config: c => { c.none_iap = true; c.cashin_card = false; c.iap = false; }))
            {
                CashInTab(world, 5);
                world.Until(() => Object.FindObjectsOfType<SmsItemView>().Length == 4, "the SMS offers (tra 6)");
                // Row 1 is the offer that gives 16.000 Ring, as the pop-up shows.
                ClickRow<SmsItemView>(world, 1);
                Assert.Equal("Nhận: 16.000 Ring", TopManager.Instance.SmsPopUp.smsMoneyText.text);
                // The printed SMS goes to 8785 and ends with the user's id.
                Assert.Contains("SMS to 8785: NAP S20 " + user.userId, Printed(() => world.Click("SmsPopUp.BtnSMSVietelClicked")));

                Open<ShopView>(world, "LobbyMainView.OnBtnShopClicked");
                Assert.Contains("OpenURL: http://127.0.0.1/shop?u=" + user.userId + "&s=" + user.sessionId, Printed(() => world.Click("ShopView.OnBtnNapClicked")));

                Open<CashInCardView>(world, "CashInViewManager.ShowPageCashInCard");
                // Telco index 2 and price index 3 give the 100.000 Mobifone card that the history
                // row shows.
                world.Click("CashInCardView.OnTelChanged 2");
                world.Click("CashInCardView.OnPriceChanged 3");
                world.Type("CashInCardView.tbCardNumber", Pin);
                world.Type("CashInCardView.tbCardSeri", "10000000004");
                world.Click("CashInCardView.OnBtnAcceptClicked");
                world.Until(() => ClientConfigs.User.money == 100000, "the card");

                CashInTab(world, 1);
                world.Until(() => Object.FindObjectsOfType<CashInHistoryItemView>().Length == 1, "the history (tra 5)");
                var row = Object.FindObjectOfType<CashInHistoryItemView>();
                Assert.Equal("Mobifone", row.type.text);
                Assert.Equal("100.000", row.amount.text);
            }
        }

        [Fact]
        public void BuyXuAndClaimTheVipReward()
        {
            using (var world = LoggedIn("em", 150000, out User user, setup: u => u.vip = 1))
            {
                // VIP points are set directly on the server's cash record.
                lock (world.Server.Sync) world.Server.State.CashOf(user).VipPoints = 100000;
                CashInTab(world, 2);
                world.Until(() => Object.FindObjectsOfType<CashInExchangeItemView>().Length == 4, "the Xu packs (tra 9)");
                // Pack 1 costs 50.000 Ring for 52.000 Xu, so 150000 Ring becomes 100000.
                Object.FindObjectsOfType<CashInExchangeItemView>()[1].OnBtnClick();
                Assert.Equal(GameMessage.CashoutConfirm, Dialog());
                // A second tap while the dialog closes buys nothing more.
                Object.FindObjectOfType<DialogManager>().popupDialog.OnBtnOKClicked();
                // Two buys would leave 50000 Ring, so the check for 100000 proves that only one
                // went through.
                world.DialogOk();
                world.Until(() => ClientConfigs.User.money_k == 52000, "the Xu bought (tra 10)");
                Assert.Equal(100000, ClientConfigs.User.money);

                CashInTab(world, 3);
                world.Until(() => Object.FindObjectsOfType<CashVipItemView>().Length == 5, "the VIP tiers (tra 7)");
                var row = Object.FindObjectsOfType<CashVipItemView>()[0];
                Assert.Equal("VIP 1", row.name.text);
                row.OnButtonClick();
                // The VIP 1 reward is 10.000 Ring: 100000 becomes 110000.
                world.Until(() => ClientConfigs.User.money == 110000, "the VIP 1 reward (tra 8)");
                row.OnButtonClick();
                // A second claim is refused, and the server balance stays 110000.
                world.Until(() => Dialog() == "Đại gia đã nhận thưởng VIP 1", "the second claim refused");
                Assert.Equal(110000, world.Money(user));
            }
        }

        [Fact]
        public void CashOutForPhoneCardsKeepsTheCoolDownAndTheHistory()
        {
            using (var world = LoggedIn("giang", 130000, out User user, config: c => c.none_iap = true))
            {
                Open<ShopView>(world, "LobbyMainView.OnBtnShopClicked");
                Open<CashOutView>(world, "ShopView.OnBtnTieuClicked");
                // Telco index 1 is Vinaphone and price index 0 its 50.000 card, costing 60000
                // Ring: 130000 becomes 70000.
                world.Click("CashOutView.OnTelNameChanged 1");
                world.Click("CashOutView.OnTelPriceChanged 0");
                world.Type("CashOutView.tbOTP", "123456");
                world.Click("CashOutView.OnBtnAcceptClicked");
                world.Until(() => Dialog().StartsWith("Đổi thẻ thành công: thẻ Vinaphone 50.000 mã "), "the card (cas 3)");
                Assert.Equal(70000, ClientConfigs.User.money);
                // An immediate second cash-out is refused by the cool-down.
                world.Click("CashOutView.OnBtnAcceptClicked");
                world.Until(() => Dialog().StartsWith("Đại gia vui lòng đợi 0"), "the cool-down");

                // The legacy lobby's exchange page: the card list shows the cool-down, a card opens its detail.
                world.Click("LobbyViewManager.SetContentActive 5");
                // The list shows four cards, and the page's message already shows the running
                // cool-down.
                world.Until(() => Object.FindObjectsOfType<CardExchangeView>().Length == 4, "the cards (cas 1)");
                Assert.StartsWith("Đại gia vui lòng đợi", Object.FindObjectOfType<ExchangeCardView>().message.text);
                // Moving the server's clock six minutes ahead clears the cool-down for the next
                // cash-out.
                lock (world.Server.Sync) world.Server.State.CashClock = () => DateTime.UtcNow.AddMinutes(6);
                ClickRow<CardExchangeView>(world, 0);
                var detail = Object.FindObjectOfType<CashOutDetailContentView>();
                world.Until(() => detail != null && detail.menhGia.text == "50.000", "the card's detail (cas 2)");
                Assert.Equal("Viettel", detail.type.text);
                // The 50.000 Viettel card costs 60.000 Ring, so 70000 becomes 10000.
                Assert.Equal("60.000", detail.cost.text);
                world.Type("CashOutDetailContentView.inputPass2", "pass2");
                world.Click("CashOutDetailContentView.OnDoiClick");
                world.Until(() => ClientConfigs.User.money == 10000, "the second card (cas 3)");

                // Twelve minutes puts this try six minutes after the second card, past the
                // cool-down, so the refusal is for the balance: 10000 is below 60000.
                lock (world.Server.Sync) world.Server.State.CashClock = () => DateTime.UtcNow.AddMinutes(12);
                world.Click("CashOutView.OnBtnAcceptClicked");
                world.Until(() => Dialog() == "Đại gia không đủ Ring để đổi thẻ, cần 60.000 Ring", "not enough Ring");

                // Tab 1 of the exchange page holds the cash-out history.
                Object.FindObjectOfType<ExchangeContentView>().ShowContent(1);
                world.Until(() => Object.FindObjectsOfType<CashOutHistoryItemView>().Length == 2, "the cash-out history (cas 0)");
                // Viettel, the later card, comes first among the rows found.
                Assert.Equal(new[] { "Viettel", "Vinaphone" }, Object.FindObjectsOfType<CashOutHistoryItemView>().Select(h => h.type.text));
                // 130000 less two cards at 60000 each.
                Assert.Equal(10000, world.Money(user));
            }
        }

        [Fact]
        public void TransferGoldToAnotherUserWithinTheBalance()
        {
            using (var world = LoggedIn("hoa", 100000, out User user))
            {
                // The receiver is a second account on the same server, starting at 5000 Ring.
                User other = NewUser(world, "khoa", 5000);
                Open<TransferGoldView>(world, "CashInViewManager.OnBtnTransferGoldClicked");
                world.Type("TransferGoldView.tbUserIdReceive", "khoa");
                world.Type("TransferGoldView.tbReinputUserId", "khoa");
                // No fee is taken: the sender goes from 100000 to 70000 and the receiver from 5000
                // to 35000.
                world.Type("TransferGoldView.tbGoldTransfer", "30000");
                world.Type("TransferGoldView.tbDescription", "qua");
                world.Click("TransferGoldView.OnBtnAcceptClicked");
                world.Until(() => Dialog() == "Chuyển Ring thành công", "the transfer (tra 12)");
                // The sender's balance is waited for separately from the success dialog.
                world.Until(() => ClientConfigs.User.money == 70000, "the sender's balance pushed (inf 0)");
                Assert.Equal(35000, world.Money(other));

                // 70001 is one more than the 70000 left, so it is refused.
                world.Type("TransferGoldView.tbGoldTransfer", "70001");
                world.Click("TransferGoldView.OnBtnAcceptClicked");
                world.Until(() => Dialog() == "Số Ring không đủ, đại gia chỉ còn 70.000 Ring", "the transfer beyond the balance");

                // Both id fields name an account that does not exist.
                world.Type("TransferGoldView.tbUserIdReceive", "nobody");
                world.Type("TransferGoldView.tbReinputUserId", "nobody");
                world.Type("TransferGoldView.tbGoldTransfer", "10");
                world.Click("TransferGoldView.OnBtnAcceptClicked");
                world.Until(() => Dialog() == "Người nhận nobody không tồn tại", "the unknown receiver");
                // Neither balance changed after the two refusals.
                Assert.Equal(70000, world.Money(user));
                Assert.Equal(35000, world.Money(other));
            }
        }

        [Fact]
        public void TransferToTheOwnBankAccount()
        {
            using (var world = LoggedIn("lan", 150000, out User user, setup: u => { u.bankId = "BIDV"; u.bankAccount = "0123456789"; u.bankAccountName = "NGUYEN LAN"; u.bankBranchName = "Ha Noi"; }))
            {
                var view = Open<TransferToBankView>(world, "CashInViewManager.OnBtnBankTransferClicked");
                // The label shows the user's saved bank once the banks and prices arrive.
                world.Until(() => view.txtBankSelected.text == "BIDV", "the banks and prices (bnk 0)");
                var prices = view.bankContainer.GetComponentsInChildren<DropDownItemView>();
                Assert.Equal(5, prices.Length);
                prices[0].OnItemClicked();
                // The first of the five prices is 100.000.
                Assert.Equal("100.000", view.txtPriceSelected.text);
                // The request goes to the saved account, and 150000 becomes 50000.
                world.Click("TransferToBankView.OnBtnAcceptTransferClicked");
                world.Until(() => Dialog() == "Yêu cầu chuyển 100.000 về tài khoản 0123456789 (NGUYEN LAN) đã được ghi nhận", "the transfer (bnk 1)");
                world.Until(() => ClientConfigs.User.money == 50000, "the balance pushed");
                // A second request right away is refused with the cool-down message that card
                // cash-outs also use.
                world.Click("TransferToBankView.OnBtnAcceptTransferClicked");
                world.Until(() => Dialog().StartsWith("Đại gia vui lòng đợi"), "the cash-out cool-down");
                Assert.Equal(50000, world.Money(user));
            }
        }
    }
}
