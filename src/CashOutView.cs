/*
 * Runs the card cash-out screen. Awake wires the confirm API and builds the rate rows, price
 * buttons and network toggles from telPriceOut and telServiceOut. OnEnable clears both choices
 * each time the view is shown. OnTelNameChanged and OnTelPriceChanged store indexes.
 * OnBtnAcceptClicked requests only after CheckValidate passes, turning the indexes into a network
 * name and an amount through the two lookup helpers. The server's reply message is shown as-is in
 * a popup.
 */
using Assets.Scripts.XocDia.Controllers.Api.CAS;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CashOutView : ViewBase
{
    public Text txtTelName;
    public Text txtTelPrice;
    public InputField tbOTP;

    public Transform contentExchange;

    public List<GameObject> lstTelService;
    public List<Text> lstTelPrice;
    private CashOutConfirmApi cashOutAPI;

    /// <summary>
    /// Both fields hold indexes, with -1 meaning nothing chosen. telPrice is an index into
    /// telPriceOut, not an amount.
    /// </summary>
    private int telNameIndex = -1;
    private int telPrice = -1;

    void Awake()
    {
        // Unlike the other views there is no null guard, so the client is created once per Awake.
        cashOutAPI = new CashOutConfirmApi();
        cashOutAPI.attachViewBase(this);
        cashOutAPI.handler = CashOutResponse;

        InitCardRate();
        InitTelService();
    }

    void OnEnable()
    {
        txtTelName.text = "Nhà mạng";
        txtTelPrice.text = "Mệnh giá";
        telNameIndex = -1;
        telPrice = -1;
    }

    void InitTelService()
    {
        for (int i = 0; i < lstTelService.Count; i++)
        {
            // Toggles are hidden first, then only those whose indexes appear in telServiceOut are
            // shown. Every entry must be a valid index into lstTelService.
            lstTelService[i].SetActive(false);
        }

        if (ServerConfigs.TeleconService != null && ServerConfigs.TeleconService.telServiceOut != null && ServerConfigs.TeleconService.telServiceOut.Count > 0)
        {
            for (int i = 0; i < ServerConfigs.TeleconService.telServiceOut.Count; i++)
            {
                lstTelService[ServerConfigs.TeleconService.telServiceOut[i]].SetActive(true);
            }
        }
    }

    void InitCardRate()
    {
        if (ServerConfigs.TeleconService != null && ServerConfigs.TeleconService.telPriceOut != null && ServerConfigs.TeleconService.telPriceOut.Count > 0)
        {
            for (int i = 0; i < ServerConfigs.TeleconService.telPriceOut.Count; i++)
            {
                // One pooled row per cash-out price. The second column is the price times
                // telPriceOutMultiply, truncated to long: 50000 × 1.1 gives 55000.
                Transform trans = PoolManager.Pools["CardRate"].Spawn("CardRate", contentExchange);
                var cardRate = trans.GetComponent<CardRate>();
                if (cardRate != null)
                    cardRate.Setup(i, StringClass.FormatFormMoney(ServerConfigs.TeleconService.telPriceOut[i]), StringClass.FormatFormMoney((long)(ServerConfigs.TeleconService.telPriceOut[i] * ServerConfigs.TeleconService.telPriceOutMultiply)));
                trans.SetAsLastSibling();

                // lstTelPrice must be at least as long as telPriceOut. Extra buttons are hidden by
                // the loop below.
                lstTelPrice[i].transform.parent.gameObject.SetActive(true);
                lstTelPrice[i].text = StringClass.FormatFormMoney(ServerConfigs.TeleconService.telPriceOut[i]);
            }

            for (int i = ServerConfigs.TeleconService.telPriceOut.Count; i < lstTelPrice.Count; i++)
            {
                lstTelPrice[i].transform.parent.gameObject.SetActive(false);
            }
        }
    }

    void CashOutResponse(CashOutConfirmRespone response)
    {
        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", response.message);
    }

    public void OnTelNameChanged(int index)
    {
        telNameIndex = index;
        // Only indexes 0 to 3 change the label. Other values are still stored.
        switch (telNameIndex)
        {
            case 0:
                txtTelName.text = "Thẻ Viettel";
                break;
            case 1:
                txtTelName.text = "Thẻ Vinaphone";
                break;
            case 2:
                txtTelName.text = "Thẻ Mobifone";
                break;
            case 3:
                txtTelName.text = "Thẻ Gate";
                break;
        }
    }

    public void OnTelPriceChanged(int index)
    {
        telPrice = index;
        // The index must be within telPriceOut for this lookup.
        txtTelPrice.text = StringClass.FormatFormMoney(ServerConfigs.TeleconService.telPriceOut[telPrice]);
    }

    public void OnBtnAcceptClicked()
    {
        // The amount sent comes from telPriceOut when it has an entry for the chosen index,
        // otherwise from the fixed table in GetPriceFromIndex.
        if (CheckValidate())
            cashOutAPI.sendRequest(ClientConfigs.User.userId, GetTelNameFromIndex(telNameIndex), GetPriceFromIndex(telPrice), 1);
    }

    bool CheckValidate()
    {
        if (telNameIndex == -1)
        {
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Lỗi", "Vui lòng chọn nhà mạng");
            return false;
        }

        if (telPrice == -1)
        {
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Lỗi", "Vui lòng chọn mệnh giá thẻ");
            return false;
        }

        // Trimming makes input of only spaces count as empty.
        if (string.IsNullOrEmpty(tbOTP.text.Trim()))
        {
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Lỗi", "Vui lòng nhập mã OTP");
            return false;
        }

        return true;
    } 

    /// <summary>
    /// Returns telPriceOut[index] when the list has that index. Otherwise maps index 0→50000,
    /// 1→100000, 2→200000 and 3→500000, and any other index gives 50000.
    /// </summary>
    int GetPriceFromIndex(int index)
    {
        if (index < ServerConfigs.TeleconService.telPriceOut.Count)
            return (int)ServerConfigs.TeleconService.telPriceOut[index];

        switch (index)
        {
            case 0:
                return 50000;
            case 1:
                return 100000;
            case 2:
                return 200000;
            case 3:
                return 500000;
            default:
                return 50000;
        }
    }

    string GetTelNameFromIndex(int index)
    {
        // Indexes 0, 1 and 2 each map to their own network string. Any other value, including 3,
        // returns the same string as index 0.
        switch (index)
        {
            case 0:
                return "viettel";
            case 1:
                return "vinaphone";
            case 2:
                return "mobifone";
        }

        return "viettel";
    }
}
