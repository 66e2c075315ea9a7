/*
 * Runs the bank withdrawal screen. Awake wires the two API clients and requests bank info once for
 * the life of the component. OnEnable fills the account fields from the cached user.
 * BankInfoResponse stores the bank list, labels the user's saved bank and adds one dropdown item
 * per allowed price. Picking an item passes through the string overload of OnPriceSelected into
 * the int overload, which stores the price. Accept then sends the user id and that price.
 */
using Assets.Scripts.XocDia.Controllers.Api.BNK;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TransferToBankView : ViewBase
{
    public UIPopUp popUpBank;
    public UIPopUp popUpBankBranch;
    public UIPopUp popUpPrice;

    public InputField txtBankAccountName;
    public InputField txtBankAccount;
    public InputField txtBankBranchName;

    public Transform bankContainer;

    public Text txtBankSelected;
    public Text txtBankBranchSelected;
    public Text txtPriceSelected;

    private BankTransferInfoApi bankInfoApi;
    private BankTransferConfirmApi bankTransferConfirmApi;

    /// <summary>
    /// Stays null until BankInfoResponse runs, and OnBankSelected iterates it.
    /// </summary>
    private List<Bank> Banks;

    string bankId;
    long price;

    void Awake()
    {
        bankTransferConfirmApi = new BankTransferConfirmApi();
        bankTransferConfirmApi.attachViewBase(this);
        bankTransferConfirmApi.handler = BankTransferConfirmResponse;

        bankInfoApi = new BankTransferInfoApi();
        bankInfoApi.attachViewBase(this);
        bankInfoApi.handler = BankInfoResponse;

        bankInfoApi.sendRequest();
    }

    void OnEnable()
    {
        txtBankAccountName.text = ClientConfigs.User.bankAccountName;
        txtBankAccount.text = ClientConfigs.User.bankAccount;
        txtBankBranchName.text = ClientConfigs.User.bankBranchName;
    }

    void BankInfoResponse(BankInfo response)
    {
        Banks = response.banks;
        if (response.banks != null)
        {
            for (int i = 0; i < response.banks.Count; i++)
            {
                // The label changes only when a bank matches the user's saved bankId. Otherwise it
                // keeps its earlier text.
                if (response.banks[i].bankId == ClientConfigs.User.bankId)
                {
                    txtBankSelected.text = response.banks[i].bankName;
                }
            }
        }

        if (response.prices.Count > 0)
        {
            for (int i = 0; i < response.prices.Count; i++)
            {
                // Each price becomes a pooled dropdown item whose label and value are the same
                // string: 500000 gives "500000".
                Transform trans = PoolManager.Pools["BankTransfer"].Spawn("DropDownItem", bankContainer);
                trans.SetAsLastSibling();

                DropDownItemView dropDownItemView = trans.GetComponent<DropDownItemView>();
                dropDownItemView.InitData(response.prices[i].ToString(), response.prices[i].ToString(), OnPriceSelected);
            }
        }
    }

    void OnPriceSelected(string price)
    {
        // Converts the item's string value and calls the int overload. A value outside the int
        // range makes int.Parse throw.
        OnPriceSelected(int.Parse(price));
    }

    void BankTransferConfirmResponse(Assets.Scripts.XocDia.Controllers.Api.BNK.BNK1_Response response)
    {
        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", response.message);
    }

    void OnBankSelected(string bankId)
    {
        this.bankId = bankId;
        foreach (var item in Banks)
        {
            if (item.bankId == bankId)
            {
                txtBankSelected.text = item.bankName;
            }
        }
        popUpBank.HideDialog();
    }

    public void OnPriceSelected(int price)
    {
        this.price = price;
        txtPriceSelected.text = StringClass.FormatFormMoney(price);
        popUpPrice.HideDialog();
    }

    public void OnBankBranchSelected(Text bankBranch)
    {
        txtBankBranchSelected.text = bankBranch.text;
        popUpBankBranch.HideDialog();
    }

    public void OnBtnAcceptTransferClicked()
    {
        // Only the user id and the last selected price go into this request.
        bankTransferConfirmApi.sendRequest(ClientConfigs.User.userId, price);
    }
}
