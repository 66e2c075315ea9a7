/*
 * Runs a registration form. On awake it builds an ordered list of field validators and connects
 * three API objects (captcha, register, login) to their response handlers. Each time the view is
 * enabled it requests a captcha and stores the response for the register call. Clicking register
 * stops at the first failed check; otherwise it sends the lowercased username, the password, the
 * captcha and the trimmed display name. A successful registration starts a login with the same
 * credentials, and the login response stores the user and session, saves them to PlayerPrefs and
 * switches to the main page.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Assets.Scripts.XocDia.Controllers.Api.LGI;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Controllers.Login_Scene;
using Assets.Scripts.XocDia.Network;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LobbyRegisterView : ViewBase
{
    public UIPage mainPage;

    public InputField userNameTv;
    public InputField pwsdTv;
    public InputField rePwsdTv;
    public InputField tbDisplayName;

    private List<AbstractValidator> validators;
    private Assets.Scripts.XocDia.Controllers.Api.LGI.RegisterApi registerApi;
    private Assets.Scripts.XocDia.Controllers.Api.LGI.LoginApi loginApi;

    readonly Regex regexPass = new Regex("^[a-zA-Z_0-9]*$");
    readonly Regex regexUname = new Regex("^[a-zA-Z0-9]*$");
    
    Assets.Scripts.XocDia.Controllers.Api.LGI.CaptchaApi captchaApi;
    Captcha captcha;

    protected override void AwakeView()
    {
        // Validators run in list order and only the first failure is reported, so this order
        // decides which message the user sees. For example, an empty username shows the non-null
        // message, not the size message. Length bounds are 6 to 32 for the username and password
        // and 4 to 32 for the display name.
        validators = new List<AbstractValidator>();
        validators.Add(new NonNullValidator(userNameTv, "Tên đăng nhập"));
        validators.Add(new SpecialCharacterValidator(userNameTv, "Tên đăng nhập"));
        validators.Add(new SizeValidator(userNameTv, "Tên đăng nhập", 6, 32));
        validators.Add(new NonNullValidator(pwsdTv, "Mật khẩu"));
        validators.Add(new SpecialCharacterValidator(pwsdTv, "Mật khẩu"));
        validators.Add(new SizeValidator(pwsdTv, "Mật khẩu", 6, 32));
        validators.Add(new CompairValueComparator(pwsdTv, rePwsdTv, "Mật khẩu", "Mật khẩu nhập lại"));
        validators.Add(new NonNullValidator(tbDisplayName, "Tên hiển thị"));
        validators.Add(new NotCompairValueComparator(userNameTv, tbDisplayName, "Tên đăng nhập", "Tên hiển thị"));
        validators.Add(new SizeValidator(tbDisplayName, "Tên hiển thị",4, 32));

        this.registerApi = new Assets.Scripts.XocDia.Controllers.Api.LGI.RegisterApi();
        this.registerApi.attachViewBase(this);
        // Registration success goes to HandleOkResponse, which starts the login. The login handler
        // below is assigned with = rather than +=, so it replaces any handler already set.
        this.registerApi.handler += this.HandleOkResponse;

        this.loginApi = new Assets.Scripts.XocDia.Controllers.Api.LGI.LoginApi();
        this.loginApi.attachViewBase(this);
        this.loginApi.handler = this.HandleUserResponse;

        this.captchaApi = new Assets.Scripts.XocDia.Controllers.Api.LGI.CaptchaApi();
        this.captchaApi.attachViewBase(this);
        this.captchaApi.handler += CaptchaResponse;
    }

    void CaptchaResponse(Captcha response)
    {
        captcha = response;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Every enable fetches a new captcha, and CaptchaResponse overwrites the stored one used
        // by the next register request.
        this.captchaApi.sendRequest();
    }

    public override void Show(UnityAction callback = null)
    {
        ClearPwsdName();
        ClearRePwsd();
        ClearUserName();
        ClearName();
    }

    void animateGroup(List<RectTransform> lstButtons, List<float> lstPos, UnityAction callback)
    {
        for (int i = 0; i < lstButtons.Count; i++)
        {
            // Item i starts after i times the item delay, so with three items the delays are 0, 1
            // and 2 steps. Only the last item gets the callback, so it fires once.
            moveX(lstButtons[i], lstPos[i], EffectConfigs.TransformViewDuration, i*EffectConfigs.TransformViewItemDelay, i==lstButtons.Count-1 && callback!=null? callback : null);
        }
    }

    public override void Hide(UnityAction callback = null)
    {
        
    }

    public void OnBtnRegisterClicked()
    {
        if (!TryCheckValidate())
        {
            DialogManager.ShowLoading(true);
            this.registerApi.sendRequest(userNameTv.text.ToLower(), pwsdTv.text, captcha.captcha, tbDisplayName.text.Trim());
        }
    }

    /// <summary>
    /// Returns true when a check fails, so the caller sends the request only on false. Once every
    /// validator passes, a username equal to the password is also rejected. That comparison uses
    /// the raw text and is case-sensitive.
    /// </summary>
    bool TryCheckValidate()
    {
        var numOfValidators = validators.Count;
        for (var i = 0; i < numOfValidators; i++)
        {
            var validate = validators[i].Valid();
            if (validate != null)
            {
                DialogManager.ShowNotification(validators[i].GetErrorMessage());
                return true;
            }
        }

        if (userNameTv.text.Equals(pwsdTv.text))
        {
            DialogManager.ShowNotification("Tên đăng nhập và mật khẩu không được trùng nhau");
            return true;
        }
        return false;
    }

    public void HandleOkResponse(OkResponse response)
    {
        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", "Đăng ký tài khoản thành công.");
        // Login uses the same lowercased username sent at registration, so the account that is
        // logged in matches the one just created.
        this.loginApi.sendRequest(userNameTv.text.ToLower(), pwsdTv.text);

        // log Facebook event
        if (FB.IsInitialized)
        {
            FB.LogAppEvent("fb_mobile_complete_registration", 1);
        }
    }

    public void HandleUserResponse(User response)
    {
        DialogManager.ShowLoading(false);

        ClientConfigs.User = response;
        // The stored active config is replaced only when the response carries one; otherwise the
        // previous config stays.
        if (response.activeConfig != null)
            ServerConfigs.ActiveConfig = response.activeConfig;
        ActiveObject.UpdateState();
        
        // The session id and lowercased username are kept in PlayerPrefs, and Save writes them out
        // right away instead of waiting for the application to quit.
        PlayerPrefs.SetString("sessionId", response.sessionId);
        PlayerPrefs.SetString("username", this.userNameTv.text.ToLower());
        PlayerPrefs.Save();
        LobbyMainView.Instance.UpdateUserInfo();
        this.GetComponent<UIPage>().ShowOtherPage(mainPage);
    }

    public void ClearUserName()
    {
        this.userNameTv.text = string.Empty;
    }

    public void ClearPwsdName()
    {
        this.pwsdTv.text = string.Empty;
    }

    public void ClearRePwsd()
    {
        this.rePwsdTv.text = string.Empty;
    }

    public void ClearName()
    {
        this.tbDisplayName.text = string.Empty;
    }

}
