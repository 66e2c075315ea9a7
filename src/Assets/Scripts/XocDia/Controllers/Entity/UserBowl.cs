namespace Assets.Scripts.XocDia.Controllers.Entity
{
    /// <summary>
    /// The player who holds the bowl and opens it this round.
    /// </summary>
    public class UserBowl
    {
        public UserBowl()
        {
        }

        public string userId { get; set; }
        public string userName { get; set; }
    }
}
