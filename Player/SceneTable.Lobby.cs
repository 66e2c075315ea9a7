// The Player's scene table: the "Lobby" scene's own roots (both lobby variants) with their pages and pop-ups,
// each holding the view the code expects on it, and the pools and list sizes of the lobby's lists.
using System;
using System.Collections.Generic;
using Assets.Scripts.XocDia.Views.Lobby;
using Assets.Scripts.XocDia.Views.Lobby.Cash;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu.Gifts;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XocDia.Views.Lobby.Cash;
using XocDia.Views.MiniGame;
using Object = UnityEngine.Object;
using CashVipItemView = Assets.Scripts.XocDia.Views.Lobby.Cash.VipItemView;

namespace Player
{
    /// <summary>The VIP row's progress bar runs 0-100, as VipItemView writes a percentage into it.</summary>
    public class VipProgressRange : MonoBehaviour
    {
        /// <summary>
        /// Both this and CashVipItemView are on the VipItem prefab, so GetComponent finds the row's
        /// view and sets its slider's maximum before the row writes a percentage.
        /// </summary>
        void Awake()
        {
            GetComponent<CashVipItemView>().slider.maxValue = 100;
        }
    }

    public static partial class SceneTable
    {
        /// <summary>The legacy lobby's content pages, in SetContentActive's order (9 is the cash-in page).</summary>
        static readonly Type[] LobbyContents =
        {
            typeof(LobbyContentView), typeof(LobbyNewContentView), typeof(MissionContentView), typeof(MailContentView),
            typeof(TopPlayerContentView), typeof(ExchangeContentView), typeof(ExchangeHistoryContentView),
            typeof(VongQuayContentView), typeof(SellOffContentView), typeof(CashInContentView)
        };

        /// <summary>Slot machine and slot 33 tiles of the lobby (the pots come for subGameId 0-5).</summary>
        const int SlotTiles = 6;

        /// <summary>
        /// Called with null once, to register the lobby's pools and list sizes, and with each
        /// loaded scene's name; only "Lobby" builds anything.
        /// </summary>
        static partial void Lobby(string scene)
        {
            if (scene == null)
            {
                LobbyPools();
                return;
            }
            if (scene != "Lobby") return;
            // The dialogs' canvas draws through the scene's camera, which places the tool tip.
            var dialogs = Root("DialogManager", typeof(Canvas), typeof(DialogManager));
            // Adds a "Main Camera" root holding a Camera and hands that camera to the dialogs'
            // canvas.
            dialogs.GetComponent<Canvas>().worldCamera = Root("Main Camera", typeof(Camera)).GetComponent<Camera>();
            var canvas = Root("LobbyCanvas");
            // LobbyPages needs the main view's page and tiles, so LobbyMain must run first.
            var main = LobbyMain(canvas);
            LobbyPages(canvas, main);
            var legacy = LobbyLegacy(main);
            Root("TopManager", typeof(TopManager));
            LobbyLauncher(canvas);
            Root("PushHandler", typeof(PushHandler));
            // The lobby's pages slide in from the right, the way ShowPage() opens them.
            foreach (var page in canvas.GetComponentsInChildren<UIPage>(true)) page.DirectionToShow = Direction.RightToLeft;
            // This cross-link needs both the legacy content page built in LobbyLegacy and the room
            // view built in LobbyPages, so it comes after both.
            legacy.GetComponentInChildren<LobbyContentView>(true).lobbyRoomView = main.lobbyRoomView;
            // Runs after the TopManager root exists; it does nothing if TopManager.Instance is
            // null or already holds a QuickCashIn, so reloading the lobby adds no second pair.
            TopPopUps();
        }

