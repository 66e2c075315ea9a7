/// <summary>
/// Feature switches the server sends with the user (User.activeConfig); ActiveObject shows or
/// hides UI by them. The field names are the JSON keys and match ActiveConfigEnum.
/// </summary>
public class ActiveConfig
{
    public bool vip;
    public bool cashout;
    public bool money_k;
    public bool ex_money;
    public bool level;
    public bool mission_tab;
    public bool iap;
    public bool none_iap;
    public bool mail_cashout;
    public bool support;
    public bool popup_mission;
    public bool popup_ads;
    public bool notify;
    public bool cashin_card;
    public bool cashin_sms;
    public bool cashout_bank;
    public bool cashout_card;
    public bool daily;
    public bool shop;

    /// <summary>
    /// Web shop address; callers replace placeholders in it with the user's data.
    /// </summary>
    public string shop_link;
}
