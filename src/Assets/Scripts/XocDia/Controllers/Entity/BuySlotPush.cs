using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Entity {
    /// <summary>
    /// buy slot push if there is user buy slot for banker
    /// </summary>
	public class BuySlotPush {
		/// <summary>
		/// The payload names the buyer three ways: userName, userId and displayName.
		/// </summary>
		public BuySlotPush() {

		}

        /// <summary>
        /// on buy slot push, userName is sender name, who buy slot
        /// </summary>
        public string userName {
            get;
            set;
        }

        /// <summary>
        /// userId same as username
        /// </summary>
        public string userId {
            get;
            set;
        }

        public string displayName {
            get;
            set;
        }

        /// <summary>
        /// integer define which slot will be bought
        /// </summary>
        public int slotId {
            get;
            set;
        }

        /// <summary>
        /// decrease money, cash deducted after buy-in slot
        /// </summary>
        public long decreaseMoney {
            get;
            set;
        }

        /// <summary>
        /// cash of slot after buy-in
        /// </summary>
        public long money {
            get;
            set;
        }
    }
}
