/*
 * Username/password login screen. On awake it records where its left and right button groups are
 * laid out, parks them off their own sides, and builds the input validators. Show clears both
 * fields and slides the groups in; Hide slides them back out. login validates, then sends through
 * LoginApi. handleUserResponse stores the returned user and session, then picks the next scene:
 * the game scene when the reply carries an active game and room, the lobby otherwise.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api.LGI;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.Login_Scene;
using Assets.Scripts.XocDia.Network;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoginView : ViewBase
{
    public List<RectTransform> leftButtons, rightButtons;
    /// <summary>
    /// Four lists parallel by index to the button lists: the laid-out x values and the off-screen x
    /// values for each side.
    /// </summary>
    List<float> leftPos, rightPos, leftOutPos, rightOutPos;
    public InputField userNameTv, pwsdTv;
    LoginApi loginApi;
    float parentWith;
    List<AbstractValidator> validators;

    protected override void AwakeView()
    {
        loginApi = new LoginApi();
        loginApi.attachViewBase(this);
        loginApi.handler += this.handleUserResponse;
        leftPos = new List<float>();
        rightPos = new List<float>();
        leftOutPos = new List<float>();
        rightOutPos = new List<float>();
        // The parent width is read once on awake. The off-screen positions are computed from it
        // then and not recomputed later.
        parentWith = gameObject.GetComponent<RectTransform>().rect.width;
        if (leftButtons != null)
            for (int i = 0; i < leftButtons.Count; i++)
            {
                leftPos.Add(leftButtons[i].transform.localPosition.x);
                // Left buttons park at a negative x. Example: parent 800, button 100 gives
                // -(100+800)/2 = -450.
                leftOutPos.Add(-(leftButtons[i].rect.width + parentWith) / 2);
                leftButtons[i].transform.localPosition = new Vector2(leftOutPos[i], leftButtons[i].transform.localPosition.y);
            }
        if (rightButtons != null)
            for (int i = 0; i < rightButtons.Count; i++)
            {
                rightPos.Add(rightButtons[i].transform.localPosition.x);
                // The right side uses the same formula with a positive sign, so the same sizes
                // give +450.
                rightOutPos.Add((rightButtons[i].rect.width + parentWith) / 2);
                rightButtons[i].transform.localPosition = new Vector2(rightOutPos[i], rightButtons[i].transform.localPosition.y);
            }
        validators = new List<AbstractValidator>();
        // User name checks run before password checks. Each field is checked for non-null, then
        // special characters, then length 6 to 32.
        validators.Add(new NonNullValidator(userNameTv, "Tên đăng nhập"));
        validators.Add(new SpecialCharacterValidator(userNameTv, "Tên đăng nhập"));
        validators.Add(new SizeValidator(userNameTv, "Tên đăng nhập", 6, 32));
        validators.Add(new NonNullValidator(pwsdTv, "Mật khẩu"));
        validators.Add(new SpecialCharacterValidator(pwsdTv, "Mật khẩu"));
        validators.Add(new SizeValidator(pwsdTv, "Mật khẩu", 6, 32));
    }

    public override void Show(UnityAction callback = null)
    {
        // Both inputs are emptied each time the view is shown.
        clearPwsdName();
        clearUserName();
        animateGroup(leftButtons, leftPos, null);
        // The left group gets no callback. Show's callback goes to the right group.
        animateGroup(rightButtons, rightPos, callback);
    }

    void animateGroup(List<RectTransform> lstButtons, List<float> lstPos, UnityAction callback)
    {
        for (int i = 0; i < lstButtons.Count; i++)
        {
            // Item i starts after TransformViewItemDelay*i. Only the last item of the group is
            // passed the callback.
            moveX(lstButtons[i], lstPos[i], EffectConfigs.TransformViewDuration, EffectConfigs.TransformViewItemDelay * i, i == lstButtons.Count - 1 && callback != null ? callback : null);
        }
    }

    public override void Hide(UnityAction callback = null)
    {
        animateGroup(leftButtons, leftOutPos, null);
        animateGroup(rightButtons, rightOutPos, callback);
    }

    /// <summary>
    /// Hides the loading indicator, stores the user and any activeConfig, saves the session id,
    /// then routes. Reconnect takes priority, then the missing-name prompt, then the lobby.
    /// </summary>
    public void handleUserResponse(User response)
    {
        LogManager.LogError("handleUserResponse " + response);
        DialogManager.ShowLoading(false, false);
        ClientConfigs.User = response;
        if (response.activeConfig != null)
            ServerConfigs.ActiveConfig = response.activeConfig;
        // The session id is written to PlayerPrefs under "sessionId". Save then writes the
        // preferences to storage.
        PlayerPrefs.SetString("sessionId", response.sessionId);
        PlayerPrefs.Save();
        // Reconnect needs both a non-empty gameId and a roomId above 0. Example: gameId set with
        // roomId 0 falls through to the name or lobby branches.
        if (!string.IsNullOrEmpty(response.gameId) && response.roomId > 0)
        {
            ClientConfigs.IsReconnected = true;
            ClientConfigs.RoomId = response.roomId;
            LoginViewManager.Instance.SwitchScene("XocDia");
        }
        else if (string.IsNullOrEmpty(response.displayName))
        {
            // With no display name, the lobby switch waits until the name popup's callback runs.
            TopManager.Instance.ShowPopUpUpdateName(() =>
            {
                LoginViewManager.Instance.SwitchScene("Lobby");
            });
        }
        else
        {
            LoginViewManager.Instance.SwitchScene("Lobby");
        }
    }

    public void login()
    {
        // Nothing is sent if any validator fails. The failing validator's message is shown
        // instead.
        if (!TryCheckValidate())
        {
            DialogManager.ShowLoading(true, false);
            // The user name is lowercased before sending; the password goes as typed.
            loginApi.sendRequest(userNameTv.text.ToLower(), pwsdTv.text);
        }
    }

    /// <summary>
    /// This path skips the validators but still lowercases the user name.
    /// </summary>
    public void NormalLogin(string username, string pass)
    {
        DialogManager.ShowLoading(true, false);
        loginApi.sendRequest(username.ToLower(), pass);
    }

    public void clearUserName()
    {
        userNameTv.text = string.Empty;
    }

    public void clearPwsdName()
    {
        pwsdTv.text = string.Empty;
    }

    /// <summary>
    /// Returns true on the first failing validator after showing its message. Returns false only
    /// when every check passes.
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
