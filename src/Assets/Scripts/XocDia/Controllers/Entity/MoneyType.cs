namespace Assets.Scripts.XocDia.Controllers.Entity
{
    /// <summary>
    /// The two balances of a user, as the int sent with money updates and bets: 0 is User.money,
    /// 1 is User.money_k (also called EXP on the cash-in screens).
    /// </summary>
    public enum MoneyType
    {
        REAL = 0,
        MONEY_K = 1,
        EXP = MONEY_K
    }
}