        /// <summary>
        /// Each Pool call names a pool, a prefab in it, and the components that prefab carries;
        /// each Size call gives a count for a Type.field list.
        /// </summary>
        static void LobbyPools()
        {
            Pool("Mail", "MailItem", typeof(GrayScale), typeof(MailItemView));
            Pool("Event", "EventItem", typeof(EventItemView));
            // One pool can hold several prefabs; both Event prefabs carry EventItemView.
            Pool("Event", "BannerEventItem", typeof(EventItemView));
            Pool("Paging", "PagingItem", typeof(Toggle));
            Pool("DL", "DLItem", typeof(DLItemView));
            Pool("VipMail", "VipMailItem", typeof(VipItemView));
            Pool("LevelMail", "LevelMailItem", typeof(LevelItemView));
            Pool("TopHonor", "TopHonorsView", typeof(TopHonorsPlayerItemView));
            Pool("ScrollDialog", "ScrollDialog", typeof(ScrollDialog));
            Pool("Bank", "BankItem", typeof(DropDownItemView));
            Pool("BankTransfer", "DropDownItem", typeof(DropDownItemView));
            Pool("CardRate", "CardRate", typeof(CardRate));
            Pool("QuickCashIn", "QuickCashInItem", typeof(QuickCashInItem));
            Pool("MiniGameChat", "Chat Item", typeof(MiniGameChatItem));
            Pool("ChatMessage", "QuickChatItem", typeof(QuickChatItemView));
            Pool("ChatMessage", "ChatPopup", typeof(ChatPopupItem));
            Pool("Lobby", "RoomByBet", typeof(RoomByBetView));
            Pool("Points", "PointIconView", typeof(GrayScale), typeof(CanvasGroup), typeof(MisionBaoDanhIconView));
            Pool("GiftPool", "MoneyGiftItemView", typeof(TextMeshProUGUI), typeof(MoneyGiftItemView));
            Pool("GiftPool", "MoneyKGiftItemView", typeof(TextMeshProUGUI), typeof(MoneyKGiftItemView));
            Pool("GiftPool", "DescriptionGiftItemView", typeof(TextMeshProUGUI), typeof(DescriptionGiftItemView));
            // The legacy lobby's lists name their pools in the scene (ListOf below).
            Pool("TopPlayer", "TopLevelItem", typeof(TopLevelItemView));
            Pool("TopPlayer", "TopMoneyItem", typeof(TopMoneyItemView));
            Pool("Mission", "DailyMissionItem", typeof(DailyMissionItemView));
            Pool("Mission", "LifeMissionItem", typeof(LifeMissionItemView));
            Pool("CashOut", "CardExchangeItem", typeof(UICallbackButton), typeof(CardExchangeView));
            Pool("CashOut", "CashOutHistoryItem", typeof(CashOutHistoryItemView));
            Pool("CashOut", "CashOutDetailType", typeof(AnimatableInGroupView), typeof(UICallbackButton), typeof(CashOutDetailTypeView));
            Pool("CashOut", "CashOutDetailCount", typeof(AnimatableInGroupView), typeof(UICallbackButton), typeof(CashOutDetailCountItemView));
            Pool("CashIn", "CardTypeItem", typeof(UICallbackButton), typeof(CardTypeView));
            Pool("CashIn", "CashInHistoryItem", typeof(CashInHistoryItemView));
            Pool("CashIn", "CashInExchangeItem", typeof(CashInExchangeItemView));
            // VipProgressRange is added after CashVipItemView, so the view is already on the
            // prefab when it looks it up.
            Pool("CashIn", "VipItem", typeof(CashVipItemView), typeof(VipProgressRange));
            Pool("CashIn", "MenhGiaItem", typeof(TextMeshProUGUI), typeof(UICallbackButton), typeof(MenhGiaItemView));
            Pool("CashIn", "SmsItem", typeof(UICallbackButton), typeof(SmsItemView));

            Size("GameDownload.potValues", 3);
            Size("CashInCardView.lstTelService", 4);
            Size("CashOutView.lstTelService", 4);
            Size("CashInIAPView.lstIAPObject", 4);
            Size("CashInIAPView.lstIAPReceive", 4);
            Size("CashInIAPView.lstIAPPrice", 4);
            Size("ChangeUserAvatar.lstAvatarToggle", 12);
            Size("BottomPanelView.imageDiscount", 2);
            Size("TopHonorsPlayerItemView.lstIcon", 4);
            Size("RoomByBetView.sprites", 1);
            Size("VipImageView.lstVipSprite", 10);
        }

