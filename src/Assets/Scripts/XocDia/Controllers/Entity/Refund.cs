/*
 * Data holder for a refund: the user, the refunded amount as a long and the room id it belongs to.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Entity {
	public class Refund {
		public Refund() {

		}

		public User user {
			get;
			set;
		}

        /// <summary>
        /// how many money refund
        /// </summary>
        public long refundMoney {
            get;
            set;
        }

        public int roomId {
            get;
            set;
        }
    }
}
