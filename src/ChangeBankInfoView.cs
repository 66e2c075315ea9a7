/*
 * Form for editing the user's bank details. Awake builds the validators, wires two API objects to
 * this view and requests the bank list at once. The reply fills a pooled dropdown, and a picked
 * entry is kept in bankId. The accept button validates and sends an INF2_Request. After the
 * server's OK, and once the user closes the dialog, it copies the sent values into
 * ClientConfigs.User and returns to the previous page.
 */
using System.Collections.Generic;
using PathologicalGames;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api.INF;
using Assets.Scripts.XocDia.Controllers.Login_Scene;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.INF;
using UnityEngine;
using UnityEngine.UI;

public class ChangeBankInfoView : ViewBase
{
	public UIPopUp popUpBank;

	public InputField txtBankAccountName;
	public InputField txtBankAccount;
	public InputField txtBankBranchName;

	public Transform bankContainer;

	public Text txtBankSelected;

	UpdateInfoApi updateInfoApi;
	BankInfoApi bankInfoApi;

	List<AbstractValidator> validators;

	List<Bank> Banks;

	string bankId;

	INF2_Request updateInfo;

	void Awake()
	{
		validators = new List<AbstractValidator>();
		validators.Add(new NonNullValidator(txtBankAccountName, "Tên chủ thẻ ATM"));
		validators.Add(new NonNullValidator(txtBankAccount, "Số thẻ ATM"));
		// The account number must be 6 to 32 characters and digits only; validators run in the
		// order added and only the first failure is reported.
		validators.Add(new SizeValidator(txtBankAccount, "Số thẻ ATM", 6, 32));
		validators.Add(new DigitValidator(txtBankAccount, "Số thẻ ATM"));

		updateInfoApi = new UpdateInfoApi();
		updateInfoApi.attachViewBase(this);
		updateInfoApi.handler = UpdateInfoResponse;

		bankInfoApi = new BankInfoApi();
		bankInfoApi.attachViewBase(this);
		bankInfoApi.handler = BankInfoResponse;
		bankInfoApi.sendRequest();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// The fields are refilled from the stored user data each time the page opens, so edits
		// that were not saved are dropped.
		txtBankSelected.text = "Chọn ngân hàng";

        txtBankAccountName.text = ClientConfigs.User.bankAccountName;
        txtBankAccount.text = ClientConfigs.User.bankAccount;
        txtBankBranchName.text = ClientConfigs.User.bankBranchName;
	}

	void BankInfoResponse(List<Bank> response)
	{
		Banks = response;

		if (response.Count > 0)
		{
			for (int i = 0; i < response.Count; i++)
			{
				// The user's current bank becomes the label; every entry in the response, matched
				// or not, gets one pooled item with OnBankSelected as its callback.
				if (response[i].bankId == ClientConfigs.User.bankId)
				{
					txtBankSelected.text = response[i].bankName;
				}
				Transform item = PoolManager.Pools["Bank"].Spawn("BankItem", bankContainer);
				item.SetAsLastSibling();
				var bankItemScript = item.GetComponent<DropDownItemView>();
				bankItemScript.InitData(response[i].bankId, response[i].bankName, OnBankSelected);
			}
		}
	}

	void OnBankSelected(string bankId)
	{
		// bankId stays null until the user picks a bank; a null bankId is sent as is, and the
		// success handler then leaves the stored bank id unchanged.
		this.bankId = bankId;
		foreach (Bank bank in Banks)
		{
			if (bank.bankId == bankId)
			{
				txtBankSelected.text = bank.bankName;
			}
		}
		popUpBank.HideDialog();
	}

	void UpdateInfoResponse(OkResponse response)
	{
		DialogManager.ShowLoading(false);
		DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", "Đổi số thẻ ATM thành công", delegate
		{
			// Only non-empty values overwrite the stored user data, so a field left empty in the
			// form keeps its old stored value.
			if (!string.IsNullOrEmpty(updateInfo.bankId))
			{
				ClientConfigs.User.bankId = updateInfo.bankId;
			}

			if (!string.IsNullOrEmpty(updateInfo.bankAccount))
			{
				ClientConfigs.User.bankAccount = updateInfo.bankAccount;
			}

			if (!string.IsNullOrEmpty(updateInfo.bankAccountName))
			{
				ClientConfigs.User.bankAccountName = updateInfo.bankAccountName;
			}

			if (!string.IsNullOrEmpty(updateInfo.bankBranchName))
			{
				ClientConfigs.User.bankBranchName = updateInfo.bankBranchName;
			}

			Broadcast.UpdateUserInfo();

			GetComponent<UIPage>().BackPage();
		});
	}

	bool TryCheckValidate()
	{
		int count = validators.Count;
		for (int i = 0; i < count; i++)
		{
			string text = validators[i].Valid();
			if (text != null)
			{
				DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", validators[i].GetErrorMessage());
				// True here means validation failed and a message was shown; false means every
				// validator passed.
				return true;
			}
		}

		return false;
	}

	public void OnBtnAcceptChangeBankInfoClicked()
	{
		if (!TryCheckValidate())
		{
			DialogManager.ShowLoading(true);

			updateInfo = new INF2_Request();
			updateInfo.bankId = bankId;
            updateInfo.bankAccount = txtBankAccount.text.Trim();
			updateInfo.bankAccountName = txtBankAccountName.text.Trim();
            updateInfo.bankBranchName = txtBankBranchName.text.Trim();
			updateInfoApi.sendRequest(updateInfo);
		}
	}
}
