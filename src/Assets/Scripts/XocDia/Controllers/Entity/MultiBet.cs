/*
 * Pairs an int cash value with a list of Bet entries.
 */
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class MultiBet
    {
        public MultiBet()
        {
        }
        public int cash { get; set;}
        /// <summary>
        /// Unlike cash, this is a plain field rather than a property, and the constructor leaves it
        /// null.
        /// </summary>
        public List<Bet> bets;
    }
}