        // ---------------------------------------------------------------- [L] LobbyMainView

        /// <summary>The main page: LobbyMainView sits on the page its login and register views return to.</summary>
        static LobbyMainView LobbyMain(GameObject canvas)
        {
            // The main page carries both UIPage and LobbyMainView, so the other views can reach it
            // as a page.
            var go = Child(canvas, "LobbyMainView", typeof(UIPage), typeof(LobbyMainView));
            Shown(go);
            var lobby = go.GetComponent<LobbyMainView>();
            lobby.notLoginPanel = Child(go, "notLoginPanel");
            lobby.loggedPanel = Child(go, "loggedPanel");
            Child(lobby.loggedPanel, "UserLobbyInfoView", typeof(UserLobbyInfoView));
            lobby.LobbyNotification = Add<LobbyNotification>(go, "LobbyNotification");
            Child(go, "BannerEventView", typeof(BannerEventView));
            Child(go, "LobbyChatView", typeof(LobbyChatView));

            // Games with a single tile use GameIndex 0.
            lobby.GameXDG = Tile(go, "GameXDG", GameEnum.XocDia, 0);
            lobby.GamePKM = Tile(go, "GamePKM", GameEnum.PokerMini, 0);
            lobby.GameTXM = Tile(go, "GameTXM", GameEnum.TaiXiu, 0);
            lobby.GameVQMM = Tile(go, "GameVQMM", GameEnum.VQMM, 0);
            lobby.GameXES = Tile(go, "GameXES", GameEnum.SlotsMari, 0);
            lobby.GameXHK = Tile(go, "GameXHK", GameEnum.SlotsHK, 0);
            lobby.GameSLO = new List<GameDownload>();
            lobby.GameSL3 = new List<GameDownload>();
            // Builds GameSLO0 to GameSLO5 and GameSL30 to GameSL35, interleaved; e.g. i = 2 gives
            // "GameSLO2" and "GameSL32", both with index 2.
            for (int i = 0; i < SlotTiles; i++)
            {
                lobby.GameSLO.Add(Tile(go, "GameSLO" + i, GameEnum.SlotMachine, i));
                lobby.GameSL3.Add(Tile(go, "GameSL3" + i, GameEnum.Slot33, i));
            }
            lobby.GameDRG = Tile(go, "GameDRG", GameEnum.DogRacing, 0);
            return lobby;
        }

        static GameDownload Tile(GameObject parent, string name, GameEnum game, int index)
        {
            // Every tile gets GrayScale next to GameDownload, plus an inactive "Bảo trì" text
            // child that it keeps as objBaoTri.
            var tile = Child(parent, name, typeof(GrayScale), typeof(GameDownload)).GetComponent<GameDownload>();
            tile.GameId = game;
            tile.GameIndex = index;
            // The maintenance badge: shown while the server has the game stopped.
            var badge = Add<Text>(tile.gameObject, "objBaoTri");
            badge.text = "Bảo trì";
            badge.gameObject.SetActive(false);
            tile.objBaoTri = badge.gameObject;
            return tile;
        }

