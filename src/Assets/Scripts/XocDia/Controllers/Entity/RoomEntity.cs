using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Entity {
	/// <summary>
	/// Static room data used for listing and for entry checks.
	/// </summary>
	public class RoomEntity {
		public RoomEntity() {

		}

        public int roomId {
            get;
            set;
        }

        /// <summary>
        /// room's name
        /// </summary>
        public string name {
			get;
			set;
		}

		public int maxUser {
			get;
			set;
		}

        /// <summary>
        /// Smallest allowed bet in this room.
        /// </summary>
        public long minBet {
            get;
            set;
        }

        /// <summary>
        /// for entrance requirement
        /// </summary>
        public long minMoney {
            get;
            set;
        }

        /// <summary>
        /// redundancy in case there is more lobby
        /// </summary>
        public string lobbyId {
            get;
            set;
        }
    }
}
