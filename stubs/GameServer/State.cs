// Game server stand-in (the real game server is not available here): the in-memory game state.
using System;
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Entity;

namespace GameServer
{
    /// <summary>
    /// What the server remembers while it runs. Handlers read and change it under
    /// GameServerHost.Sync, one request at a time.
    /// </summary>
    public partial class State
    {
        public State(int seed)
        {
            Random = new Random(seed);
        }

        /// <summary>
        /// Every outcome comes from here, so a seed replays the same games.
        /// </summary>
        public Random Random { get; private set; }

        /// <summary>
        /// Logged-in users by session id; lgi 7 restores a session from here.
        /// </summary>
        public Dictionary<string, User> Sessions = new Dictionary<string, User>();
    }
}
