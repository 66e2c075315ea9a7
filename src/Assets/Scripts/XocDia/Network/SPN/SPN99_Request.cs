/*
 * Request payload that adds a room id to the fields inherited from RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.SPN
{
    public class SPN99_Request : RequestBase
    {
        public int roomId { get; set; }
    }
}
