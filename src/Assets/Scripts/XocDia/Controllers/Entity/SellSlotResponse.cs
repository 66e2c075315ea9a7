/*
 * Carries only the id of the slot that a sell reply refers to.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Entity {
	public class SellSlotResponse {
		public SellSlotResponse() {

		}

        public int slotId {
            get;
            set;
        }

    }
}