        /// <summary>The pages and pop-ups the lobby opens, siblings of the main page, each with its view.</summary>
        static void LobbyPages(GameObject canvas, LobbyMainView lobby)
        {
            // The UIPage that LobbyMain put on the main view's object; the login and register
            // views all return to this same page.
            var mainPage = lobby.GetComponent<UIPage>();

            // The login page's object holds the UIPage and the register view, while the login form
            // is a child of it; both views point back to the main page.
            var loginPage = Child(canvas, "loginPage", typeof(UIPage), typeof(LobbyRegisterView));
            lobby.loginPage = loginPage.GetComponent<UIPage>();
            loginPage.GetComponent<LobbyRegisterView>().mainPage = mainPage;
            var login = Add<LobbyLoginView>(loginPage, "LoginForm");
            login.mainPage = mainPage;
            login.loginPage = lobby.loginPage;
            // The settings pop-up is a sibling on the canvas, not inside the login page.
            login.popupSetting = Add<UIPopUp>(canvas, "popupSetting");

            var room = Add<LobbyRoomView>(canvas, "LobbyRoomView");
            lobby.lobbyRoomView = room;
            room.btnKim = Add<GrayScale>(room.gameObject, "btnKim");
            room.btnKimKhoa = Add<GrayScale>(room.gameObject, "btnKimKhoa");
            lobby.lobbySlotSelectRoom = Add<LobbySlotSelectRoom>(canvas, "lobbySlotSelectRoom");

            var zodiac = Add<ZodiacView>(canvas, "zodiacPage");
            lobby.zodiacPage = zodiac;
            zodiac.popUpResult = Add<UIPopUp>(zodiac.gameObject, "popUpResult");

            var tutorial = Child(canvas, "objTutorial", typeof(UIPage));
            lobby.objTutorial = tutorial.GetComponent<UIPage>();
            lobby.objFirstTutorial = Child(tutorial, "objFirstTutorial", typeof(FirstTutorial));
            lobby.lstLobbyTutorialSelectedGame = new List<LobbyTutorialSelectedGame>();
            // One tutorial pick per tile, in this order, named after the tile, e.g.
            // "TutorialGameTXM"; it reads tiles that LobbyMain built.
            foreach (var tile in new[] { lobby.GameTXM, lobby.GameXES, lobby.GameXHK, lobby.GameSLO[0] })
            {
                var pick = Add<LobbyTutorialSelectedGame>(tutorial, "Tutorial" + tile.name);
                pick.GameDownload = tile;
                lobby.lstLobbyTutorialSelectedGame.Add(pick);
            }

            lobby.pageShop = Child(canvas, "pageShop", typeof(UIPage), typeof(ShopView)).GetComponent<UIPage>();
            lobby.pageEvent = Child(canvas, "pageEvent", typeof(UIPage), typeof(EventView)).GetComponent<UIPage>();
            // The mail view keeps the UIPage on its own object as thisPage, and its detail view is
            // a separate child of the canvas.
            var mail = Child(canvas, "pageMail", typeof(UIPage), typeof(MailView)).GetComponent<MailView>();
            lobby.pageMail = mail.GetComponent<UIPage>();
            mail.thisPage = lobby.pageMail;
            mail.mailDetaiPage = Add<MailDetailView>(canvas, "MailDetailView");

            var bank = Child(canvas, "changeBankInfoView", typeof(UIPage), typeof(ChangeBankInfoView));
            lobby.changeBankInfoView = bank.GetComponent<UIPage>();
            bank.GetComponent<ChangeBankInfoView>().popUpBank = Add<UIPopUp>(bank, "popUpBank");

            CashInPages(canvas);
            PersonalPopUp(canvas);

            // The rules pop-up (Xoc Dia's rules, three pages).
            Add<HelpView>(canvas, "HelpView");

            var honor = Add<TopHonorView>(canvas, "TopHonorView");
            honor.topHonorView = Add<UIPopUp>(honor.gameObject, "topHonorView");
            // The scroll container sits inside the pop-up, not directly under the honor view.
            honor.scrollViewContainer = Child(honor.topHonorView.gameObject, "scrollViewContainer").transform;
        }

