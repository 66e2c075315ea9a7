/*
 * Per-slot money figures keyed by slotId, all longs. The code holds these values only and does not
 * relate received, total and totalBet.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Entity {
	public class BetSlot {
		public BetSlot() {
		}

        public int slotId {
            get;
            set;
        }

        public long received {
            get;
            set;
        }

        public long total {
            get;
            set;
        }

        public long totalBet {
            get;
            set;
        }
    }
}
