/*
 * Request payload that adds a room id, typed as a string, and a long credit price.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.XHK
{
    public class XHK1_Request : RequestBase
    {
        public string roomId { get; set; }

        public long creditPrice { get; set; }
    }
}