        static void CashInPages(GameObject canvas)
        {
            // Each cash page is a child of the manager with a UIPage and its views; PageBuySilver
            // and PageCashInSMS get no view of their own.
            var go = Child(canvas, "CashInViewManager", typeof(CashInViewManager));
            var cash = go.GetComponent<CashInViewManager>();
            cash.PageCashIn = Page(go, "PageCashIn", typeof(CashInView));
            cash.PageCashInCard = Page(go, "PageCashInCard", typeof(CashInCardView));
            cash.PageBuySilver = Page(go, "PageBuySilver");
            // The Xu packs: the page's one tab shows the exchange view, which then loads them.
            Tabs(cash.PageBuySilver.gameObject, new[] { "Đổi Xu" }, ListOf<CashInExchangeView>(cash.PageBuySilver.gameObject, "CashIn", "CashInExchangeItem"));
            cash.PageCashInIAP = Page(go, "PageCashInIAP", typeof(CashInIAPView));
            cash.PageCashInSMS = Page(go, "PageCashInSMS");
            cash.PageTransferGold = Page(go, "PageTransferGold", typeof(TransferGoldView));
            cash.PageCashOut = Page(go, "PageCashOut", typeof(CashOutView));
            cash.PageBankTransfer = Page(go, "PageBankTransfer", typeof(TransferToBankView));
            cash.PageDL = Page(go, "PageDL", typeof(DLView));
            // A price button beyond the server's list is hidden through the price text's parent.
            cash.PageCashInCard.GetComponent<CashInCardView>().lstTelPrice = PriceButtons(cash.PageCashInCard.gameObject, 6);
            cash.PageCashOut.GetComponent<CashOutView>().lstTelPrice = PriceButtons(cash.PageCashOut.gameObject, 6);
        }

        static UIPage Page(GameObject parent, string name, params Type[] views)
        {
            // UIPage is added before the views, so views that look for it on Awake find it.
            var go = Child(parent, name, typeof(UIPage));
            foreach (var view in views) go.AddComponent(view);
            return go.GetComponent<UIPage>();
        }

        static List<Text> PriceButtons(GameObject view, int count)
        {
            var texts = new List<Text>();
            for (int i = 0; i < count; i++) texts.Add(Add<Text>(Child(view, "btnTelPrice" + i, typeof(Button)), "txtPrice"));
            return texts;
        }

        /// <summary>The personal pop-up: one tab object per view, opened by its tab handlers.</summary>
        static void PersonalPopUp(GameObject canvas)
        {
            // objCaNhan carries a UIPage, which the avatar view keeps as objUserInfo; objGiftCode
            // is the one tab with no UIPage.
            var personal = Add<LobbyPopUpPersonal>(canvas, "LobbyPopUpPersonal");
            var go = personal.gameObject;
            personal.objCaNhan = Child(go, "objCaNhan", typeof(UIPage), typeof(UserLobbyInfoView));
            var avatar = Add<ChangeUserAvatar>(go, "objChangeAvatar");
            avatar.objUserInfo = personal.objCaNhan.GetComponent<UIPage>();
            personal.objChangeAvatar = avatar.gameObject;
            personal.objVIP = Child(go, "objVIP", typeof(UIPage), typeof(VipView));
            Child(personal.objVIP, "LevelView", typeof(LevelView));
            personal.objChangeInfo = Child(go, "objChangeInfo", typeof(UIPage), typeof(ChangeUserInfoView));
            personal.objGiftCode = Child(go, "objGiftCode", typeof(GiftCodeView));
        }

