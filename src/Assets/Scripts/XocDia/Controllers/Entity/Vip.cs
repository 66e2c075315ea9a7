namespace Assets.Scripts.XocDia.Controllers.Entity
{
    /// <summary>
    /// One VIP tier: the top-up target for it, how far the user got, and whether its reward can
    /// be claimed.
    /// </summary>
    public class Vip
    {
        public Vip()
        {
        }

        /// <summary>
        /// The VIP level of the tier, compared with User.vip.
        /// </summary>
        public int id { get; set; }
        public string title { get; set; }
        public string description { get; set; }

        /// <summary>
        /// Target amount of the tier.
        /// </summary>
        public long money { get; set; }

        /// <summary>
        /// What the user has reached towards money.
        /// </summary>
        public long currentMoney { get; set; }

        /// <summary>
        /// True when the reward of the tier can be claimed.
        /// </summary>
        public bool active { get; set; }
    }
}
