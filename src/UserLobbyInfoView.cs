/*
 * Shows the cached user's profile and balances in the lobby. It fills from ClientConfigs.User on
 * awake and on every enable. It registers with Broadcast so money changes and user-info changes
 * refresh it. SetUserInfo does the full fill. UpdateUserMoney rewrites one balance label and
 * switches which currency icon is active. The buttons open cash-in pages on CashInViewManager.
 */
using Assets.Scripts.XocDia.Controllers.Entity;
using Core.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UserLobbyInfoView : ViewBase
{

    /// <summary>
    /// Set in AwakeView.
    /// </summary>
    public static UserLobbyInfoView Instance;
    /// <summary>
    /// Optional labels are null-checked before use. displayName, money, moneyK and level are
    /// written without a check.
    /// </summary>
    public Text userName, displayName, userId, money, moneyK, vip, vipLevel, level, email, phone, joinDateText, joinDate;

    public GameObject objKim, objKimK, objBtnVip;
    public Image bgAvatar;
    /// <summary>
    /// Short uses StringClass.FormatShortMoney; Full uses StringClass.FormatFormMoney. These apply
    /// to both balance labels.
    /// </summary>
    public DisplayFormat moneyFormat, nameFormat;
    public Slider sliderVIP, sliderLevel;
    public enum DisplayFormat
    {
        Short,
        Full
    }
    protected override void AwakeView()
    {
        base.AwakeView();
        Instance = this;
        Assets.Scripts.XocDia.Controllers.Entity.User user = ClientConfigs.User;
        SetUserInfo(user);
        // Both registrations pass this gameObject along with the callback.
        Broadcast.RegisterUpdateMoney(gameObject, UpdateUserMoney);
        Broadcast.RegisterUpdateUserInfo(gameObject, UpdateUserInfo);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Refreshes from ClientConfigs.User each time the view becomes active.
        UpdateUserInfo();
    }

    private void UpdateUserInfo()
    {
        Assets.Scripts.XocDia.Controllers.Entity.User user = ClientConfigs.User;
        SetUserInfo(user);
    }

    public void SetUserInfo(Assets.Scripts.XocDia.Controllers.Entity.User user)
    {
        // With no user, the labels are emptied, except the VIP labels, which show "Vip " and "0".
        if (user == null)
        {
            if (userName != null)
                userName.text = string.Empty;
            displayName.text = string.Empty;
            money.text = string.Empty;
            moneyK.text = string.Empty;
            level.text = string.Empty;
            if (userId != null)
                userId.text = string.Empty;
            if (vip != null)
                vip.text = "Vip ";
            if (vipLevel != null)
                vipLevel.text = "0";

            if (email != null)
                email.text = string.Empty;
            if (phone != null)
                phone.text = string.Empty;
            if (joinDate != null)
                joinDate.text = string.Empty;
            return;
        }
        // An empty display name leaves the label's previous text unchanged.
        if (!string.IsNullOrEmpty(user.displayName))
        {
            ShowName(user.displayName);
        }
        if (userName != null)
            userName.text = user.userName;

        money.text = moneyFormat == DisplayFormat.Short ? StringClass.FormatShortMoney(user.money) : StringClass.FormatFormMoney(user.money);
        moneyK.text = moneyFormat == DisplayFormat.Short ? StringClass.FormatShortMoney(user.money_k) : StringClass.FormatFormMoney(user.money_k);
        level.text = user.level.ToString();
        if (userId != null)
            userId.text = user.userId;
        if (vip != null)
            vip.text = "Vip " + user.vip;
        if (vipLevel != null)
            vipLevel.text = user.vip + "";
        if (email != null)
        {
            email.text = user.email;
        }
        if (phone != null)
            phone.text = user.phone;
        if (joinDateText != null)
            joinDateText.text = "Ngày tham gia:";
        // created is read as Unix time. A value of 0 or less clears the join date.
        if (user.created > 0)
        {
            DateTime t = DateTimeUtils.FromUnixTime(user.created);
            if (joinDate != null)
                joinDate.text = t.ToString("dd/MM/yyyy");
        }
        else if (joinDate != null)
            joinDate.text = string.Empty;
    }

    public void UpdateUserMoney(long cash, int moneyType)
    {
        // moneyType 0 selects the main balance label. Any other value selects the money_k label.
        SetMoneyKim(cash, moneyType == 0);
    }

    private void SetMoneyKim(long cash, bool moneyType)
    {
        if (moneyType)
        {
            money.text = moneyFormat == DisplayFormat.Short ? StringClass.FormatShortMoney(cash) : StringClass.FormatFormMoney(cash);
        }
        else
        {
            moneyK.text = moneyFormat == DisplayFormat.Short ? StringClass.FormatShortMoney(cash) : StringClass.FormatFormMoney(cash);
        }
        // Only the icon for the currency just updated stays active.
        if (objKim != null)
            objKim.SetActive(moneyType);
        if (objKimK != null)
            objKimK.SetActive(!moneyType);
    }

    private void ShowName(string dName)
    {
        // Names longer than 12 characters show their first 10 plus "..". Example: a 15-character
        // name becomes 12 characters. A name of 12 or fewer is shown whole.
        if (dName.Length > 12)
        {
            displayName.text = dName.Substring(0, 10) + "..";
        }
        else
        {
            displayName.text = dName;
        }
    }

    public void OnBtnCashInClicked()
    {
        if (ClientConfigs.User != null)
        {
            // The card page opens only when activeConfig exists and both none_iap and cashin_card
            // are true. Otherwise the IAP page opens. With no user nothing opens.
            if (ClientConfigs.User.activeConfig != null
            && ClientConfigs.User.activeConfig.none_iap
            && ClientConfigs.User.activeConfig.cashin_card)
            {
                CashInViewManager.Instance.ShowPageCashInCard();
            }
            else CashInViewManager.Instance.ShowPageCashInIAP();
        }
    }

    public void OnBtnBuySilverClicked()
    {
        CashInViewManager.Instance.ShowPageBuySilver();
    }
}