        /// <summary>
        /// The quick top-up and SMS pop-ups that TopManager shows over any scene: it takes them from its own children,
        /// so they are built there, closed. The quick top-up's card choice opens its own card form.
        /// </summary>
        static void TopPopUps()
        {
            var top = TopManager.Instance;
            if (top == null || top.GetComponentInChildren<QuickCashIn>(true) != null) return;
            var quick = Add<QuickCashIn>(top.gameObject, "QuickCashIn");
            quick.cadView = Add<UIPopUp>(quick.gameObject, "cadView");
            // The card form starts closed, and its type text and the serial and pin inputs sit
            // inside it.
            quick.cadView.gameObject.SetActive(false);
            quick.cadTypeText = Add<Text>(quick.cadView.gameObject, "cadTypeText");
            quick.serial = Add<InputField>(quick.cadView.gameObject, "serial");
            quick.pin = Add<InputField>(quick.cadView.gameObject, "pin");
            Add<SmsPopUp>(top.gameObject, "SmsPopUp");
        }

        // ---------------------------------------------------------------- [L'] LobbyViewManager

        static GameObject LobbyLegacy(LobbyMainView lobby)
        {
            // The legacy lobby is its own root, not a child of the lobby canvas.
            var go = Root("LobbyViewManager", typeof(LobbyViewManager));
            var manager = go.GetComponent<LobbyViewManager>();
            // The legacy lobby finds its content pages among its children, in SetContentActive's order.
            foreach (var type in LobbyContents) Content(go, type);

            var top = Add<TopPanelView>(go, "TopPanel");
            manager.TopPanel = top;
            top.topLoggedView = Add<TopLoggedView>(top.gameObject, "topLoggedView");
            top.topNotLoggedView = Add<TopNotLoggedView>(top.gameObject, "topNotLoggedView");
            var bottom = Add<BottomPanelView>(go, "BottomPanel");
            manager.BottomPanel = bottom;
            // The player info panel is both the bottom panel's field and the manager's
            // objPlayerInfo transform.
            bottom.playerInfoPanel = Child(bottom.gameObject, "playerInfoPanel", typeof(LobbyUserInfoView));
            manager.objPlayerInfo = bottom.playerInfoPanel.transform;
            manager.mainBackground = Add<ViewBase>(go, "mainBackground");
            manager.topSubPanel = Add<SubPanel>(go, "topSubPanel");
            manager.loginPopup = Add<LoginViewManager>(go, "loginPopup");

            // The mini-game view gets its own four tiles, separate from the main page's tiles for
            // the same games.
            var mini = Add<MiniGameView>(go, "MiniGameView");
            mini.GamePKM = Tile(mini.gameObject, "GamePKM", GameEnum.PokerMini, 0);
            mini.GameTXM = Tile(mini.gameObject, "GameTXM", GameEnum.TaiXiu, 0);
            mini.GameVQMM = Tile(mini.gameObject, "GameVQMM", GameEnum.VQMM, 0);
            mini.GamePKLH = Tile(mini.gameObject, "GamePKLH", GameEnum.PokerLongHo, 0);
            return go;
        }

