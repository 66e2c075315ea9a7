/*
 * Request payload that adds a money type to the fields inherited from RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.XHK
{
    public class XHK0_Request : RequestBase
    {
        public int moneyType { get; set; }
    }
}
