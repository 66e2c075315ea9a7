/// <summary>
/// Phase of a table game round as the views see it: a new round starts, bets are taken, the
/// master balances the sides (sells a side in Xoc Dia), then the round pays.
/// </summary>
public enum Steps
{
    Start,
    Bet,
    Balance,
    MasterSell,
    Pay
}
