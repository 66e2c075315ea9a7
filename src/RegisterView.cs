/*
 * Drives a registration panel whose buttons slide in from both sides on Show and out on Hide, with
 * a fresh captcha fetched each time it opens. register checks the fields before sending the
 * request. A successful registration triggers a login with the same lower-cased name and password.
 * The login reply stores the user and session, then moves to the Lobby scene, first asking for a
 * display name if the account has none. The loading dialog shown by register is hidden in that
 * login reply.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using Assets.Scripts.XocDia.Controllers.Login_Scene;
using Assets.Scripts.XocDia.Controllers.Api.LGI;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network;

public class RegisterView : ViewBase {
    public List<RectTransform> leftButtons;
    public List<RectTransform> rightButtons;

    public InputField userNameTv;
    public InputField pwsdTv;
    public InputField rePwsdTv;
    public InputField captchaTv;
    public Text captchaTxt;

    private List<float> leftPos;
    private List<float> rightPos;
    private List<float> leftOutPos;
    private List<float> rightOutPos;
    private float parentWith;

    private Regex regexPass = new Regex("^[a-zA-Z_0-9]*$");
    private Regex regexUname = new Regex("^[a-zA-Z0-9]*$");

    private List<AbstractValidator> validators;

    private RegisterApi registerApi;
    private LoginApi loginApi;
    private CaptchaApi captchaApi;
    private Captcha captcha;

    /// <summary>
    /// The validators run in this order and stop at the first failure, so their order decides which
    /// message the user sees, e.g. an empty name reports only the missing field.
    /// </summary>
    protected override void AwakeView() {
        validators = new List<AbstractValidator>();
        validators.Add(new NonNullValidator(userNameTv, "Tên đăng nhập"));
        validators.Add(new SpecialCharacterValidator(userNameTv, "Tên đăng nhập"));
        validators.Add(new SizeValidator(userNameTv, "Tên đăng nhập", 6, 32));
        validators.Add(new NonNullValidator(pwsdTv, "Mật khẩu"));
        validators.Add(new SpecialCharacterValidator(pwsdTv, "Mật khẩu"));
        validators.Add(new CompairValueComparator(pwsdTv, rePwsdTv, "Mật khẩu", "Mật khẩu nhập lại"));
        validators.Add(new SizeValidator(pwsdTv, "Mật khẩu", 6, 32));
        validators.Add(new NonNullValidator(captchaTv, "Captcha"));


        registerApi = new RegisterApi();
        registerApi.attachViewBase(this);
        registerApi.handler += handleOkResponse;

        loginApi = new LoginApi();
        loginApi.attachViewBase(this);
        loginApi.handler = handleUserResponse;

        captchaApi = new CaptchaApi();
        captchaApi.attachViewBase(this);
        captchaApi.handler += handleCaptchaResponse;
       

        leftPos = new List<float>();
        rightPos = new List<float>();
        leftOutPos = new List<float>();
        rightOutPos = new List<float>();
        parentWith = gameObject.GetComponent<RectTransform>().rect.width;
        for (int i = 0; i < leftButtons.Count; i++) {
            leftPos.Add(leftButtons[i].transform.localPosition.x);
            // The off-screen x puts each button just past the panel's edge, assuming centred
            // pivots: with a 1280-wide panel and a 400-wide button, -(400 + 1280) / 2 = -840, so
            // the button's right edge sits at -640, the panel's left edge.
            leftOutPos.Add(-(leftButtons[i].rect.width + parentWith) / 2);
            leftButtons[i].transform.localPosition = new Vector2(leftOutPos[i], leftButtons[i].transform.localPosition.y);
        }
        for (int i = 0; i < rightButtons.Count; i++) {
            rightPos.Add(rightButtons[i].transform.localPosition.x);
            rightOutPos.Add((rightButtons[i].rect.width + parentWith) / 2);
            rightButtons[i].transform.localPosition = new Vector2(rightOutPos[i], rightButtons[i].transform.localPosition.y);
        }
    }

    /// <summary>
    /// Kept so TryCheckValidate can check the typed answer against it.
    /// </summary>
    private void handleCaptchaResponse(Captcha response) {
        captcha = response;
        captchaTxt.text = response.captcha;
    }

    /// <summary>
    /// Fields are cleared and a new captcha requested on every opening; the callback rides on the
    /// right-hand group only.
    /// </summary>
    public override void Show(UnityAction callback = null) {
        clearCaptchaTv();
        clearPwsdName();
        clearRePwsd();
        clearUserName();
        animateGroup(leftButtons, leftPos);
        animateGroup(rightButtons, rightPos, callback);
        refreshCaptcha();
    }

    /// <summary>
    /// The old captcha text and answer are cleared at once; captchaTxt is refilled by
    /// handleCaptchaResponse when the reply arrives.
    /// </summary>
    public void refreshCaptcha() {
        captchaTxt.text = string.Empty;
        captchaTv.text = string.Empty;
        captchaApi.sendRequest();
    }

    /// <summary>
    /// Moves start i * TransformViewItemDelay apart, and the callback goes only to the last button,
    /// so it runs once; with an empty list it never runs.
    /// </summary>
    private void animateGroup(List<RectTransform> lstButtons, List<float> lstPos, UnityAction callback = null) {
        for (int i = 0; i < lstButtons.Count; i++) {
            moveX(lstButtons[i], lstPos[i], EffectConfigs.TransformViewDuration, i * EffectConfigs.TransformViewItemDelay,
                (i == lstButtons.Count - 1 && callback != null) ? callback : null);
        }
    }

    public override void Hide(UnityAction callback = null) {
        animateGroup(leftButtons, leftOutPos);
        animateGroup(rightButtons, rightOutPos, callback);
    }

    public void register() {
        // TryCheckValidate returns true when a check fails; a new captcha is then fetched, so the
        // user must solve a fresh one.
        if (TryCheckValidate()) {
            refreshCaptcha();
            return;
        }
        DialogManager.ShowLoading();
        // The user name and captcha are lower-cased before sending, the password goes as typed;
        // this panel asks no display name (the name prompt follows the login).
        registerApi.sendRequest(userNameTv.text.ToLower(), pwsdTv.text, captchaTv.text.ToLower(), string.Empty);
    }

    /// <summary>
    /// Returns true on the first failed check after showing its message, and false when all pass;
    /// the captcha check also fails while no captcha reply has been stored.
    /// </summary>
    private bool TryCheckValidate() {
        for (int i = 0, count = validators.Count; i < count; ++i) {
            string errorCode = validators[i].Valid();
            if (errorCode != null) {
                DialogManager.ShowNotification(validators[i].GetErrorMessage());
                return true;
            }
        }
        // This compares the raw, case-sensitive text, while the registration request sends
        // the user name lower-cased.
        if (userNameTv.text.Equals(pwsdTv.text)) {
            DialogManager.ShowNotification("Tên đăng nhập và mật khẩu không được trùng nhau");
            return true;
        }
        if(captchaTxt.text == null || captcha == null || !captcha.validate(captchaTv.text)) {
            DialogManager.ShowNotification("Captcha không đúng!");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs after the registration succeeds; the login reply goes to handleUserResponse.
    /// </summary>
    public void handleOkResponse(OkResponse response) {
        // Sent as the registration request sent them, so the new account is found.
        loginApi.sendRequest(userNameTv.text.ToLower(), pwsdTv.text);
    }

    public void handleUserResponse(User response) {
        DialogManager.ShowLoading(false);
        ClientConfigs.User = response;
        // A null activeConfig leaves the current server config unchanged.
        if (response.activeConfig != null)
            ServerConfigs.ActiveConfig = response.activeConfig;
        // Save writes the session id at once, so it persists without waiting for Unity to save on
        // its own.
        PlayerPrefs.SetString("sessionId", response.sessionId);
        PlayerPrefs.Save();
        // Without a display name the update-name popup is shown first, and its callback switches
        // to the Lobby.
        if (string.IsNullOrEmpty(response.displayName) == true) {
            TopManager.Instance.ShowPopUpUpdateName(delegate() { LoginViewManager.Instance.SwitchScene("Lobby"); });
        }
        else {
            LoginViewManager.Instance.SwitchScene("Lobby");
        }
    }

    public void clearUserName() {
        userNameTv.text = string.Empty;
    }

    public void clearPwsdName() {
        pwsdTv.text = string.Empty;
    }

    public void clearRePwsd() {
        rePwsdTv.text = string.Empty;
    }

    public void clearCaptchaTv() {
        captchaTv.text = string.Empty;
    }

}
