/*
 * Pairs a slot id with a bet amount stored as a long, so amounts beyond int range fit.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Entity {
	public class BetInfo {
		public BetInfo() {
		}

        public int slotId {
            get;
            set;
        }

        /// <summary>
        /// bet value
        /// </summary>
        public long bet {
            get;
            set;
        }
    }

}
