/*
 * Sends Ring from the current user to another user. SetUserIdReceive can preset a recipient. The
 * next OnEnable consumes it once, filling and locking both id fields. The accept button sends only
 * when the two ids match and are non-empty and the amount parses to a non-zero value. Success
 * shows a fixed popup.
 */
using Assets.Scripts.XocDia.Controllers.Api.TRA;
using Assets.Scripts.XocDia.Controllers.Entity;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Network;
using UnityEngine;
using UnityEngine.UI;

public class TransferGoldView : ViewBase
{
    public InputField tbUserIdReceive;
    public InputField tbReinputUserId;
    public InputField tbGoldTransfer;

    public InputField tbDescription;

    public Text txtGoldReceive;

    private CashTransferApi cashTransferApi;

    /// <summary>
    /// One-shot value: OnEnable uses it once and then clears it.
    /// </summary>
    string userReceiveId = string.Empty;

    void InitApi()
    {
        if (cashTransferApi == null)
        {
            cashTransferApi = new CashTransferApi();
            cashTransferApi.attachViewBase(this);
            cashTransferApi.handler = CashTransferResponse;
        }
    }

    private void CashTransferResponse(OkResponse response)
    {
        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", "Chuyển Ring thành công");
    }

    void Awake()
    {
        InitApi();
    }

    private void OnEnable()
    {
        txtGoldReceive.text = "Số Ring nhận được <color=yellow>0</color>";

        if (!string.IsNullOrEmpty(userReceiveId))
        {
            tbUserIdReceive.text = userReceiveId;
            tbReinputUserId.text = userReceiveId;

            tbUserIdReceive.interactable = false;
            tbReinputUserId.interactable = false;

            // Cleared so a later opening without a new SetUserIdReceive call starts with editable
            // fields.
            userReceiveId = string.Empty;
        }
        else
        {
            tbUserIdReceive.interactable = true;
            tbReinputUserId.interactable = true;
        }
    }

    public void OnBtnAcceptClicked()
    {
        if (InputValidate())
        {
            // int.Parse cannot throw here, because InputValidate has already required a successful
            // non-zero parse.
            cashTransferApi.sendRequest(tbUserIdReceive.text, int.Parse(tbGoldTransfer.text), tbDescription.text);
        }
    }

    bool InputValidate()
    {
        if (string.IsNullOrEmpty(tbUserIdReceive.text) || !tbUserIdReceive.text.Equals(tbReinputUserId.text))
            return false;
        int ringTranferred = 0;
        // A failed parse leaves the value at 0, so non-numeric input such as "abc" and an explicit
        // 0 are both rejected by the next check.
        int.TryParse(tbGoldTransfer.text, out ringTranferred);
        if (ringTranferred == 0)
            return false;
        return true;
    }

    internal void SetUserIdReceive(string userId)
    {
        userReceiveId = userId;
    }
}
