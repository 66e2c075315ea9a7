/*
 * Request payload that adds a string room id, an integer big flag and a long credit.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.XES
{
    public class XES3_Request : RequestBase
    {
        public string roomId { get; set; }

        public int big { get; set; }

        public long credit { get; set; }
    }
}
