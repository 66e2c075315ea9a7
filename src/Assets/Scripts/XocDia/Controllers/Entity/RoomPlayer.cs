using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Entity {
	/// <summary>
	/// A player seen in a room.
	/// </summary>
	public class RoomPlayer {
		public RoomPlayer() {
		}

        /// <summary>
        /// include user's id and display name
        /// </summary>
        public Player player {
            get;
            set;
        }

        /// <summary>
        /// no using in current game
        /// </summary>
		public int standCount {
			get;
			set;
		}
    }
}
