/*
 * Request payload sending content text, a mini-game id and a room id on top of RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.SLO
{
    public class XHK6_Request : RequestBase
    {
        public string content { get; set; }

        public string miniGameId { get; set; }

        public int roomId { get; set; }
    }
}
