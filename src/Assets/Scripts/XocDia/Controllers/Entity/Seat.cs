using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Entity {
	public class Seat {

        /// <summary>
        /// Seat id 0 is the master seat and -1 means standing rather than seated.
        /// </summary>
        public const int MASTER = 0;
        public const int STAND = -1;

		/// <summary>
		/// id of table's seat
		/// </summary>
		public int id { get; set; }

        /// <summary>
        /// player's id, display name
        /// </summary>
		public string userId { get; set; }

        /// <summary>
        /// Check available if player is null
        /// </summary>
		internal bool Available() {
			// A seat is free only while userId is null; an empty string counts as taken.
			return userId == null;
		}
	}

    /// <summary>
    /// Seat assignment as sent by the server, with the occupant's money.
    /// </summary>
    public class SeatResponse
    {
        public SeatResponse()
        {

        }

        /// <summary>
        /// id of table's seat
        /// </summary>
        public int seatId
        {
            get;
            set;
        }

        /// <summary>
        /// player's id, display name
        /// </summary>
        public string userId
        {
            get;
            set;
        }

        /// <summary>
        /// it same as display name
        /// </summary>
        public string userName
        {
            get;
            set;
        }

        /// <summary>
        /// cash's player
        /// </summary>
        public long money
        {
            get;
            set;
        }
    }
}
