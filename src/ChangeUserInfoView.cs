/*
 * Account page for changing the phone number and, for one login type, the password. Phone changes
 * go out as an INF6_Request. An error with code 1101 swaps the form for an OTP panel; its code is
 * sent as an INF7_Request, and the success response supplies the phone that is saved locally.
 * Password changes go out as an INF2_Request, checked by their own validator list. Every success
 * shows a dialog, and closing it updates the stored user data and returns to the previous page.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Api.INF;
using Assets.Scripts.XocDia.Controllers.Login_Scene;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.INF;
using UnityEngine;

public class ChangeUserInfoView : ViewBase
{
	public GameObject objChangePass;

	public GameObject objChangeInfo;

	public GameObject objOTP;

	public UnityEngine.UI.InputField txtPhone;

	public UnityEngine.UI.InputField txtOldPass;

	public UnityEngine.UI.InputField txtPass;

	public UnityEngine.UI.InputField txtPassReInput;

	public UnityEngine.UI.InputField txtOTP;

	UpdateInfoApi updateInfoApi;

	UpdatePhoneEmailApi updatePhoneEmailApi;

	UpdateOTPApi updateOTPApi;

    List<AbstractValidator> passValidators;

    List<AbstractValidator> infoValidators;

	INF2_Request updateInfo;

	INF6_Request updatePhone;

	INF7_Request updateOTP;

	void Awake()
    {
        passValidators = new List<AbstractValidator> ();
        infoValidators = new List<AbstractValidator> ();

        // The phone must be present and contain digits only; nothing else about its format is
        // checked here.
        infoValidators.Add(new NonNullValidator(txtPhone, "Số điện thoại"));
        infoValidators.Add(new DigitValidator(txtPhone, "Số điện thoại"));

        // Old and new password each need a value, must pass the special-character check and must
        // be 6 to 32 characters; the repeat must be present and match the new one. Order matters
        // because only the first failure is reported.
        passValidators.Add(new NonNullValidator(txtOldPass, "Mật khẩu cũ"));
        passValidators.Add(new SpecialCharacterValidator(txtOldPass, "Mật khẩu cũ"));
        passValidators.Add (new SizeValidator(txtOldPass, "Mật khẩu cũ", 6, 32));

        passValidators.Add(new NonNullValidator(txtPass, "Mật khẩu mới"));
        passValidators.Add (new SpecialCharacterValidator(txtPass, "Mật khẩu mới"));
        passValidators.Add (new SizeValidator(txtPass, "Mật khẩu mới", 6, 32));

        passValidators.Add(new NonNullValidator(txtPassReInput, "Mật khẩu nhập lại"));
		passValidators.Add (new CompairValueComparator(txtPass, txtPassReInput, "Mật khẩu mới", "Mật khẩu nhập lại"));

		updateInfoApi = new UpdateInfoApi();
		updateInfoApi.attachViewBase(this);
		updateInfoApi.handler = UpdateInfoResponse;

		updatePhoneEmailApi = new UpdatePhoneEmailApi();
		updatePhoneEmailApi.attachViewBase(this);
		updatePhoneEmailApi.handler = UpdatePhoneEmailResponse;
		updatePhoneEmailApi.handlerError = UpdatePhoneEmailErrorResponse;

		updateOTPApi = new UpdateOTPApi();
		updateOTPApi.attachViewBase(this);
		updateOTPApi.handler = UpdateOTPResponse;
		updateOTPApi.handlerError = UpdateOTPErrorResponse;
	}
		
	protected override void OnEnable()
	{
		base.OnEnable();
		// Each opening starts on the phone form with the OTP panel hidden, even if the user left
		// during verification.
		objChangeInfo.SetActive(true);
		objOTP.SetActive(false);

		if (!string.IsNullOrEmpty(ClientConfigs.User.phone))
		{
			txtPhone.text = ClientConfigs.User.phone;
		}

		// The password change section is offered only when loginType is 0.
		objChangePass.SetActive(ClientConfigs.User.loginType == 0);
	}

	void UpdateInfoResponse(OkResponse response)
	{
		DialogManager.ShowLoading(false);
		DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", "Thành công", delegate
		{
			UpdateUserInfo();
			GetComponent<UIPage>().BackPage();
		});
	}

	void UpdatePhoneEmailResponse(OkResponse response)
	{
		DialogManager.ShowLoading(false);

		DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", "Thành công", delegate
			{
				UpdateUserInfo();
				GetComponent<UIPage>().BackPage();
			});
	}

	void UpdatePhoneEmailErrorResponse(ErrorMessage response)
	{
		DialogManager.ShowLoading(false);
		// Code 1101 shows no error popup; it switches to the OTP panel so the user can enter the
		// code.
		if (response.code == 1101)
		{
			objChangeInfo.SetActive(false);
			objOTP.SetActive(true);
		}
		else
		{
			DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Lỗi", response.message);
		}
	}

	void UpdateOTPResponse(INF7_Response response)
	{
		DialogManager.ShowLoading(false);
		DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", "Cập nhật số điện thoại thành công.", delegate
		{
			// The saved phone comes from the server response, not from the text field.
			ClientConfigs.User.phone = response.phone;

			objChangeInfo.SetActive(true);
			objOTP.SetActive(false);

			UpdateUserInfo();
			GetComponent<UIPage>().BackPage();
		});
	}

	void UpdateOTPErrorResponse(ErrorMessage response)
	{
		DialogManager.ShowLoading(false);

		if (response.code == 1101)
		{
			objChangeInfo.SetActive(false);
			objOTP.SetActive(true);
		}
		else
		{
			DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Lỗi", response.message);
		}
	}

	void UpdateUserInfo()
	{
		// Copies non-empty email and phone from the last INF2_Request and then broadcasts; when no
		// such request has been sent yet, nothing is copied or broadcast.
		if (updateInfo != null)
		{
			if (!string.IsNullOrEmpty(updateInfo.email))
			{
				ClientConfigs.User.email = updateInfo.email;
			}

			if (!string.IsNullOrEmpty(updateInfo.phone))
			{
				ClientConfigs.User.phone = updateInfo.phone;
			}

			Broadcast.UpdateUserInfo();
		}
	}

    bool TryCheckInfoValidate()
    {
        var validatorCount = infoValidators.Count;
        for (var i = 0; i < validatorCount; i++)
        {
            var error = infoValidators[i].Valid();
            if (error != null)
            {
                DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", infoValidators[i].GetErrorMessage());
                // Returns true when a check failed, after showing the message of the first failing
                // validator.
                return true;
            }
        }
        return false;
    }

    bool TryCheckPassValidate()
    {
        var validatorCount = passValidators.Count;
        for (var i = 0; i < validatorCount; i++)
        {
            var error = passValidators[i].Valid();
            if (error != null)
            {
                DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", passValidators[i].GetErrorMessage());
                return true;
            }
        }
        return false;
    }

	public void OnBtnAcceptChangeInfoClicked()
	{
		if (!TryCheckInfoValidate())
		{
			DialogManager.ShowLoading(true);

			updatePhone = new INF6_Request();
			updatePhone.userId = ClientConfigs.User.userId;
			updatePhone.phone = txtPhone.text.Trim();
			updatePhoneEmailApi.sendRequest(updatePhone);
		}
	}

	public void OnBtnAcceptOTPClicked()
	{
		// A blank or whitespace-only code sends nothing and shows no message.
		if (!string.IsNullOrEmpty(txtOTP.text.Trim()))
		{
			DialogManager.ShowLoading(true);

			updateOTP = new INF7_Request();
			updateOTP.userId = ClientConfigs.User.userId;
			updateOTP.otp = txtOTP.text.Trim();
			updateOTPApi.sendRequest(updateOTP);
		}
	}

	public void OnBtnAcceptChangePassClicked()
	{
		if (!TryCheckPassValidate())
		{
			DialogManager.ShowLoading(true);

			updateInfo = new INF2_Request();
			// The old password goes in password and the new one in newPassword, both trimmed.
			updateInfo.password = txtOldPass.text.Trim();
            updateInfo.newPassword = txtPass.text.Trim();
			updateInfoApi.sendRequest(updateInfo);
		}
	}
}
