/*
 * Controls the lobby scene. Awake collects the child content views, sets the game id and theme,
 * sets up the invite, logout and notice APIs, and restores the saved sound icon. Start records
 * today as the login day and opens the first content: content 2 when the mission tab is on and no
 * earlier day was saved or the day differs, otherwise content 0. After a one-second delay it also
 * requests notices if a user is logged in. A full notice fetch replaces
 * ClientConfigs.NotifyMessage; a pushed notice is appended. Both then refresh the TopPanel ticker.
 * Accepted invites and affordable room clicks lead to SwitchScene("XocDia").
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Api.LGI;
using Assets.Scripts.XocDia.Controllers.Api.NOT;
using Assets.Scripts.XocDia.Controllers.Api.ROL;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.ROM;
using Core.Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LobbyViewManager : SceneBase
{
    public static LobbyViewManager Instance;

    /// <summary>
    /// Indexed in child order, counting only children that carry a BaseContentView.
    /// SetContentActive uses these indexes, with 0 as the default and 2 for the daily screen.
    /// </summary>
    List<BaseContentView> contents = new List<BaseContentView>();
    private BaseContentView currentContent;

    public TopPanelView TopPanel;
    public BottomPanelView BottomPanel;
    public ViewBase mainBackground;

    public GameObject iconSoundDisable;

    public SubPanel topSubPanel;
    public LoginViewManager loginPopup;

    public Transform objPlayerInfo;

    protected override void AwakeView()
    {
        base.AwakeView();
        Instance = this;
        for (int i = 0, cnt = transform.childCount; i < cnt; i++)
        {
            var obj = transform.GetChild(i).gameObject;
            if(obj !=null)
            {
                var baseContentView = obj.GetComponent<BaseContentView>();
                if(baseContentView != null) contents.Add(baseContentView);
            }
        }

        ClientConfigs.GameId = "XDG";
        AudioManager.PlayTheme(SoundTheme.Lobby);

        //// init
        gameInvitePushApi = new GameInvitePushApi();
        gameInvitePushApi.attachViewBase(this);
        gameInvitePushApi.handler = GameInvitePush;

        logOutApi = new LogOutApi();
        logOutApi.attachViewBase(this);
        logOutApi.handler = this.LogOutResponse;

        pushNotifyMessageApi = new PushNotifyMessageApi();
        pushNotifyMessageApi.attachViewBase(this);
        pushNotifyMessageApi.handler = OnPushNotifyMessage;

        notifyMessageApi = new NotifyMessageApi();
        notifyMessageApi.attachViewBase(this);
        notifyMessageApi.handler = OnNotifyMessageResponse;

        // A stored 1 means sound is muted, so the disabled-sound icon is shown.
        var soundMute = PlayerPrefs.GetInt("SoundMute", 0);
        iconSoundDisable.SetActive(soundMute==1);
    }

    protected override void StartView()
    {
        base.StartView();
        var battleLoginDay = PlayerPrefs.GetString("LoginDay", string.Empty);
        // The stored value is overwritten here after being read, so battleLoginDay holds the
        // previous session's day.
        PlayerPrefs.SetString("LoginDay", DateTimeUtils.ToUnixTime(DateTime.Today).ToString());

        if (ServerConfigs.ActiveConfig.mission_tab)
        {
            if (string.IsNullOrEmpty(battleLoginDay))
            {
                // first time login
                ShowBaoDanh();
            }
            else
            {
                var unixTimeStampToDateTime = DateTimeUtils.FromUnixTime(long.Parse(battleLoginDay));
                // Only the day of the month is compared. For example, a saved 5th and a today of
                // the 5th in another month count as the same day.
                if (unixTimeStampToDateTime.Day != DateTime.Now.Day)
                {
                    ShowBaoDanh();
                }
                else
                {
                    SetContentActive(0);
                }
            }
        }
        else
        {
            SetContentActive(0);
        }

        // update notify messages
        if (ClientConfigs.User != null)
        {
            StartCoroutine(GetNotifyMessage());
        }
    }

    IEnumerator GetNotifyMessage()
    {
        // The one-second wait delays the request after the scene starts or after login.
        yield return new WaitForSeconds(1f);
        notifyMessageApi.sendRequest(ClientConfigs.User.userId);
    }

    void ShowBaoDanh()
    {
        SetContentActive(2);
    }

    public void OnSoundButtonClick()
    {
        // The icon is toggled first; sound is enabled exactly when the icon ends up hidden.
        iconSoundDisable.SetActive(!iconSoundDisable.activeSelf);
        AudioManager.EnableSound(!iconSoundDisable.activeSelf);

        PlayerPrefs.SetInt("SoundMute", iconSoundDisable.activeSelf ? 1 : 0);
        PlayerPrefs.Save();

        HideTopSubMenu();
    }

    public void OnTopSubMenu()
    {
        if(topSubPanel.IsShow())
        {
            HideTopSubMenu();
        }
        else
        {
            topSubPanel.gameObject.SetActive(true);
            topSubPanel.Toogle(null);
        }
    }

    void HideTopSubMenu()
    {
        topSubPanel.Hide(()=> { topSubPanel.gameObject.SetActive(false); });
    }

    void OnPushNotifyMessage(NotifyMessage response)
    {
        // A missing list is created on the first pushed notice; otherwise the notice is appended.
        if(ClientConfigs.NotifyMessage != null)
        {
            ClientConfigs.NotifyMessage.Add(new ServerMessage { message = response.message });
        }
        else
        {
            var infoList = new List<ServerMessage>();
            infoList.Add(new ServerMessage { message = response.message });
            ClientConfigs.NotifyMessage = infoList;
        }
        TopPanel.UpdateNotificationText();
    }

    internal void UpdateHasUser()
    {
        loginPopup.HideDialog();
        TopPanel.UpdateHasUser();
        if (ClientConfigs.User != null) {
            Debug.LogError("UpdateHasUser not null");
            StartCoroutine(GetNotifyMessage());
            BottomPanelView.Instance.ShowPlayerInfo();
        }
        else {
            Debug.LogError("UpdateHasUser null");
            BottomPanelView.Instance.ShowPlayerInfo(false);
        }
    }

    void OnNotifyMessageResponse(List<ServerMessage> response)
    {
        ClientConfigs.NotifyMessage = response;
        TopPanel.UpdateNotificationText();
    }

    void GameInvitePush(ROM3_Push response)
    {
        // Once either dialog button passes true, isDontShowAgain stays set, and every later invite
        // is ignored for the life of this object.
        if (!isDontShowAgain)
        {
            // The room, seat and money type are stored before the dialog opens, so the XocDia
            // scene can read them if the invite is accepted.
            ClientConfigs.RoomId = response.roomId;
            ClientConfigs.SeatIdInvite = response.seatId;
            ClientConfigs.BetType = response.moneyType;

            DialogManager.ShowPopupDialogWithCheckbox("Mời chơi", response.message, AcceptInvite, CancelInvite, "Đồng ý", "Không");
        }
    }

    private bool isDontShowAgain;
    
    void AcceptInvite(bool isDontShowAgain)
    {
        this.isDontShowAgain = isDontShowAgain;
        // Accepting while already in XocDia only records the checkbox choice.
        if (SceneManager.GetActiveScene().name != "XocDia")
        {
            ClientConfigs.IsInvited = true;
            SwitchScene("XocDia");
        }
    }

    void CancelInvite(bool isDontShowAgain)
    {
        this.isDontShowAgain = isDontShowAgain;
    }

    public void SetContentActive(int index)
    {
        // Without a user, only content 0 can open; any other index shows the login popup instead.
        if (ClientConfigs.User == null && index != 0)
        {
            ShowLoginPanel();
            return;
        }
        BottomPanel.HidePanel();
        BaseContentView content = contents[index];
        if (content != currentContent)
        {
            if (currentContent != null)
            {
                // currentContent changes only in the hide callback. Until the old view finishes
                // hiding, a new call still compares against the old content.
                currentContent.HideContentView(this, () =>
                {
                    currentContent = content;
                    content.ShowContentView(this);
                });
            }
            else
            {
                currentContent = content;
                currentContent.ShowContentView(this);
            }
            
        }
    }

    internal void SetParentPlayerInfo(Transform transformParent = null)
    {
        if (transformParent != null)
        {
            objPlayerInfo.SetParent(transformParent);
            // Sibling index 1 places the player info second among the new parent's children.
            objPlayerInfo.SetSiblingIndex(1);
        }
        else
        {
            objPlayerInfo.SetParent(BottomPanel.transform);
        }
    }

    public override void SwitchScene(string sceneName)
    {
        // Switching to "Lobby" does not load a scene; it only refreshes the logged-in state.
        if (sceneName == "Lobby")
        {
            UpdateHasUser();
            return;
        }
        base.SwitchScene(sceneName);        
        TopPanel.Hide();
        if (currentContent != null)
        {
            // StartLoadScene runs only after the current content finishes hiding, so when there is
            // no current content it is not called here.
            currentContent.Hide(() =>
            {
                StartLoadScene();
            });
        }
        BottomPanel.Hide();
    }

    private GameInvitePushApi gameInvitePushApi;
    LogOutApi logOutApi;
    NotifyMessageApi notifyMessageApi;
    PushNotifyMessageApi pushNotifyMessageApi;

    public void OnBackToLoginClicked()
    {
        // The logout request is sent, and the view moves to content 0 without waiting.
        // LogOutResponse later logs the player out of the network layer and refreshes the user
        // state.
        logOutApi.sendRequest(ClientConfigs.User.userId);
        SetContentActive(0);
        HideTopSubMenu();
    }

    void LogOutResponse(OkResponse response)
    {
        Debug.LogError("LogOutResponse");
        NetworkProcessor.Instance.LogoutPlayer();
        UpdateHasUser();
    }

    public void ShowLoginPanel()
    {
        loginPopup.ShowDialog();
    }

    public void OnRoomClick(RoomByBet obj, UnityAction callback)
    {
        // && binds tighter than ||, so the test is: type 0 with money ≥ 10 × bet, or type 1 with
        // money_k ≥ 10 × bet. For example, a bet of 1000 needs a balance of 10000.
        if (obj.type == 0 && ClientConfigs.User.money >= obj.bet * 10 || obj.type == 1 && ClientConfigs.User.money_k >= obj.bet*10)
        {
            ClientConfigs.ODDS = obj.bet;
            ClientConfigs.BetType = obj.type;

            DialogManager.ShowLoading(true);
            Instance.SwitchScene("XocDia");
        }
        else
        {
            // Shows the shortfall to 10 × bet. For example, a bet of 1000 with 7500 in money gives
            // 2500. Types other than 0 and 1 leave it at 0.
            long restMoney = 0;
            if (obj.type == 0)
            {
                restMoney = obj.bet*10 - ClientConfigs.User.money;
            }else if (obj.type == 1)
            {
                restMoney = obj.bet*10 - ClientConfigs.User.money_k;
            }

            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK_CANCEL, "Thông báo", string.Format(GameMessage.NotEnoughMoneyToGoRoom, StringClass.FormatFormMoney(restMoney)), () =>
            {
                // On confirm, the caller's callback runs first (HideDialog, for LobbyRoomView),
                // then the cash-in view opens after a 0.3 delay.
                callback();
                BottomPanelView.Instance.ShowCashInView(0.3f);
            });
        }
    }
}