        /// <summary>A content page with its subtitle bar, its tabs and the views of its tabs.</summary>
        static void Content(GameObject lobby, Type type)
        {
            // The child is named after the type and carries it; a listed type that is not a
            // BaseContentView makes the cast throw.
            var go = Child(lobby, type.Name, type);
            var content = (BaseContentView)go.GetComponent(type);
            content.subTitleView = Add<SubContentTitleView>(go, "subTitleView");
            if (content is LobbyContentView games)
            {
                games.GameXDG = Tile(go, "GameXDG", GameEnum.XocDia, 0);
                games.GamePKM = Tile(go, "GamePKM", GameEnum.PokerMini, 0);
                games.GameTXM = Tile(go, "GameTXM", GameEnum.TaiXiu, 0);
            }
            else if (content is MissionContentView)
            {
                var baoDanh = Add<MissionBaoDanhContentView>(go, "MissionBaoDanhContentView");
                baoDanh.lstMissionItem = new List<MisionBaoDanhIconView>();
                // Seven daily check-in icons, Day1 to Day7, each with GrayScale and CanvasGroup
                // beside the icon view.
                for (int i = 0; i < 7; i++)
                    baoDanh.lstMissionItem.Add(Child(baoDanh.gameObject, "Day" + (i + 1), typeof(GrayScale), typeof(CanvasGroup), typeof(MisionBaoDanhIconView)).GetComponent<MisionBaoDanhIconView>());
                baoDanh.BtnNhan = Add<GrayScale>(baoDanh.gameObject, "BtnNhan");
                var daily = Add<MissionDailyContentView>(go, "MissionDailyContentView");
                daily.listView = ListOf<DailyMissionListView>(daily.gameObject, "Mission", "DailyMissionItem");
                daily.giftView = Child(daily.gameObject, "giftView", typeof(GrayScale), typeof(GiftView)).GetComponent<GiftView>();
                // Three titles, each with one view, in this order.
                Tabs(go, new[] { "Điểm danh", "Hằng ngày", "Trọn đời" }, baoDanh, daily, ListOf<LifeMissionContentView>(go, "Mission", "LifeMissionItem"));
            }
            else if (content is MailContentView)
            {
                // The mail page gets a tab manager with no buttons and no views.
                Tabs(go, new string[0]);
            }
            else if (content is TopPlayerContentView)
            {
                Tabs(go, new[] { "Cấp độ", "Đại gia" }, ListOf<ContentLoaderLevel>(go, "TopPlayer", "TopLevelItem"), ListOf<ContentLoaderDaiGia>(go, "TopPlayer", "TopMoneyItem"));
            }
            else if (content is ExchangeHistoryContentView)
            {
                Tabs(go, new[] { "Lịch sử" }, History(go));
            }
            else if (content is ExchangeContentView exchange)
            {
                var cards = Add<ExchangeCardView>(go, "ExchangeCardView");
                cards.parentController = exchange;
                cards.CashOutCollectionView = ListOf<CashOutCollectionView>(cards.gameObject, "CashOut", "CardExchangeItem");
                var detail = Add<CashOutDetailContentView>(go, "CashOutDetailContentView");
                detail.parent = exchange;
                detail.dropDown = ListOf<DropDownCashOutDetail>(detail.gameObject, "CashOut", "CashOutDetailType");
                detail.dropDownCount = ListOf<DropDownCashOutCount>(detail.gameObject, "CashOut", "CashOutDetailCount");
                // Two titles with three views: the detail view is a content view with no tab
                // button of its own.
                Tabs(go, new[] { "Đổi thưởng", "Lịch sử" }, cards, History(go), detail);
            }
            else if (content is CashInContentView cashIn)
            {
                cashIn.CashinPopUp = Child(go, "CashinPopUp", typeof(UIPopUp), typeof(CashInHelp)).GetComponent<UIPopUp>();
                var cards = ListOf<CashInMainContent>(go, "CashIn", "CardTypeItem");
                // Four titles with seven views; the last three views have no button, and the SMS
                // and Visa lists share the SmsItem prefab.
                var tab = Tabs(go, new[] { "Nạp", "Lịch sử", "Đổi Xu", "VIP" }, cards,
                    ListOf<CashInHistoryView>(go, "CashIn", "CashInHistoryItem"),
                    ListOf<CashInExchangeView>(go, "CashIn", "CashInExchangeItem"),
                    ListOf<VipGroupView>(go, "CashIn", "VipItem"),
                    ListOf<CashInInputContentView>(go, "CashIn", "MenhGiaItem"),
                    ListOf<SMSContentView>(go, "CashIn", "SmsItem"),
                    ListOf<VisaContentView>(go, "CashIn", "SmsItem"));
                // The top-up view keeps the tab manager that holds it.
                cards.tabManager = tab;
            }
        }

        static CashOutHistoryContentView History(GameObject parent)
        {
            // Each call builds a new history view under the given parent, so the exchange and
            // history pages each own one.
            var history = Add<CashOutHistoryContentView>(parent, "CashOutHistoryContentView");
            history.list = ListOf<CashOutHistoryListView>(history.gameObject, "CashOut", "CashOutHistoryItem");
            return history;
        }

