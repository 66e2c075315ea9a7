/*
 * Reply with a list of Lobby entities and an integer online count.
 */
using Assets.Scripts.XocDia.Controllers.Entity;
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.LBL
{
    public class LBL0_Response
    {
        public List<Lobby> data;
        public int online;
    }
}
