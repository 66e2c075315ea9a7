/// <summary>
/// Names of the ActiveConfig switches, chosen per ActiveObject in the scene.
/// </summary>
public enum ActiveConfigEnum
{
    vip,
    cashout,
    money_k,
    ex_money,
    level,
    mission_tab,
    iap,
    none_iap,
    mail_cashout,
    support,
    popup_mission,
    popup_ads,
    notify,
    cashin_card,
    cashin_sms,
    cashout_bank,
    cashout_card,
    daily
}
