using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Entity {
	/// <summary>
	/// One bet placed on a slot, together with totals and the player's remaining cash after the
	/// bet.
	/// </summary>
	public class Bet {
		public Bet() {

		}
        public string slotName {
            get;
            set;
        }

        /// <summary>
        /// user's id, currently is display name
        /// </summary>
        public string userId {
			get;
			set;
		}

        public int slotId {
            get;
            set;
        }

        /// <summary>
        /// bet for slot
        /// </summary>
        public long bet {
            get;
            set;
        }

        /// <summary>
        /// Total of this user's bets, kept next to the per-slot total below.
        /// </summary>
        public long totalUserBet {
            get;
            set;
        }

        public long totalUserInSlotBet {
            get;
            set;
        }

        /// <summary>
        /// total bet on current slot of other user
        /// </summary>
        public long totalBet {
            get;
            set;
        }

        /// <summary>
        /// current cash, result after deducted money user's bet
        /// </summary>
        public long cash {
            get;
            set;
        }

    }
}
