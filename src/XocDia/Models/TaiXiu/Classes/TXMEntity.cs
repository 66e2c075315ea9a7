using System.Collections.Generic;
using Assets.Scripts.XocDia.Network.TXM;

namespace XocDia.Models.TaiXiu.Classes
{
    /// <summary>
    /// Client-side state of the Tai Xiu mini game: one room per balance (RoomKim plays with money,
    /// RoomKimKhoa with money_k) and the round history of each.
    /// </summary>
    public class TXMEntity
    {
        public TXMEntity()
        {
            RoomKim = new TXMRoom();
            RoomKimKhoa = new TXMRoom();
            HistoryKim = new List<RoundHistory>();
            HistoryKimKhoa = new List<RoundHistory>();
        }

        public TXMRoom RoomKim { get; set; }

        public TXMRoom RoomKimKhoa { get; set; }

        public List<RoundHistory> HistoryKim { get; set; }

        public List<RoundHistory> HistoryKimKhoa { get; set; }
    }

    /// <summary>
    /// The two sides of a Tai Xiu room and the dice of its last round.
    /// </summary>
    public class TXMRoom
    {
        public TXMRoom()
        {
            SlotBig = new TXMRoomSlot();
            SlotSmall = new TXMRoomSlot();
            Result = new List<int>();
        }

        /// <summary>
        /// Tai (big).
        /// </summary>
        public TXMRoomSlot SlotBig { get; set; }

        /// <summary>
        /// Xiu (small).
        /// </summary>
        public TXMRoomSlot SlotSmall { get; set; }

        /// <summary>
        /// The three dice faces; empty before the first result.
        /// </summary>
        public List<int> Result { get; set; }
    }

    /// <summary>
    /// Bet figures of one side of a Tai Xiu room.
    /// </summary>
    public class TXMRoomSlot
    {
        /// <summary>
        /// How many players bet on the side.
        /// </summary>
        public long NumberUserBet { get; set; }

        /// <summary>
        /// Total staked on the side by everyone.
        /// </summary>
        public long TotalBet { get; set; }

        /// <summary>
        /// What the local user staked on the side.
        /// </summary>
        public long TotalUserBet { get; set; }
    }
}
