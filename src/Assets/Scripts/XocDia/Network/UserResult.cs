/// <summary>
/// The player's balances after a mini game action (spin, bet, open, pay): money is the main
/// balance and money_k the second one.
/// </summary>
public class UserResult
{
    public UserResult()
    {
    }

    public string userId { get; set; }
    public long money { get; set; }
    public long money_k { get; set; }
}
