using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Controllers.Entity
{
    /// <summary>
    /// Full state of a Xoc Dia room sent on enter, reconnect, invite and when a seat becomes the
    /// master's.
    /// </summary>
    public class XocDiaGamePlayInfo
    {
        public XocDiaGamePlayInfo()
        {
        }

        public int roomId { get; set; }

        /// <summary>
        /// 0 plays with money, 1 with money_k.
        /// </summary>
        public int moneyType { get; set; }

        /// <summary>
        /// Chip values of the room; the first one is the room's stake unit.
        /// </summary>
        public long[] betValues { get; set; }

        /// <summary>
        /// What the local user has on the table now.
        /// </summary>
        public long totalUserBet { get; set; }

        /// <summary>
        /// Number of players in the room without a seat.
        /// </summary>
        public int standCount { get; set; }

        public List<Player> players { get; set; }
        public List<Seat> seats { get; set; }
        public List<XDSlot> slots { get; set; }
        public List<Step> steps { get; set; }
        public Step current { get; set; }
    }
}
