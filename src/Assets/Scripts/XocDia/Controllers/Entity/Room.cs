using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Entity {
	/// <summary>
	/// Lobby entry: a room and its current player count.
	/// </summary>
	public class Room {
		public Room() {
		}

        /// <summary>
        /// includes name and id
        /// </summary>
        public RoomEntity roomEntity {
			get;
			set;
		}

        /// <summary>
        /// how many players in room
        /// </summary>
		public int count {
			get;
			set;
		}
    }
}
