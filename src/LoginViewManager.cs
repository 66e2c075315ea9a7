/*
 * Root of the login screen. It switches between the main, register and login sub-views, showing
 * one at a time. It also runs device-based fast login, Facebook token login and an SMS password
 * request. View switches hide the current view first and show the next one in the hide callback.
 * The two login APIs are created lazily on first use. Their replies share handleUserResponse,
 * which stores the user and session, then either enters the game scene for a reconnect or updates
 * the lobby.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Login_Scene;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.Scripts.XocDia.Controllers.Api.LGI;
using Assets.Scripts.XocDia.Controllers.Entity;

public class LoginViewManager : UIPopUp
{
    public Text txtVersion;
    public LoginMainView mainView;
    public RegisterView registerView;
    public LoginView loginView;
    public InputField txtUsername;
    /// <summary>
    /// The sub-view currently shown. It is set only by InternalShowView.
    /// </summary>
    ViewBase currentView;

    FastLoginApi fastLoginApi;
    /// <summary>
    /// Set in AwakeView. LoginView reaches this object through it for scene switches.
    /// </summary>
    public static LoginViewManager Instance;
    LoginTokenApi loginTokenApi;
    List<AbstractValidator> validators;
    /// <summary>
    /// Makes InitAPI build the API objects only once.
    /// </summary>
    bool initedAPI;

    protected override void AwakeView()
    {
        base.AwakeView();
        Instance = this;
        validators = new List<AbstractValidator>();
        validators.Add(new NonNullValidator(txtUsername, "Tên đăng nhập"));
        validators.Add(new SpecialCharacterValidator(txtUsername, "Tên đăng nhập"));
        validators.Add(new SizeValidator(txtUsername, "Tên đăng nhập", 6, 32));
    }

    void InitAPI()
    {
        if (!initedAPI)
        {
            fastLoginApi = new FastLoginApi();
            fastLoginApi.attachViewBase(this);
            // Handlers are assigned with =, so each API has exactly this one handler.
            fastLoginApi.handler = this.handleUserResponse;
            loginTokenApi = new LoginTokenApi();
            loginTokenApi.attachViewBase(this);
            loginTokenApi.handler = this.HandleLoginTokenResponse;
            initedAPI = true;
        }
    }

    /// <summary>
    /// The registration event is logged only when the reply marks a new registration and the
    /// Facebook SDK is initialized.
    /// </summary>
    void HandleLoginTokenResponse(User response)
    {
        handleUserResponse(response);
        // Log custom event
        if (response.register && FB.IsInitialized)
            FB.LogAppEvent("fb_mobile_complete_registration", 1f);
    }

    void OnDestroy()
    {
    }

    protected override void StartView()
    {
        base.StartView();
        // The main view is shown first when the screen starts.
        ShowView(mainView, 2);
        if(txtVersion!=null)
        {
            txtVersion.text = "Version: " + ServerConfigs.productVersion;
        }
    }

    public void ShowView(ViewBase view, float timeDelay = 0f)
    {
        StartCoroutine(ShowViewWithDelay(view, timeDelay));
    }

    IEnumerator ShowViewWithDelay(ViewBase view, float timeDelay = 0f)
    {
        // Every switch first waits for the end of the current frame.
        yield return new WaitForEndOfFrame();

        // Asking for the view already current does nothing. Otherwise the old view is hidden,
        // deactivated in its hide callback, and only then is the new one shown.
        if (currentView != view)
        {
            if (currentView != null)
                currentView.Hide(() =>
                {
                    currentView.gameObject.SetActive(false);
                    InternalShowView(view);
                });
            else
                InternalShowView(view);
        }
    }

    void InternalShowView(ViewBase view)
    {
        // currentView changes only here, so it still refers to the old view while that view's hide
        // animation runs.
        currentView = view;
        currentView.gameObject.SetActive(true);
        currentView.Show();
    }

    public void OnButtonLoginClicked()
    {
        ShowView(loginView);
    }

    public void OnButtonRegisterClicked()
    {
        ShowView(registerView);
    }

    void DigitsSuccessResponse(string phoneNumber)
    {
        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thành công", "Phone number: " + phoneNumber);
    }

    void DigitsFailResponse(string msg)
    {
        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thất bại", "Lỗi: " + msg);
    }

    public void OnButtonFastLoginClicked()
    {
        DialogManager.ShowLoading(true, false);
        InitAPI();
        // The request key is the device identifier with the literal "android" appended.
        fastLoginApi.sendRequest(SystemInfo.deviceUniqueIdentifier + "android");
    }

    public void backToMain()
    {
        ShowView(mainView);
    }

    /// <summary>
    /// Differs from LoginView's handler in one respect: apart from the reconnect case it does not
    /// switch scenes and instead calls LobbyViewManager.UpdateHasUser, after the name popup if no
    /// display name is set.
    /// </summary>
    public void handleUserResponse(User response)
    {
        DialogManager.ShowLoading(false, false);
        ClientConfigs.User = response;
        if (response.activeConfig != null)
            ServerConfigs.ActiveConfig = response.activeConfig;
        // The session id is persisted under "sessionId", as in LoginView.
        PlayerPrefs.SetString("sessionId", response.sessionId);
        PlayerPrefs.Save();
        if (!string.IsNullOrEmpty(response.gameId) && response.roomId > 0)
        {
            ClientConfigs.IsReconnected = true;
            ClientConfigs.RoomId = response.roomId;
            LobbyViewManager.Instance.SwitchScene("XocDia");
        }
        else
        {
            if (string.IsNullOrEmpty(response.displayName))
            {
                TopManager.Instance.ShowPopUpUpdateName(() =>
                {
                    LobbyViewManager.Instance.UpdateHasUser();
                });
            }
            else
            {
                LobbyViewManager.Instance.UpdateHasUser();
            }
        }
    }

    public override void Hide(UnityAction callback = null)
    {
        base.Hide(callback);
    }

    public void OnButtonLoginFbClicked()
    {
        ClientConfigs.IsCheckApplicationPause = false;
        // Any existing Facebook session is logged out before FBHelper.Login is called.
        if (FB.IsLoggedIn)
        {
            FBHelper.Logout();
        }
        FBHelper.Login(HandleLoginSuccess, HandleLoginError);
    }

    private void HandleLoginSuccess(string accessToken)
    {
        ClientConfigs.CurrentFBAccessToken = accessToken;
        DialogManager.ShowLoading(true, false);
        InitAPI();
        // The request sends the SDK's current token string with provider "facebook". The
        // accessToken argument is only cached in ClientConfigs.
        loginTokenApi.sendRequest(AccessToken.CurrentAccessToken.TokenString, "facebook");
    }

    void HandleLoginError(string message)
    {
        DialogManager.ShowNotification(message);
    }

    /// <summary>
    /// Scene switching goes through LobbyViewManager's instance.
    /// </summary>
    internal void SwitchScene(string sceneName)
    {
        LobbyViewManager.Instance.SwitchScene(sceneName);
    }

    public void OnBtnForgetPassClicked()
    {        
        // The SMS is sent only after the user name passes validation.
        if(!TryCheckValidate())
        {
            if(!string.IsNullOrEmpty(ServerConfigs.SmsMk))
            {
                // ServerConfigs.SmsMk must split into exactly two parts on '|'. Example: "X|Y"
                // with user name "alice" calls SendSMS("Y", "X alice"). Any other part count sends
                // nothing.
                string[] msgSplits = ServerConfigs.SmsMk.Split('|');
                if (msgSplits.Length == 2)
                {
                    SMSUtils.SendSMS(msgSplits[1], msgSplits[0] + " " + txtUsername.text.Trim());
                }
            }
        }
    }

    /// <summary>
    /// Returns true on the first failing validator after showing its message. Returns false when
    /// all pass.
    /// </summary>
    bool TryCheckValidate()
    {
        int validatorCount = validators.Count;
        for (int i = 0; i < validatorCount; i++)
        {
            string sResult = validators[i].Valid();
            if (sResult != null)
            {
                DialogManager.ShowNotification(validators[i].GetErrorMessage());
                return true;
            }
        }
        return false;
    }
}
