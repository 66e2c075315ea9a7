/*
 * Drives the lobby login screen. When the view wakes, it builds four API clients and two validator
 * lists. Button handlers then send password, device, Facebook-token or logout requests. Every
 * successful login from the three login APIs goes through HandleUserResponse. That handler stores
 * the user, session id and optional active config in client state and PlayerPrefs. It then either
 * loads the XocDia scene to rejoin a room or refreshes the lobby and shows the main page.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api.LGI;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.Login_Scene;
using Assets.Scripts.XocDia.Network;
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LobbyLoginView : ViewBase

{
    public UIPage mainPage;
    public UIPage loginPage;
    public InputField userNameTv;
    public InputField pwsdTv;
    public UIPopUp popupSetting;
    public InputField userNameForgetPass;
    public InputField emailForgetPass;

    private LoginApi loginApi;
    private FastLoginApi fastLoginApi;
    private LoginTokenApi loginTokenApi;
    private LogOutApi logOutApi;

    private List<AbstractValidator> validators = new List<AbstractValidator>();
    private List<AbstractValidator> validatorsForgetPass = new List<AbstractValidator>();

    protected override void AwakeView()
    {
        loginApi = new LoginApi();
        loginApi.attachViewBase(this);
        loginApi.handler += HandleUserLoginResponse;

        fastLoginApi = new FastLoginApi();
        fastLoginApi.attachViewBase(this);
        fastLoginApi.handler = HandleUserResponse;

        loginTokenApi = new LoginTokenApi();
        loginTokenApi.attachViewBase(this);
        loginTokenApi.handler = HandleLoginTokenResponse;

        logOutApi = new LogOutApi();
        logOutApi.attachViewBase(this);
        logOutApi.handler = LogOutResponse;

        // Rules run top to bottom and stop at the first failure, so an empty name reports the
        // non-null message before the size rule. The size rules get bounds 6 and 32, so a
        // 3-character name fails at the size check.
        validators = new List<AbstractValidator>();
        validators.Add(new NonNullValidator(userNameTv, "Tên đăng nhập"));
        validators.Add(new SpecialCharacterValidator(userNameTv, "Tên đăng nhập"));
        validators.Add(new SizeValidator(userNameTv, "Tên đăng nhập", 6, 32));
        validators.Add(new NonNullValidator(pwsdTv, "Mật khẩu"));
        validators.Add(new SpecialCharacterValidator(pwsdTv, "Mật khẩu"));
        validators.Add(new SizeValidator(pwsdTv, "Mật khẩu", 6, 32));

        // Forgot-password rules check the name the same way, then require a non-empty email that
        // passes the email rule.
        validatorsForgetPass = new List<AbstractValidator>();
        validatorsForgetPass.Add(new NonNullValidator(userNameForgetPass, "Tên đăng nhập"));
        validatorsForgetPass.Add(new SpecialCharacterValidator(userNameForgetPass, "Tên đăng nhập"));
        validatorsForgetPass.Add(new SizeValidator(userNameForgetPass, "Tên đăng nhập", 6, 32));
        validatorsForgetPass.Add(new NonNullValidator(emailForgetPass, "Email đăng ký"));
        validatorsForgetPass.Add(new EmailValidator(emailForgetPass, "Email đăng ký"));
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Prefills the fields from PlayerPrefs; the saved username is the lowercased one written
        // after a password login.
        if(PlayerPrefs.HasKey("username"))
        {
            userNameTv.text = PlayerPrefs.GetString("username");
        }

        if (PlayerPrefs.HasKey("password"))
        {
            pwsdTv.text = PlayerPrefs.GetString("password");
        }
    }

    public override void Show(UnityEngine.Events.UnityAction callback = null)
    {
        // Empties both input fields each time the view is shown.
        ClearPwsdName();
        ClearUserName();
    }

    public override void Hide(UnityEngine.Events.UnityAction callback = null)
    {

    }
    private void HandleLoginTokenResponse(User response)
    {
        // Processes the user like any other login. If the server reports a new registration and
        // the SDK is initialized, it also logs a completed-registration app event with value 1.
        HandleUserResponse(response);
        if (response.register)
        {
            if (FB.IsInitialized)
            {
                FB.LogAppEvent(AppEventName.CompletedRegistration, 1);
            }
        }
    }
    private void HandleUserLoginResponse(User response)
    {
        // Saves the lowercased typed name before the shared handling, so the next OnEnable can
        // prefill it.
        PlayerPrefs.SetString("username", userNameTv.text.ToLower());
        PlayerPrefs.Save();
        HandleUserResponse(response);
    }
    public void HandleUserResponse(User response)
    {
        DialogManager.ShowLoading(false, false);
        ClientConfigs.User = response;
        // An absent active config leaves the previous ServerConfigs value in place.
        if (response.activeConfig != null)
        {
            ServerConfigs.ActiveConfig = response.activeConfig;
        }
        ActiveObject.UpdateState(true);
        PlayerPrefs.SetString("sessionId", response.sessionId);
        PlayerPrefs.Save();
        // Rejoining needs both a game id and a positive room. For example, gameId "XDG" with
        // roomId 5 lowercases to "xdg", flags a reconnect to room 5 and loads the XocDia scene. A
        // roomId of 0, or any other game, takes the lobby path.
        if (!string.IsNullOrEmpty(response.gameId) && response.roomId > 0)
        {
            string gameId = response.gameId.ToLower();
            switch (gameId)
            {
                case "xdg":
                    // xd se nhay vo trong phong do
                    ClientConfigs.IsReconnected = true;
                    ClientConfigs.RoomId = response.roomId;
                    LobbyViewManager.Instance.SwitchScene("XocDia");
                    break;
                default:
                    LobbyMainView.Instance.UpdateUserInfo();
                    // The main page is shown only when it is not already active, so a repeated
                    // login does not switch pages again.
                    if (!mainPage.gameObject.activeSelf)
                    {
                        loginPage.ShowOtherPage(mainPage);
                    }
                    break;
            }
        }
        else
        {
            LobbyMainView.Instance.UpdateUserInfo();
            if (!mainPage.gameObject.activeSelf)
            {
                loginPage.ShowOtherPage(mainPage);
            }
        }
    }

    private void LogOutResponse(OkResponse response)
    {
        // Clears the local session, refreshes the lobby's user info, and closes the settings popup
        // if one is assigned.
        NetworkProcessor.Instance.LogoutPlayer(); // xóa hết session
        LobbyMainView.Instance.UpdateUserInfo();
        if (popupSetting != null)
        {
            popupSetting.HideDialog();
        }
    }

    private void ClearUser()
    {

    }

    // EVENTS

    public void OnBtnLoginClicked()
    {
        // TryCheckValidate returns true when a rule fails, so the request goes out only when every
        // rule passes. The name is lowercased; the password is sent as typed.
        if (!this.TryCheckValidate())
        {
            DialogManager.ShowLoading(true, false);
            loginApi.sendRequest(userNameTv.text.ToLower(), pwsdTv.text);
        }
    }

    public void OnBtnForgetPassClicked()
    {
        if (!this.TryCheckForgetPassValidate())
        {

        }
    }

    public void OnBtnFastLoginClicked()
    {
        DialogManager.ShowLoading(true, false);
        // Fast login identifies the player by the device's unique identifier instead of
        // credentials.
        fastLoginApi.sendRequest(SystemInfo.deviceUniqueIdentifier);
    }

    public void OnBtnLogoutClicked()
    {
        // With no logged-in user there is nothing to log out, so the popup is just closed.
        if (ClientConfigs.User != null)
        {
            logOutApi.sendRequest(ClientConfigs.User.userId);
        }
        else
        {
            popupSetting.HideDialog();
        }
    }

    public void NormalLogin(string username, string pass)
    {
        // Sends a password login directly, without running the validators.
        DialogManager.ShowLoading(true, false);
        loginApi.sendRequest(username.ToLower(), pass);
    }

    public void ClearUserName()
    {
        userNameTv.text = string.Empty;
    }

    public void ClearPwsdName()
    {
        pwsdTv.text = string.Empty;
    }
    #region validate

    /// <summary>
    /// A non-null result from Valid marks a failure. The notification shows that validator's
    /// GetErrorMessage text, not the returned string. Returns true at the first failure and false
    /// when all rules pass.
    /// </summary>
    private bool TryCheckValidate()
    {
        int size = validators.Count;
        for (int i = 0; i < size; i++)
        {
            string error = validators[i].Valid();

            if (error != null)
            {
                DialogManager.ShowNotification(validators[i].GetErrorMessage(), 0f);
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Same loop as TryCheckValidate, over the forgot-password rules.
    /// </summary>
    private bool TryCheckForgetPassValidate()
    {
        int size = validatorsForgetPass.Count;
        for (int i = 0; i < size; i++)
        {
            string error = validatorsForgetPass[i].Valid();

            if (error != null)
            {
                DialogManager.ShowNotification(validatorsForgetPass[i].GetErrorMessage(), 0f);
                return true;
            }
        }

        return false;
    }
    #endregion

    #region facebook login
    public void OnButtonLoginFbClicked()
    {
        // IsCheckApplicationPause is switched off before the SDK login starts, and an existing
        // Facebook session is logged out before a new login begins.
        ClientConfigs.IsCheckApplicationPause = false;
        if (FB.IsLoggedIn)
        {
            FBHelper.Logout();
        }

        FBHelper.Login(HandleLoginSuccess, HandleLoginError);
    }

    private void HandleLoginSuccess(string accessToken)
    {
        // Keeps the token passed by the callback in ClientConfigs, but sends the SDK's current
        // access token string to the server with provider "facebook".
        ClientConfigs.CurrentFBAccessToken = accessToken;
        DialogManager.ShowLoading(true, false);
        loginTokenApi.sendRequest(AccessToken.CurrentAccessToken.TokenString, "facebook");
    }

    private void HandleLoginError(string message)
    {
        // Shows the helper's error text as a notification; no loading dialog has been opened on
        // this path.
        DialogManager.ShowNotification(message, 0f);
    }
    #endregion

}
