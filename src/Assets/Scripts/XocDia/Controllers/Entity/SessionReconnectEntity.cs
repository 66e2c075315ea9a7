/*
 * Data holder for a reconnect session: session, game and sub-game ids, the user, room and seat.
 * The int ids default to 0 when not set.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Controllers.Entity {
    public class SessionReconnectEntity {
        public SessionReconnectEntity()
        {

        }

        public string subGameId {
            get;
            set;
        }

        public string sessionId {
            get;
            set;
        }

        public User user {
            get;
            set;
        }

        public string gameId {
            get;
            set;
        }

        public int roomId {
            get;
            set;
        }

        public int seatId {
            get;
            set;
        }
    }
}
