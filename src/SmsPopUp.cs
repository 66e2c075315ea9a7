/*
 * Shows an SMS top-up dialog for one price tier. An Init overload stores the tier, then ShowView
 * fills the reward line and the three carrier instruction texts from the shared server SMS config.
 * Each send button builds the message from that carrier's format template, hands it to SMSUtils
 * with the configured number, closes the dialog, and posts a notice on the main view when it
 * exists. Init must run before any send button, because GetSMSContent reads smsType.
 */
using Assets.Scripts.XocDia.Network.CRT;
using UnityEngine;
using UnityEngine.UI;

public class SmsPopUp : UIPopUp
{
    public Text smsMoneyText;

    public Text smsViettel;
    public Text smsMobi;
    public Text smsVina;

    /// <summary>
    /// Holds the tier that is shown and sent. It is null until one of the Init overloads runs.
    /// </summary>
    private SmsType smsType;

    public void Init(SmsType smsType)
    {
        this.smsType = smsType;
        ShowView();
    }

    public void Init(int smsCurrentMoney)
    {
        // Find returns the first tier whose price equals the amount, or null when none does, so
        // the amount must be one of the configured prices.
        smsType = ServerConfigs.SmsConfig.smsType.Find(x => x.price == smsCurrentMoney);
        ShowView();
    }
    private void ShowView()
    {
        // Users with vip above zero see kimVip; all others see kim.
        smsMoneyText.text = "Nhận: " + StringClass.FormatFormMoney(ClientConfigs.User.vip > 0 ? smsType.kimVip : smsType.kim) + " Ring";
        smsViettel.text = $"Viettel: Soạn tin \"{ServerConfigs.SmsConfig.smsFormat.viettel}\" gửi {ServerConfigs.SmsConfig.smsNumber} - Click để copy";
        smsMobi.text = $"Mobifone: Soạn tin \"{ServerConfigs.SmsConfig.smsFormat.mobiphone}\" gửi {ServerConfigs.SmsConfig.smsNumber} - Click để copy";
        smsVina.text = $"Vinaphone: Soạn tin \"{ServerConfigs.SmsConfig.smsFormat.vinaphone}\" gửi {ServerConfigs.SmsConfig.smsNumber} - Click để copy";
    }

    public void BtnSMSVietelClicked()
    {
        string smsContent = GetSMSContent(ServerConfigs.SmsConfig.smsFormat.viettel);
        SendSMS(ServerConfigs.SmsConfig.smsNumber, smsContent);
    }

    public void BtnSMSMobiClicked()
    {
        string smsContent = GetSMSContent(ServerConfigs.SmsConfig.smsFormat.mobiphone);
        SendSMS(ServerConfigs.SmsConfig.smsNumber, smsContent);
    }

    public void BtnSMSVinaClicked()
    {
        string smsContent = GetSMSContent(ServerConfigs.SmsConfig.smsFormat.vinaphone);
        SendSMS(ServerConfigs.SmsConfig.smsNumber, smsContent);
    }

    private string GetSMSContent(string smsFormat)
    {
        string smsContent = smsFormat;
        // The three placeholders are filled in this order. For example, the template "[smsId]
        // [money] [optional]" with smsId "A", price 10000 and userId "u1" becomes "A 10000 u1". A
        // placeholder missing from the template leaves the text unchanged.
        smsContent = smsContent.Replace("[smsId]", smsType.smsId);
        smsContent = smsContent.Replace("[money]", smsType.price.ToString());
        smsContent = smsContent.Replace("[optional]", ClientConfigs.User.userId);
        return smsContent;
    }

    private void SendSMS(string smsNumber, string smsContent)
    {
        SMSUtils.SendSMS(smsNumber, smsContent);
        // The dialog hides as soon as the message is handed off. The notice appears only when the
        // main view singleton exists.
        HideDialog();
        if (XocDiaMainView.Instance != null)
        {
            XocDiaMainView.Instance.ShowErrorInfomation("Nạp nhanh thành công, vui lòng chờ phản hồi từ server.");
        }
    }

    public void OnTextViettelSMSClicked()
    {
        // The copy handlers put the raw template on the clipboard, so its placeholders are not
        // filled in.
        Clipboard.SetText(ServerConfigs.SmsConfig.smsFormat.viettel);
        DialogManager.ShowTooltip("Copied to clipboard", 2f);
    }
    public void OnTextVinaSMSClicked()
    {
        Clipboard.SetText(ServerConfigs.SmsConfig.smsFormat.vinaphone);
        DialogManager.ShowTooltip("Copied to clipboard", 2f);
    }
    public void OnTextMobiSMSClicked()
    {
        Clipboard.SetText(ServerConfigs.SmsConfig.smsFormat.mobiphone);
        DialogManager.ShowTooltip("Copied to clipboard", 2f);
    }
}
