/*
 * RoomByBet pairs a bet with a type, both set through its constructor. RoomByBetList holds two
 * long arrays, money and money_k, which stay null until assigned.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Entity {
	public class RoomByBet {

		public RoomByBet(long bet, int type) {
			this.bet = bet;
			this.type = type;
		}

		public long bet {
			get;
			set;
		}

		public int type {
			get;
			set;
		}
	}

    public class RoomByBetList {
        public RoomByBetList()
        {

        }

        public long[] money { get; set; }
        public long[] money_k { get; set; }
    }
}
