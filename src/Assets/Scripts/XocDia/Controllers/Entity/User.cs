namespace Assets.Scripts.XocDia.Controllers.Entity
{
    /// <summary>
    /// The logged-in user as the server sends it (login, register, reconnect, info push). The
    /// property names are the JSON keys.
    /// </summary>
    public class User
    {
        public User()
        {
        }

        public string userId { get; set; }
        public string userName { get; set; }
        public string displayName { get; set; }
        public string avatar { get; set; }

        /// <summary>
        /// money is the main balance (money type 0), money_k the second one (money type 1).
        /// </summary>
        public long money { get; set; }
        public long money_k { get; set; }

        public int level { get; set; }
        public int vip { get; set; }

        /// <summary>
        /// Count of unclaimed daily rewards; above 0 the lobby opens the reward popup.
        /// </summary>
        public int chd { get; set; }

        /// <summary>
        /// Account creation time in Unix seconds; 0 when unknown.
        /// </summary>
        public long created { get; set; }

        /// <summary>
        /// Extra percent on top-ups, shown in the shop when above 0.
        /// </summary>
        public int discount { get; set; }

        public string email { get; set; }
        public string phone { get; set; }

        /// <summary>
        /// 0 is a user name and password account; other values are token logins (device, facebook).
        /// </summary>
        public int loginType { get; set; }

        public string bankId { get; set; }
        public string bankAccount { get; set; }
        public string bankAccountName { get; set; }
        public string bankBranchName { get; set; }

        public string sessionId { get; set; }

        /// <summary>
        /// The game and room the user is still sitting in, for a reconnect; empty and 0 otherwise.
        /// </summary>
        public string gameId { get; set; }
        public int roomId { get; set; }

        /// <summary>
        /// True when this login created the account.
        /// </summary>
        public bool register { get; set; }

        /// <summary>
        /// Lets the client show the server's win figures (ServerConfigs.IsShowWinUserMoney).
        /// </summary>
        public bool debug { get; set; }

        public ActiveConfig activeConfig { get; set; }

        /// <summary>
        /// Copies the balances, level and vip of a newer copy of this user. Texts are only taken
        /// when the other copy has them, and the avatar is left to the caller, so a partial push
        /// does not blank them.
        /// </summary>
        public void UpdateUser(User other)
        {
            if (other == null)
            {
                return;
            }

            money = other.money;
            money_k = other.money_k;
            level = other.level;
            vip = other.vip;
            if (!string.IsNullOrEmpty(other.displayName))
            {
                displayName = other.displayName;
            }
        }
    }
}
