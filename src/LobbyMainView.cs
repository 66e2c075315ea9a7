/*
 * Drives the lobby screen. On awake it wires the network API objects to their response handlers
 * and applies the server maintenance flags and the saved sound setting. On start it requests
 * jackpots, reconnects an unfinished game and shows the logged-in or logged-out panel. Login state
 * changes go through ConfirmLogin, which switches instantly, or UpdateUserInfo, which animates;
 * both refresh the event and mail badges and schedule the server notice fetch. Each game tile is a
 * GameDownload whose IsMaintenance, IsAvailable and IsDownloading flags decide whether a click is
 * ignored, opens the game or starts a download. Progress callbacks turn a 0–100 percent into
 * slider values, and completion callbacks call SetDownloadDone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using DarkTonic.MasterAudio;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using DG.Tweening;
using System;
using Assets.Scripts.XocDia.Controllers.Api.NOT;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Controllers.Api.EVN;
using Assets.Scripts.XocDia.Controllers.Api.TML;
using Assets.Scripts.XocDia.Network.TML;
using Assets.Scripts.XocDia.Network.HUX;

public class LobbyMainView : SceneBase
{
    /// <summary>
    /// Static handle assigned in AwakeView; a lobby that awakens later overwrites it.
    /// </summary>
    public static LobbyMainView Instance;

    ///////////////////////////////////////////////////////////////////////////
    // Pop up for game slot machine
    public LobbySlotSelectRoom lobbySlotSelectRoom;

    ///////////////////////////////////////////////////////////////////////////
    // Pop up
    public GameObject objFirstTutorial;
    public UIPage changeBankInfoView;
    public ZodiacView zodiacPage;
    public UIPage objTutorial;
    public UIPage pageShop;
    public UIPage pageEvent;
    public UIPage pageMail;
    public UIPage loginPage;

    public GameObject notLoginPanel;
    public GameObject loggedPanel;

    public List<LobbyTutorialSelectedGame> lstLobbyTutorialSelectedGame;

    public LobbyNotification LobbyNotification;
    public UIPopUp lobbyRoomView;

    // Machine
    public GameDownload GameXDG;
    public GameDownload GamePKM;
    public GameDownload GameTXM;
    public GameDownload GameVQMM;
    public GameDownload GameXES;
    public GameDownload GameXHK;
    /// <summary>
    /// Slot machine tiles, indexed by the slot index passed to the click, download and progress
    /// methods; SetGameMaintenance applies the SlotMachine flag to every entry.
    /// </summary>
    public List<GameDownload> GameSLO;
    /// <summary>
    /// Slot 33 tiles, indexed by the index given to the Slot33 methods; SetGameMaintenance never
    /// touches them.
    /// </summary>
    public List<GameDownload> GameSL3;
    public GameDownload GameDRG;

    public Text hotLine;

    // Notification
    public GameObject objEventNotification;
    public Text newEventCount;
    public GameObject objMailNotification;
    public Text newMailCount;

    /// <summary>
    /// Created and bound to their handlers in AwakeView; requests are sent later from StartView,
    /// the login methods and the mail and notice flow.
    /// </summary>
    private NotifyMessageApi notifyMessageApi;
    private PushNotifyMessageApi pushNotifyMessageApi;
    private HuAllApi huApi;
    private HuAllPushApi huAllPushApi;
    private GetEventApi getEventApi;
    private GetMailsApi getMailsApi;

    public GameObject IconSoundOn;
    public GameObject IconSoundOff;
    /// <summary>
    /// Stays true when no "MasterAudio" preference exists; OnBtnSoundClicked flips it.
    /// </summary>
    bool isSoundOn = true;

    /// <summary>
    /// Cached in AwakeView for the panel slide tweens in UpdateUserInfo.
    /// </summary>
    private RectTransform rectNotLoginPanel;
    private RectTransform rectLoggedPanel;

    protected override void AwakeView()
    {
        // Turns the loading overlay off as the lobby comes up.
        DialogManager.ShowLoading(false);

        LobbyMainView.Instance = this;


        rectNotLoginPanel = notLoginPanel.GetComponent<RectTransform>();
        rectLoggedPanel = loggedPanel.GetComponent<RectTransform>();

        hotLine.text = "Hotline";

        notifyMessageApi = new NotifyMessageApi();
        notifyMessageApi.attachViewBase(this);
        notifyMessageApi.handler = OnNotifyMessageResponse;

        pushNotifyMessageApi = new PushNotifyMessageApi();
        pushNotifyMessageApi.attachViewBase(this);
        pushNotifyMessageApi.handler = OnPushNotifyMessage;

        huApi = new HuAllApi();
        huApi.attachViewBase(this);
        // huApi and huAllPushApi both feed OnHuUpdate, so requested and pushed jackpot lists take
        // the same path to PushHandler.
        huApi.handler += OnHuUpdate;

        huAllPushApi = new HuAllPushApi();
        huAllPushApi.attachViewBase(this);
        huAllPushApi.handler = OnHuUpdate;

        getEventApi = new GetEventApi();
        getEventApi.attachViewBase(this);
        getEventApi.handler = OnEventResponse;

        getMailsApi = new GetMailsApi();
        getMailsApi.attachViewBase(this);
        getMailsApi.handler = OnMailResponse;

        // Setup game maintenance
        foreach(GameEnum game in ServerConfigs.ListGameMaintenance)
        {
            // Only games with a case in SetGameMaintenance are affected; the XocDia, DogRacing and
            // Slot33 tiles keep their flag whatever this list holds.
            SetGameMaintenance(game, true);
        }

        // Setup Sound config
        if(PlayerPrefs.HasKey("MasterAudio"))
        {
            int masterAudio = PlayerPrefs.GetInt("MasterAudio");
            isSoundOn = (masterAudio == 1);
            SetSoundEnable(isSoundOn);
        }
    }

    /// <summary>
    /// Shows the event badge with the number of returned events, so 3 events show "3"; an empty
    /// list resets the text to "0" and hides the badge.
    /// </summary>
    private void OnEventResponse(List<EventEntity> response)
    {
        if (response.Count > 0)
        {
            newEventCount.text = response.Count.ToString();
            objEventNotification.SetActive(true);
        }
        else
        {
            newEventCount.text = "0";
            objEventNotification.SetActive(false);
        }
    }

    /// <summary>
    /// Mail check phase: 0 means the next mail response is the first of the pair started by
    /// UpdateMail, and 1 means the second request has been sent.
    /// </summary>
    int mailtypechecking = 0;
    /// <summary>
    /// Unread count summed over both mail responses; only UpdateMail resets it.
    /// </summary>
    private int countNewMail = 0;
    /// <summary>
    /// Counts mails whose status is 0 and, after the first response, requests type 1 mails so the
    /// badge covers both types. Example: type 0 returns two status-0 mails, so the badge shows "2"
    /// and the type 1 request is sent. Type 1 then returns one more, the count becomes 3 and the
    /// badge shows "3". Because the phase is now 1, no further request follows. If neither response
    /// has a status-0 mail, the badge stays hidden from UpdateMail.
    /// </summary>
    private void OnMailResponse(List<Mail> response)
    {
        if (response.Count > 0)
        {
            for (int i = 0; i < response.Count; i++)
            {
                if (response[i].status == 0)
                {
                    countNewMail += 1;
                }
            }
            if (countNewMail > 0)
            {
                newMailCount.text = countNewMail.ToString();
                objMailNotification.SetActive(true);
            }
        }
        // The phase check also runs for an empty response, so the type 1 request is still sent
        // when there is no type 0 mail.
        if (mailtypechecking == 0)
        {
            mailtypechecking = 1;
            getMailsApi.sendRequest(ClientConfigs.User.userId, 1);
        }
    }

    /// <summary>
    /// Shows the mini-game button, which the login paths skip when the user's chd is above zero and
    /// the zodiac page opens instead.
    /// </summary>
    internal void ShowZodiacComplete()
    {
        MiniGameLauncher.Instance.ShowBtnMiniGame(true);
    }

    protected override void StartView()
    {
        base.StartView();
		

        // Jackpot values are requested whether or not a user is logged in.
        huApi.sendRequest();
        
        // A non-empty GameId together with a nonzero RoomId marks a game session to resume; a
        // RoomId of 0 skips the reconnect.
        if (!string.IsNullOrEmpty(ClientConfigs.GameId))
        {
            if (ClientConfigs.RoomId != 0)
            {
                NetworkProcessor.Instance.ReloadReconnectGame(ClientConfigs.GameId, ClientConfigs.RoomId, ClientConfigs.SubGameId);
            }
        }

        // Sets the panels without animation; a null user gets the logged-out panel.
        ConfirmLogin(ClientConfigs.User);
    }

    internal void UpdateMail()
    {
        // Resets the count and the phase before requesting type 0 mails, so OnMailResponse starts
        // a fresh two-step count and the badge stays hidden until an unread mail turns up.
        countNewMail = 0;
        mailtypechecking = 0;
        
        objMailNotification.SetActive(false);
        getMailsApi.sendRequest(ClientConfigs.User.userId, 0);
    }
    

    void OnHuUpdate(List<SLOPot_Response> response)
    {
        // Forwards the jackpot list unchanged to PushHandler.
        PushHandler.Instance.OnHuUpdate(response);
    }

    /// <summary>
    /// Instant counterpart of UpdateUserInfo that toggles the panels directly. For a user it
    /// requests events and mail, fades the notice bar in and fetches server notices after a
    /// one-second delay. A chd above zero opens the zodiac page instead of showing the mini-game
    /// button.
    /// </summary>
    public void ConfirmLogin(User user)
    {
        if (user != null)
        {
            loggedPanel.SetActive(true);
            notLoginPanel.SetActive(false);

            getEventApi.sendRequest();
            UpdateMail();
            this.LobbyNotification.FadeIn();
            // Started on the IEnumeratorHelper singleton rather than on this view.
            Singleton<IEnumeratorHelper>.Instance.StartCoroutine(this.GetNotifyMessage());

            if (user.chd > 0)
            {
                // Here ShowZodiacPage runs on this view's own coroutine runner, while
                // UpdateUserInfo starts it on the IEnumeratorHelper singleton.
                StartCoroutine(ShowZodiacPage());
            }
            else
            {
                MiniGameLauncher.Instance.ShowBtnMiniGame(true);
            }
        }
        else
        {
            loggedPanel.SetActive(false);
            notLoginPanel.SetActive(true);

            MiniGameLauncher.Instance.ShowBtnMiniGame(false);
        }
    }

    IEnumerator ShowZodiacPage()
    {
        // Shows the loading overlay for one second before opening the zodiac page, then hides it.
        DialogManager.ShowLoading();

        yield return new WaitForSeconds(1f);

        zodiacPage.ShowPage();
        DialogManager.ShowLoading(false);
    }

    IEnumerator GetNotifyMessage()
    {
        // ClientConfigs.User is read only after the one-second wait, so a user must still be set
        // when it ends.
        yield return new WaitForSeconds(1f);

        notifyMessageApi.sendRequest(ClientConfigs.User.userId);
    }

    void OnPushNotifyMessage(NotifyMessage response)
    {
        // A pushed notice is handled only when a user is logged in and activeConfig.none_iap is
        // true. The message is appended to ClientConfigs.NotifyMessage, which is created if it
        // does not exist yet. The notice text is then refreshed and the message is shown as a
        // notification with the argument 5.
        if (ClientConfigs.User != null && ClientConfigs.User.activeConfig.none_iap)
        {
            if (ClientConfigs.NotifyMessage != null)
            {
                ClientConfigs.NotifyMessage.Add(new ServerMessage() { message = response.message });
            }
            else
            {
                List<ServerMessage> serverNotifies = new List<ServerMessage>();
                serverNotifies.Add(new ServerMessage() { message = response.message });

                ClientConfigs.NotifyMessage = serverNotifies;
            }

            LobbyNotification.UpdateNotificationText();
            DialogManager.ShowNotification(response.message, 5);
        }
    }

    void OnNotifyMessageResponse(List<ServerMessage> response)
    {
		// Replaces the whole notice list with the server's response, so messages appended earlier
		// by pushes are dropped.
		ClientConfigs.NotifyMessage = response;
        LobbyNotification.UpdateNotificationText();
    }

    public void UpdateUserInfo()
    {
        // Logged out: the notice bar fades out, and the logged panel slides to y 144 between 0.3
        // and 0.6 seconds and is then hidden. Meanwhile the logged-out panel is snapped to 144,
        // shown, and slides to 0 between 0.6 and 0.9 seconds.
        if (ClientConfigs.User == null)
        {
            LobbyNotification.FadeOut();

            rectLoggedPanel.DOAnchorPosY(144f, 0.3f).SetDelay(0.3f).SetRelative(false).OnComplete(() => { loggedPanel.SetActive(false); });
            // This zero-duration tween puts the panel at y 144 before it is shown, so it slides in
            // from there instead of appearing at its last position.
            rectNotLoginPanel.DOAnchorPosY(144f, 0).SetRelative(false);
            notLoginPanel.SetActive(true);
            rectNotLoginPanel.DOAnchorPosY(0, 0.3f).SetDelay(0.6f).SetRelative(false);

            MiniGameLauncher.Instance.ShowBtnMiniGame(false);
        }
        else
        {
            // Logged in: events and mail are requested at once. The logged-out panel slides to 144
            // in the first 0.3 seconds and is hidden, while the logged panel starts at 144 and
            // slides to 0 between 0.3 and 0.6 seconds.
            getEventApi.sendRequest();
            UpdateMail();

            rectNotLoginPanel.DOAnchorPosY(144f, 0.3f).SetRelative(false).OnComplete(() => { notLoginPanel.SetActive(false); });
            rectLoggedPanel.DOAnchorPosY(144f, 0).SetRelative(false);
            loggedPanel.SetActive(true);
            // The notice bar fade-in and the delayed notice fetch wait for the slide-in to
            // complete, so the fetch request goes out about 1.6 seconds after this call.
            rectLoggedPanel.DOAnchorPosY(0, 0.3f).SetDelay(0.3f).SetRelative(false).OnComplete(() =>
            {
                LobbyNotification.FadeIn();

                Singleton<IEnumeratorHelper>.Instance.StartCoroutine(GetNotifyMessage());
            });

            // Unlike ConfirmLogin, the zodiac page here is started on the IEnumeratorHelper
            // singleton.
            if (ClientConfigs.User.chd > 0)
            {
                Singleton<IEnumeratorHelper>.Instance.StartCoroutine(ShowZodiacPage());
            }
            else
            {
                MiniGameLauncher.Instance.ShowBtnMiniGame(true);
            }
        }
    }
	
    public void OnBtnTutorialListGameSelectedClicked()
    {
        // Marks the first tutorial as seen, starts a download for each toggled game in the list,
        // then hides the tutorial page. Only TaiXiu, SlotsMari, SlotsHK and SlotMachine entries
        // start anything; other game ids fall to default. Unlike the tile click handlers, nothing
        // checks maintenance, availability or a running download.
        PlayerPrefs.SetInt("FirstTutorial", 1);

        foreach (LobbyTutorialSelectedGame o in lstLobbyTutorialSelectedGame)
        {
            if (o.toggle.isOn)
            {
                switch (o.GameDownload.GameId)
                {
                    case GameEnum.TaiXiu:
                        GameTXM.SetIsDownloading();
                        TopManager.Instance.DownloadMiniTaiXiu(
                            DownloadingMiniTaiXiuCallback,
                            MiniTaiXiuLoadDone);
                        break;
                    case GameEnum.SlotsMari:
                        GameXES.SetIsDownloading();
                        TopManager.Instance.DownloadSlotsMari(
                            DownloadingSlotsMariCallback,
                            SlotsMariLoadDone);
                        break;
                    case GameEnum.SlotsHK:
                        GameXHK.SetIsDownloading();
                        TopManager.Instance.DownloadSlotsMariHK(
                            DownloadingSlotsMariHKCallback,
                            SlotsMariHKLoadDone);
                        break;
                    case GameEnum.SlotMachine:
                        // The entry's GameIndex selects both the GameSLO tile and the slot machine
                        // to download; the wrapper delegate passes the finished index on to
                        // SlotMachineLoadDone.
                        GameSLO[o.GameDownload.GameIndex].SetIsDownloading();
                        TopManager.Instance.DownloadSlotMachine(o.GameDownload.GameIndex,
                            DownloadingSlotMachineCallback,
                            delegate (int idx) { SlotMachineLoadDone(idx); });
                        break;
                    default:
                        break;
                }
            }
        }

        objTutorial.HidePage();
    }
	
    public void OnBtnShopClicked()
    {
        // Clicks while logged out do nothing. none_iap set to true opens the shop page; a null
        // activeConfig or none_iap set to false opens the IAP cash-in page.
        if (ClientConfigs.User != null)
        {
            if (ClientConfigs.User.activeConfig != null && ClientConfigs.User.activeConfig.none_iap)
            {
                pageShop.ShowPage();
            }
            else
            {
                CashInViewManager.Instance.ShowPageCashInIAP();
            }
        }
    }

    public void OnBtnCSKHClicked()
    {
        // With server support off this falls back to the mail page, which asks a logged-out user
        // to log in; with support on, ClientConfigs.FacebookLink is opened.
        if(!ServerConfigs.ActiveConfig.support)
        {
            OnBtnEmailClicked();
        }
        else
        {
            Application.OpenURL(ClientConfigs.FacebookLink);
        }
    }

    public void OnBtnEventClicked()
    {
        if (ClientConfigs.User != null)
        {
            pageEvent.ShowPage();
        }
        else
        {
            ShowPopUpLogin();
        }
    }
    
    public void OnBtnEmailClicked()
    {
        if (ClientConfigs.User != null)
        {
            pageMail.ShowPage();
        }
        else
        {
            ShowPopUpLogin();
        }
    }
	
    public void OnBtnHotLineClicked()
    {
        string number = "tel://+84";
        if (!string.IsNullOrEmpty(ClientConfigs.Hotline))
        {
            string formattedString = ClientConfigs.Hotline.Replace(".", string.Empty);
            if (formattedString.StartsWith("0"))
            {
                formattedString = formattedString.Substring(1);
            }
            number += formattedString;
        }
        CallUtils.MakeACall(number);
    }

    public void OnBtnOTPClicked()
    {
        // A null or empty OTPLink makes the click do nothing.
        if(!string.IsNullOrEmpty(ServerConfigs.OTPLink))
        {
            Application.OpenURL(ServerConfigs.OTPLink);
        }
    }

    public void OnBtnDLClicked()
    {
        // Opens the DL page only for a logged-in user whose activeConfig has daily set; otherwise
        // the click does nothing.
        if (ClientConfigs.User != null && ClientConfigs.User.activeConfig != null && ClientConfigs.User.activeConfig.daily)
        {
            CashInViewManager.Instance.ShowPageDL();
        }
    }

    public void SetGameMaintenance(GameEnum game, bool isMaintenance)
    {
        // Sets the flag on the tile for the given game. SlotMachine applies it to every GameSLO
        // entry, and game values without a case are ignored.
        switch(game)
        {
            case GameEnum.TaiXiu:
                GameTXM.IsMaintenance = isMaintenance;
                break;
            case GameEnum.PokerMini:
                GamePKM.IsMaintenance = isMaintenance;
                break;
            case GameEnum.VQMM:
                GameVQMM.IsMaintenance = isMaintenance;
                break;
            case GameEnum.SlotsMari:
                GameXES.IsMaintenance = isMaintenance;
                break;
            case GameEnum.SlotsHK:
                GameXHK.IsMaintenance = isMaintenance;
                break;
            case GameEnum.SlotMachine:
                for(int i = 0; i < GameSLO.Count; i++)
                {
                    GameSLO[i].IsMaintenance = isMaintenance;
                }
                break;
        }
    }

    public void OnBtnSoundClicked()
    {
        // Toggles the stored state and applies it, which also persists it.
        isSoundOn = !isSoundOn;
        SetSoundEnable(isSoundOn);
    }

    private void SetSoundEnable(bool isEnable)
    {
        // Keeps the icons, the MasterAudio mute state and the master volume (1 or 0) in step, then
        // saves the choice under "MasterAudio" so AwakeView restores it next time.
        IconSoundOn.SetActive(isEnable);
        IconSoundOff.SetActive(!isEnable);

        if (isEnable)
        {
            MasterAudio.UnmuteEverything();
            MasterAudio.MasterVolumeLevel = 1.0f;
        }
        else
        {
            MasterAudio.MuteEverything();
            MasterAudio.MasterVolumeLevel = 0.0f;
        }
        PlayerPrefs.SetInt("MasterAudio", isEnable ? 1 : 0);
        PlayerPrefs.Save();
    }

    private void ShowPopUpLogin()
    {
        // Shared response of the click handlers when ClientConfigs.User is null.
        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK,
            "Thông báo",
            "Bạn cần phải đăng nhập để chơi.");
    }

    ////////////////////////////////////////////////////////////
    // Xoc Dia Game
    public void OnBtnXocDiaClicked()
    {
        // Maintenance is checked first, so a logged-out user clicking a tile under maintenance
        // gets no login prompt.
        if (this.GameXDG.IsMaintenance)
            return;
        if (ClientConfigs.User != null)
        {
            // Available: the game id is stored and the room dialog opens. Not yet downloading: the
            // tile is marked and the download starts. A click during a download does nothing.
            if (this.GameXDG.IsAvailable)
            {
                ClientConfigs.GameId = "XDG";
                lobbyRoomView.ShowDialog();
            }
            else if (!this.GameXDG.IsDownloading)
            {
                this.GameXDG.SetIsDownloading();

                // Only a progress callback is passed; within this class the tile is marked done
                // only when XocDiaDownloadDone is called.
                TopManager.Instance.DownloadXocDia(
                    DownloadingXocDiaCallback);
            }
        }
        else
        {
            ShowPopUpLogin();
        }
    }

    private void DownloadingXocDiaCallback(int percent)
    {
        // Maps percent 0 to 100 onto the slider's 0 to 1, so 45 gives 0.45; the float cast keeps
        // the division from truncating to 0.
        this.GameXDG.GetSliderProgress().value = (float)percent / 100;
    }

    public void XocDiaDownloadDone()
    {
        this.GameXDG.SetDownloadDone();
    }

    ////////////////////////////////////////////////////////////
    // Tai Xiu Game
    public void OnBtnTaiXiuClicked()
    {
        // Same gate order as XocDia; an available game opens through TopManager, otherwise the
        // download runs with MiniTaiXiuLoadDone as its completion callback.
        if (this.GameTXM.IsMaintenance)
            return;
        if (ClientConfigs.User != null)
        {
            if (this.GameTXM.IsAvailable)
            {
                TopManager.Instance.ShowGameMiniTaiXiu();
            }
            else if (!this.GameTXM.IsDownloading)
            {
                this.GameTXM.SetIsDownloading();

                TopManager.Instance.DownloadMiniTaiXiu(
                    DownloadingMiniTaiXiuCallback, 
                    MiniTaiXiuLoadDone);
            }
        }
        else
        {
            ShowPopUpLogin();
        }
    }

    private void DownloadingMiniTaiXiuCallback(int percent)
    {
        this.GameTXM.GetSliderProgress().value = (float)percent / 100;
    }

    public void MiniTaiXiuLoadDone()
    {
        this.GameTXM.SetDownloadDone();
    }

    ////////////////////////////////////////////////////////////
    // Mini Poker Game
    public void OnBtnMiniPokerClicked()
    {
        // Same maintenance, login, available and downloading flow as the other tiles, here for the
        // mini poker tile.
        if (this.GamePKM.IsMaintenance)
            return;
        if (ClientConfigs.User != null)
        {
            if (this.GamePKM.IsAvailable)
            {
                TopManager.Instance.ShowGameMiniPoker();
            }
            else if (!this.GamePKM.IsDownloading)
            {
                this.GamePKM.SetIsDownloading();

                TopManager.Instance.DownloadMiniPoker(
                    DownloadingMiniPokerCallback,
                    MiniPokerLoadDone);
            }
        }
        else
        {
            ShowPopUpLogin();
        }
    }

    private void DownloadingMiniPokerCallback(int percent)
    {
        this.GamePKM.GetSliderProgress().value = (float)percent / 100;
    }

    public void MiniPokerLoadDone()
    {
        this.GamePKM.SetDownloadDone();
    }
    
    ////////////////////////////////////////////////////////////
    // VQMM Game

    public void OnBtnVQMMClicked()
    {
        // Same flow again, for the VQMM tile.
        if (this.GameVQMM.IsMaintenance)
            return;
        if (ClientConfigs.User != null)
        {
            if (this.GameVQMM.IsAvailable)
            {
                TopManager.Instance.ShowGameVQMM();
            }
            else if (!this.GameVQMM.IsDownloading)
            {
                this.GameVQMM.SetIsDownloading();

                TopManager.Instance.DownloadVQMM(
                    DownloadingVQMMCallback, 
                    VQMMLoadDone);
            }
        }
        else
        {
            ShowPopUpLogin();
        }
    }

    private void DownloadingVQMMCallback(int percent)
    {
        this.GameVQMM.GetSliderProgress().value = (float)percent / 100;
    }

    public void VQMMLoadDone()
    {
        // Unity's overloaded equality makes this check skip a destroyed tile as well as a null
        // reference.
        if(this.GameVQMM != null)
        {
            this.GameVQMM.SetDownloadDone();
        }
    }

    // Slot Mari game

    public void DownloadAndOpenSlotsMari()
    {
        // If game slots mari is already downloaded, then open it
        if (this.GameXES.IsAvailable)
        {
            // No maintenance or login check is made here, unlike OnBtnSlotsMariClicked; when
            // available, the game opens with the progress callback.
            TopManager.Instance.ShowGameSlotsMari(DownloadingSlotsMariCallback);
        }
        else if (!this.GameXES.IsDownloading)
        {
            // Download and then open game
            this.GameXES.SetIsDownloading();

            // The completion delegate both marks the tile done and opens the game, so one call
            // downloads and launches it.
            TopManager.Instance.DownloadSlotsMari(
                DownloadingSlotsMariCallback, delegate() {
                    SlotsMariLoadDone();
                    TopManager.Instance.ShowGameSlotsMari(DownloadingSlotsMariCallback);
                });
        }
    }

    public void OnBtnSlotsMariClicked()
    {
        // Unlike DownloadAndOpenSlotsMari, a download started by this click only marks the tile
        // done and does not open the game.
        if (this.GameXES.IsMaintenance)
            return;
        if (ClientConfigs.User != null)
        {
            if (this.GameXES.IsAvailable)
            {
                TopManager.Instance.ShowGameSlotsMari(DownloadingSlotsMariCallback);
            }
            else if (!this.GameXES.IsDownloading)
            {
                this.GameXES.SetIsDownloading();

                TopManager.Instance.DownloadSlotsMari(
                    DownloadingSlotsMariCallback, 
                    SlotsMariLoadDone);
            }
        }
        else
        {
            ShowPopUpLogin();
        }
    }

    private void DownloadingSlotsMariCallback(int percent)
    {
        this.GameXES.GetSliderProgress().value = (float)percent / 100;
    }

    public void SlotsMariLoadDone()
    {
        this.GameXES.SetDownloadDone();
    }

    // Slot Mari HK
    public void DownloadAndOpenSlotsMariHK()
    {
        // If game slots mari HK is already downloaded, then open it
        if (this.GameXHK.IsAvailable)
        {
            TopManager.Instance.ShowGameSlotsMariHK(DownloadingSlotsMariHKCallback);
        }
        else if (!this.GameXHK.IsDownloading)
        {
            // Download and then open game
            this.GameXHK.SetIsDownloading();

            // Same download-then-open pattern as the SlotsMari version, for the HK tile.
            TopManager.Instance.DownloadSlotsMariHK(
                DownloadingSlotsMariHKCallback, delegate () {
                    SlotsMariHKLoadDone();
                    TopManager.Instance.ShowGameSlotsMariHK(DownloadingSlotsMariHKCallback);
                });
        }
    }

    public void OnBtnSlotsMariHKClicked()
    {
        // Same gating as the SlotsMari tile; a finished download only marks the HK tile done.
        if (this.GameXHK.IsMaintenance)
            return;
        if (ClientConfigs.User != null)
        {
            if (this.GameXHK.IsAvailable)
            {
                TopManager.Instance.ShowGameSlotsMariHK(DownloadingSlotsMariHKCallback);
            }
            else if (!this.GameXHK.IsDownloading)
            {
                this.GameXHK.SetIsDownloading();

                TopManager.Instance.DownloadSlotsMariHK(DownloadingSlotsMariHKCallback, SlotsMariHKLoadDone);
            }
        }
        else
        {
            ShowPopUpLogin();
        }
    }

    private void DownloadingSlotsMariHKCallback(int percent)
    {
        this.GameXHK.GetSliderProgress().value = (float)percent / 100;
    }

    public void SlotsMariHKLoadDone()
    {
        this.GameXHK.SetDownloadDone();
    }

    public void ShowGameSlotMachineSelectRoom(int index)
    {
        // Opens the room popup for the slot machine; ShowGameSlotMachine then receives the index
        // and the chosen money type.
        lobbySlotSelectRoom.OnInitPopUp(index, ShowGameSlotMachine);
    }

    // Slot Machine
    private void ShowGameSlotMachine(int index, int moneyType)
    {
        // Stores the money type before the scene switch; for example, index 2 loads
        // "scene/slotmachine/2" with the scene name "SlotMachine2".
        ClientConfigs.BetType = moneyType;
        SwitchScene("scene/slotmachine/" + index, "SlotMachine" + index);
        StartLoadScene();
    }

    public void DownloadAndOpenSlotMachine(int index)
    {
        // If the slot machine is already downloaded, then open it
        if (this.GameSLO[index].IsAvailable)
        {
            ShowGameSlotMachineSelectRoom(index);
        }
        else if (!this.GameSLO[index].IsDownloading)
        {
            // Download and then open game
            this.GameSLO[index].SetIsDownloading();

            // The delegate opens the room popup with the captured index rather than the idx it
            // receives.
            TopManager.Instance.DownloadSlotMachine(index, DownloadingSlotMachineCallback, 
                delegate(int idx) {
                    SlotMachineLoadDone(idx);
                    ShowGameSlotMachineSelectRoom(index);
                });
        }
    }

    public void OnBtnSlotMachineClicked(int index)
    {
        // The index must be a valid GameSLO position, or the list access throws.
        if (this.GameSLO[index].IsMaintenance)
            return;
        if (ClientConfigs.User != null)
        {
            if (this.GameSLO[index].IsAvailable)
            {
                ShowGameSlotMachineSelectRoom(index);
            }
            else if (!this.GameSLO[index].IsDownloading)
            {
                this.GameSLO[index].SetIsDownloading();

                // SlotMachineLoadDone is passed directly because it already takes the finished
                // index.
                TopManager.Instance.DownloadSlotMachine(
                    index,
                    DownloadingSlotMachineCallback, 
                    SlotMachineLoadDone);
            }
        }
        else
        {
            ShowPopUpLogin();
        }
    }

    private void DownloadingSlotMachineCallback(int percent, int index)
    {
        // A report below 100 for a tile not in the downloading state puts it there first: 40 on an
        // idle tile sets it to downloading, then moves the slider to 0.4. A report of 100 only
        // moves the slider.
        if(percent < 100 && !this.GameSLO[index].IsDownloading)
        {
            this.GameSLO[index].SetIsDownloading();
        }
        this.GameSLO[index].GetSliderProgress().value = (float)percent / 100;
    }

    public void SlotMachineLoadDone(int index)
    {
        this.GameSLO[index].SetDownloadDone();
    }

    ////////////////////////////////////////////////////////////////////////
    ///// Slot 33
    public void DownloadAndOpenSlot33(int index)
    {
        // If the slot 33 game is already downloaded, then open it
        if (this.GameSL3[index].IsAvailable)
        {
            TopManager.Instance.ShowGameSlot33(index, DownloadingSlot33Callback);
        }
        else if (!this.GameSL3[index].IsDownloading)
        {
            // Download and then open game
            this.GameSL3[index].SetIsDownloading();

            TopManager.Instance.DownloadSlot33(index, DownloadingSlot33Callback, 
                delegate (int idx) {
                    Slot33LoadDone(idx);
                    // Opens the game with the captured index; the idx argument is used only to
                    // mark the tile done.
                    TopManager.Instance.ShowGameSlot33(index, DownloadingSlot33Callback);
                });
        }
    }

    public void OnBtnSlot33Clicked(int index)
    {
        // Same gating as the slot machine tiles, but an available Slot33 game opens directly
        // through TopManager with no room popup.
        if (this.GameSL3[index].IsMaintenance)
            return;
        if (ClientConfigs.User != null)
        {
            if (this.GameSL3[index].IsAvailable)
            {
                TopManager.Instance.ShowGameSlot33(index, DownloadingSlot33Callback);
            }
            else if (!this.GameSL3[index].IsDownloading)
            {
                this.GameSL3[index].SetIsDownloading();

                TopManager.Instance.DownloadSlot33(
                    index,
                    DownloadingSlot33Callback, 
                    Slot33LoadDone);
            }
        }
        else
        {
            ShowPopUpLogin();
        }
    }

    private void DownloadingSlot33Callback(int percent, int index)
    {
        // Logs each progress report with its percent and slot index.
        Debug.Log("DownloadingSlot33Callback " + percent + "%, slot id: " + index);
        if (percent < 100 && !this.GameSL3[index].IsDownloading)
        {
            this.GameSL3[index].SetIsDownloading();
        }
        this.GameSL3[index].GetSliderProgress().value = (float)percent / 100;
    }

    public void Slot33LoadDone(int index)
    {
        this.GameSL3[index].SetDownloadDone();
    }

    ////////////////////////////////////////////////////////////
    // Dog racing Game
    public void DownloadAndOpenDogRacing()
    {
    }

    public void OnBtnDogRacingClicked()
    {
        // Dog racing loads and downloads through LoadAssetBundle directly rather than through
        // TopManager.
        if (this.GameDRG.IsMaintenance)
            return;
        if (ClientConfigs.User != null)
        {
            if (this.GameDRG.IsAvailable)
            {
                ShowGameDogRacing();
            }
            else if (!this.GameDRG.IsDownloading)
            {
                this.GameDRG.SetIsDownloading();

                DownloadDogRacing(DownloadingDogRacingCallback, DogRacingLoadDone);
            }
        }
        else
        {
            ShowPopUpLogin();
        }
    }

    private void ShowGameDogRacing()
    {
        // Loads the "DogRacing" scene from the "scene_dogracing" bundle with no callbacks.
        LoadAssetBundle.LoadScene("scene_dogracing", "DogRacing", null, null);
    }

    private void DownloadingDogRacingCallback(int percent)
    {
        this.GameDRG.GetSliderProgress().value = (float)percent / 100;
    }

    public void DogRacingLoadDone()
    {
        this.GameDRG.SetDownloadDone();
    }

    public void DownloadDogRacing(UnityAction<int> updateCallback, UnityAction finishCallback)
    {
        // The bundle call takes the finish callback before the update callback, the reverse of
        // this method's parameter order.
        LoadAssetBundle.DownloadAssetBundle(
            "scene_dogracing", finishCallback, updateCallback);
    }
}
