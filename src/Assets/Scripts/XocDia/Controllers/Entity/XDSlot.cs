using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Controllers.Entity
{
    /// <summary>
    /// One betting spot of the Xoc Dia table (id 0 even, 1 odd, ...), with the stake of each user
    /// on it.
    /// </summary>
    public class XDSlot
    {
        public XDSlot()
        {
        }

        public int id { get; set; }

        /// <summary>
        /// Total staked on the slot by everyone.
        /// </summary>
        public long totalBet { get; set; }

        /// <summary>
        /// userId -> amount that user has on the slot; null when the server sends none.
        /// </summary>
        public Dictionary<string, long> userBets { get; set; }

        /// <summary>
        /// Makes the slot ready for use after it arrives: the bet table exists, and a missing total
        /// is taken from the users' bets.
        /// </summary>
        public void SetUp()
        {
            if (userBets == null)
            {
                userBets = new Dictionary<string, long>();
            }

            if (totalBet == 0)
            {
                foreach (var bet in userBets.Values)
                {
                    totalBet += bet;
                }
            }
        }

        public bool IsUserBet(string userId)
        {
            return userId != null && userBets != null && userBets.ContainsKey(userId) && userBets[userId] > 0;
        }

        public long GetTotalUserBet(string userId)
        {
            if (userId == null || userBets == null || !userBets.ContainsKey(userId))
            {
                return 0;
            }
            return userBets[userId];
        }

        public long GetTotalBet()
        {
            return totalBet;
        }

        /// <summary>
        /// Adds one bet of the user to the slot.
        /// </summary>
        public void UserBet(string userId, long money)
        {
            if (userBets == null)
            {
                userBets = new Dictionary<string, long>();
            }

            if (userBets.ContainsKey(userId))
            {
                userBets[userId] += money;
            }
            else
            {
                userBets.Add(userId, money);
            }
            totalBet += money;
        }

        /// <summary>
        /// Removes all of the user's stake from the slot (a cancelled bet).
        /// </summary>
        public void clearUserBet(string userId)
        {
            if (userId == null || userBets == null || !userBets.ContainsKey(userId))
            {
                return;
            }

            totalBet -= userBets[userId];
            if (totalBet < 0)
            {
                totalBet = 0;
            }
            userBets.Remove(userId);
        }
    }
}
