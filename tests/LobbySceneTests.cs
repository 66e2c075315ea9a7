/*
 * Walks the Lobby scene through its buttons and checks that each one shows the expected views,
 * failing if anything printed to the console mentions an exception. The console is redirected into
 * a StringWriter for the whole run and restored in finally, so the check covers exceptions that
 * were caught and logged as well. Opens clicks a handler, lets a second pass and looks up each
 * expected view type. Which cash pages are expected depends on the logged-in user's activeConfig
 * flags.
 */
using System;
using System.IO;
using Assets.Scripts.XocDia.Views.Lobby;
using Assets.Scripts.XocDia.Views.Lobby.Cash;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>The Lobby scene as the Player builds it: each lobby button opens its page with the page's view on it.</summary>
    public class LobbySceneTests
    {
        [Fact]
        public void EachLobbyButtonOpensItsPageWithItsViewActiveAndNothingThrows()
        {
            var log = new StringWriter();
            var console = Console.Out;
            // Everything written to Console from here on is collected for the "Exception" check at
            // the end.
            Console.SetOut(log);
            try
            {
                using (var world = new World())
                {
                    world.InLobby();
                    world.NewUser("sanhchinh", "matkhau1", "Sảnh chính");
                    // The logged-out panel's login button: the main page gives way to the login page.
                    var lobby = LobbyMainView.Instance;
                    // Shows the login page directly, as the logged-out panel's login button does.
                    lobby.GetComponent<UIPage>().ShowOtherPage(lobby.loginPage);
                    world.Run(0.5);
                    world.Type("LobbyLoginView.userNameTv", "sanhchinh");
                    world.Type("LobbyLoginView.pwsdTv", "matkhau1");
                    world.Click("LobbyLoginView.OnBtnLoginClicked");
                    // Waits for both the user to be set and the main page to be active again.
                    world.Until(() => ClientConfigs.User != null && lobby.gameObject.activeInHierarchy, "the main page after the login");
                    world.Run(1);

                    Opens(world, "LobbyMainView.OnBtnEmailClicked", typeof(MailView));
                    Opens(world, "LobbyMainView.OnBtnEventClicked", typeof(EventView));
                    // The shop layout applies only when activeConfig exists and has none_iap set;
                    // with a null config the shop button is expected to open CashInIAPView.
                    bool shop = ClientConfigs.User.activeConfig != null && ClientConfigs.User.activeConfig.none_iap;
                    Opens(world, "LobbyMainView.OnBtnShopClicked", shop ? typeof(ShopView) : typeof(CashInIAPView));
                    // The card cash-in page is expected only when the shop layout applies and
                    // cashin_card is set as well.
                    Opens(world, "UserLobbyInfoView.OnBtnCashInClicked", shop && ClientConfigs.User.activeConfig.cashin_card ? typeof(CashInCardView) : typeof(CashInIAPView));
                    // With null no view type is checked, so the buy-silver page is checked on the
                    // next line through CashInViewManager.
                    Opens(world, "UserLobbyInfoView.OnBtnBuySilverClicked", null);
                    Assert.True(CashInViewManager.Instance.PageBuySilver.gameObject.activeSelf);
                    // The cash-out and bank-transfer buttons are only exercised in the shop
                    // layout.
                    if (shop)
                    {
                        Opens(world, "ShopView.OnBtnTieuClicked", typeof(CashOutView));
                        Opens(world, "CashInViewManager.OnBtnBankTransferClicked", typeof(ChangeBankInfoView));
                    }
                    // The avatar button calls the pop-up's own handler, which opens it.
                    Object.FindObjectOfType<LobbyPopUpPersonal>(true).OnBtnCaNhanClicked();
                    world.Run(0.5);
                    Assert.True(Object.FindObjectOfType<LobbyPopUpPersonal>().objCaNhan.GetComponent<UserLobbyInfoView>().isActiveAndEnabled);
                    Opens(world, "LobbyPopUpPersonal.OnBtnVIPClicked", typeof(VipView), typeof(LevelView));
                    Opens(world, "LobbyPopUpPersonal.OnBtnChangeInfoClicked", typeof(ChangeUserInfoView));
                    Opens(world, "LobbyPopUpPersonal.OnBtnGiftCodeClicked", typeof(GiftCodeView));

                    Opens(world, "BottomPanelView.OnBtnEventClicked", typeof(MissionBaoDanhContentView), typeof(MissionDailyContentView), typeof(LifeMissionContentView));
                    // The word after the space is passed to the handler as its argument, here
                    // content index 4.
                    Opens(world, "LobbyViewManager.SetContentActive 4", typeof(ContentLoaderLevel), typeof(ContentLoaderDaiGia));
                    Opens(world, "LobbyViewManager.SetContentActive 5", typeof(ExchangeCardView), typeof(CashOutHistoryContentView));
                    Opens(world, "BottomPanelView.ShowCashInView", typeof(CashInMainContent), typeof(CashInExchangeView), typeof(VipGroupView));
                    // The first tab's list is loaded as the page opens.
                    world.Until(() => Object.FindObjectOfType<CardTypeView>() != null, "the cash-in list");
                }
            }
            finally
            {
                // Restored in finally, so later tests write to the real console even when an
                // assertion above throws.
                Console.SetOut(console);
            }
            // Any output line containing "Exception" fails the test, even one from an exception
            // that was caught and only logged.
            Assert.DoesNotContain("Exception", log.ToString());
        }

        static void Opens(World world, string click, params Type[] views)
        {
            world.Click(click);
            world.Run(1);
            // A null array is treated as empty; FindObjectOfType(Type) returns only active
            // objects, so a page that is hidden fails the check.
            foreach (Type view in views ?? new Type[0]) Assert.True(Object.FindObjectOfType(view) != null, click + " opens no active " + view.Name);
        }
    }
}
