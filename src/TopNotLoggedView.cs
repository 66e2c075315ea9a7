/*
 * Sign-in panel for players without a session. The form path validates both fields and sends a
 * login request. The Facebook path logs in through the SDK and sends its token to the token login
 * API. Both responses end in handleUserResponse, which stores the user, server config and session
 * id. It then either rejoins a running game or refreshes the lobby, first asking for a display
 * name when that is empty.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api.LGI;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.Login_Scene;
using Assets.Scripts.XocDia.Controllers.PushApi;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TopNotLoggedView : ViewBase
{
    public InputField tbUsername;
    public InputField tbPassword;

    // Service
    private LoginApi loginApi;
    private LoginTokenApi loginTokenApi;
    private List<AbstractValidator> validators;

    protected override void AwakeView()
    {
		base.AwakeView();
        loginApi = new LoginApi();
        loginApi.attachViewBase(this);
        loginApi.handler += handleUserResponse;

        loginTokenApi = new LoginTokenApi();
        loginTokenApi.attachViewBase(this);
        // Plain assignment replaces any handler already on loginTokenApi, while loginApi adds its
        // handler with +=.
        loginTokenApi.handler = HandleLoginTokenResponse;

        // Order matters because only the first failing check is reported, so username checks run
        // before password checks. Each field must be present, contain no special characters and be
        // 6 to 32 characters long.
        validators = new List<AbstractValidator>();
        validators.Add(new NonNullValidator(tbUsername, "Tên đăng nhập"));
        validators.Add(new SpecialCharacterValidator(tbUsername, "Tên đăng nhập"));
        validators.Add(new SizeValidator(tbUsername, "Tên đăng nhập", 6, 32));
        validators.Add(new NonNullValidator(tbPassword, "Mật khẩu"));
        validators.Add(new SpecialCharacterValidator(tbPassword, "Mật khẩu"));
        validators.Add(new SizeValidator(tbPassword, "Mật khẩu", 6, 32));
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Both fields are cleared every time the panel is enabled, so a previous entry never
        // carries over.
        tbUsername.text = string.Empty;
        tbPassword.text = string.Empty;
    }

    private void HandleLoginTokenResponse(User response)
    {
        handleUserResponse(response);
        if (response.register)
        {
            if (Facebook.Unity.FB.IsInitialized)
                Facebook.Unity.FB.LogAppEvent("fb_mobile_complete_registration", 1f);
        }
    }

    /// <summary>
    /// Returns true when a check fails, after showing its message, and false when all pass, so
    /// callers stop on true.
    /// </summary>
    private bool TryCheckValidate()
    {
        for (int i = 0, size = validators.Count; i < size; i++)
        {
            string errorMessage = validators[i].Valid();
            if (errorMessage != null)
            {
                DialogManager.ShowNotification(validators[i].GetErrorMessage());
                return true;
            }
        }

        return false;
    }

    public void OnBtnFacebookLoginClicked()
    {
        ClientConfigs.IsCheckApplicationPause = false;
        // Any existing Facebook session is logged out first, so each click starts a new login.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            FBHelper.Logout();
        }
        FBHelper.Login(HandleLoginSuccess, HandleLoginError);
    }

    private void HandleLoginSuccess(string accessToken)
    {
        ClientConfigs.CurrentFBAccessToken = accessToken;
        DialogManager.ShowLoading();
        // The request sends the SDK's current access token string with provider "facebook".
        loginTokenApi.sendRequest(Facebook.Unity.AccessToken.CurrentAccessToken.TokenString, "facebook");
    }

    private void HandleLoginError(string message)
    {
        DialogManager.ShowNotification(message);
    }

    public void OnBtnLoginClicked()
    {
        if (TryCheckValidate())
            return;
        DialogManager.ShowLoading();
        // The user name is lowercased before sending; the password goes as typed.
        loginApi.sendRequest(tbUsername.text.ToLower(), tbPassword.text);
    }

    public void OnBtnRegisterClicked()
    {
        LobbyViewManager.Instance.ShowLoginPanel();
    }

    public void OnLinkForgetPassClicked()
    {

    }

    public void handleUserResponse(User response)
    {
        LogManager.LogError("handleUserResponse "+response);
        DialogManager.ShowLoading(false);
        ClientConfigs.User = response;
        if (response.activeConfig != null)
            ServerConfigs.ActiveConfig = response.activeConfig;

        PlayerPrefs.SetString("sessionId", response.sessionId);
        PlayerPrefs.Save();

        // Reconnecting needs both a non-empty gameId and a positive roomId; in that case the game
        // scene loads instead of the lobby refreshing.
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
}
