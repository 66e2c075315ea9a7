/*
 * Shows the current user's name, balances, level and VIP rank. On Awake, the view stores itself in
 * the static Instance, fills its fields from ClientConfigs.User, and registers with Broadcast for
 * money and info updates. Each time it is enabled, it refreshes itself through UpdateUserInfo.
 * SetUserInfo formats both balances by moneyFormat. UpdateUserMoney rewrites one balance with
 * FormatMoney and shows the icon for that currency.
 */
using Assets.Scripts.XocDia.Controllers.Entity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LobbyUserInfoView : ViewBase
{
    public static LobbyUserInfoView Instance;
    public enum MoneyFormat {
        Short,
        Full
    }

    public  Text userName, displayName, money, moneyK, vip, level, email, bankAccount, joinDate;

    public GameObject objKim, objKimK;

    public Image bgAvatar;

    public MoneyFormat moneyFormat;

    protected override void AwakeView()
    {
        base.AwakeView();
        Instance = this;
        var user = ClientConfigs.User;
        SetUserInfo(user);
        Broadcast.RegisterUpdateMoney(gameObject, UpdateUserMoney);
        Broadcast.RegisterUpdateUserInfo(gameObject, UpdateUserInfo);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateUserInfo();
    }

    void UpdateUserInfo()
    {
        LogManager.LogError("UpdateUserInfo ");
        if (ClientConfigs.User == null)
        {
            SetUserInfo(null);
            return;
        }
        // Both calls toggle the currency icons, so the second call leaves objKimK shown.
        // SetUserInfo below then rewrites both balance texts in the moneyFormat style.
        UpdateUserMoney(ClientConfigs.User.money, 0);
        UpdateUserMoney(ClientConfigs.User.money_k, 1);
        level.text = ClientConfigs.User.level.ToString();
        vip.text = "Vip " + ClientConfigs.User.vip;
        SetUserInfo(ClientConfigs.User);
    }

    public void SetUserInfo(User user)
    {
        // With no user, only the listed texts are cleared; email, bankAccount and joinDate keep
        // their old text.
        if (user == null)
        {
            userName.text = string.Empty;
            displayName.text = string.Empty;
            money.text = string.Empty;
            moneyK.text = string.Empty;
            level.text = string.Empty;
            vip.text = "Vip ";
            return;
        }
        // An empty or null display name leaves the previous name on screen.
        if (!string.IsNullOrEmpty(user.displayName))
            ShowName(user.displayName);
        money.text = moneyFormat == MoneyFormat.Short ? StringClass.FormatShortMoney(user.money) : StringClass.FormatFormMoney(user.money);
        moneyK.text = moneyFormat == MoneyFormat.Short ? StringClass.FormatShortMoney(user.money_k) : StringClass.FormatFormMoney(user.money_k);
        level.text = user.level.ToString();
        vip.text = "Vip "+user.vip;
    }

    public void UpdateUserMoney(long cash, int moneyType)
    {
        // Type 0 updates the money text and shows objKim; any other type updates moneyK and shows
        // objKimK.
        SetMoneyKim(cash, moneyType == 0);
    }

    void SetMoneyKim(long cash, bool moneyType)
    {
        if (moneyType)
        {
            money.text = StringClass.FormatMoney(cash);
        }
        else
        {
            moneyK.text = StringClass.FormatMoney(cash);
        }
        objKim.SetActive(moneyType);
        objKimK.SetActive(!moneyType);
    }

    private void ShowName(string dName)
    {
        // Names longer than 12 characters are cut to 10 characters plus "..". For example, a
        // 15-character name shows 12 characters; a 12-character name is shown whole.
        if (dName.Length > 12)
        {
            this.displayName.text = dName.Substring(0, 10) + "..";
        }
        else
        {
            this.displayName.text = dName;
        }
    }
}
