using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Entity {
	/// <summary>
	/// A step of slot buying for the given slot.
	/// </summary>
	public class BuySlotStepPush {
		public BuySlotStepPush() {

		}

        public Step step {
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
    }

}
