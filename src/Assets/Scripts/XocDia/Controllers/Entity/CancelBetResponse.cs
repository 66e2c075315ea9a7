using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Entity {
	/// <summary>
	/// State after a bet is cancelled: the user's cash and per-slot totals.
	/// </summary>
	public class CancelBetResponse {
		public CancelBetResponse() {

		}

        /// <summary>
        /// string as display name of user
        /// </summary>
        public string userId {
            get;
            set;
        }

        /// <summary>
        /// result cash
        /// </summary>
        public long cash {
            get;
            set;
        }

        /// <summary>
        /// bet in slots
        /// </summary>
        public System.Collections.Generic.List<BetSlot> slots {
            get;
            set;
        }
    }
}