        /// <summary>A pooled list with the pool and prefab its scene names.</summary>
        static T ListOf<T>(GameObject parent, string pool, string prefab) where T : Component
        {
            T list = Add<T>(parent, typeof(T).Name);
            // Through dynamic, any list type with poolName and childPoolName members works; a type
            // without them throws when this runs, not when it compiles.
            dynamic view = list;
            view.poolName = pool;
            view.childPoolName = prefab;
            return list;
        }

        /// <summary>
        /// The page's tab bar: one tab button per title, and the tab views. No tab is current yet, so the manager
        /// shows the first on Awake; the views all start active, as the manager loads a view (Show) only when it
        /// is active and else just activates it.
        /// </summary>
        static TabButtonManager Tabs(GameObject page, string[] titles, params ViewBase[] views)
        {
            var tab = page.AddComponent<TabButtonManager>();
            tab.selectables = new List<TabButton>();
            foreach (string title in titles)
            {
                // Each tab button's object carries UIButton, AnimatableInGroupView and TabButton,
                // and is named "tab " plus its title.
                var button = Child(page, "tab " + title, typeof(UIButton), typeof(AnimatableInGroupView), typeof(TabButton)).GetComponent<TabButton>();
                // TabButton's own name member holds the label Text, which is set to the tab's
                // title.
                button.name = Add<Text>(button.gameObject, "name");
                button.name.text = title;
                tab.selectables.Add(button);
            }
            // The views keep the order given, and their count can differ from the number of
            // titles.
            tab.contents = new List<ViewBase>(views);
            tab.currentContent = None<ViewBase>();
            return tab;
        }

        /// <summary>An unset object reference, as a scene saves it (fake null, so the engine leaves it alone).</summary>
        static T None<T>() where T : Component
        {
            // The component is destroyed with its object, so the reference it leaves compares
            // equal to null under Unity's == while not being a C# null.
            var go = new GameObject("None");
            T missing = go.AddComponent<T>();
            Object.DestroyImmediate(go);
            return missing;
        }

        // ---------------------------------------------------------------- mini-game launcher

        static void LobbyLauncher(GameObject canvas)
        {
            var go = Root("MiniGameLauncher", typeof(MiniGameLauncher));
            var launcher = go.GetComponent<MiniGameLauncher>();
            launcher.btnMiniGame = Child(go, "btnMiniGame");
            // The Tai Xiu badge: the last round's side, shown after its pay (TXM 5).
            launcher.objShowResult = PokerLabel(go, "Kết quả", false);
            launcher.objTai = PokerLabel(launcher.objShowResult, "Tài", false);
            launcher.objXiu = PokerLabel(launcher.objShowResult, "Xỉu", false);
            launcher.GameDownloaders = new List<GameDownloader>();
            // Seven downloaders, one per mini game in this order, each named "GameDownloader " and
            // its game.
            foreach (var game in new[] { GameEnum.TaiXiu, GameEnum.PokerMini, GameEnum.VQMM, GameEnum.SlotsMari, GameEnum.SlotsHK, GameEnum.PokerLongHo, GameEnum.SuperPoker })
            {
                var downloader = Add<GameDownloader>(go, "GameDownloader " + game);
                downloader.GameId = game;
                GameEnum open = game;
                downloader.OpenGameCallback = new UnityEvent();
                // TopManager.Instance is read when the callback fires, not when it is built, and
                // each game opens with index 0.
                downloader.OpenGameCallback.AddListener(() => TopManager.Instance.ShowGameByGameId(open, 0));
                launcher.GameDownloaders.Add(downloader);
            }
            Child(go, "Tol", typeof(TolView));
            // The drag view on the canvas shares the launcher's mini-game button object.
            Add<DragMiniGameView>(canvas, "DragMiniGameView").BtnMiniGame = launcher.btnMiniGame;
        }
    }
}
