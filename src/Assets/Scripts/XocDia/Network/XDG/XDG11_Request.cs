/*
 * Request payload that adds a room id, typed here as a string, to RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.XDG
{
    public class XDG11_Request : RequestBase
    {
        public string roomId { get; set; }
    }
}
