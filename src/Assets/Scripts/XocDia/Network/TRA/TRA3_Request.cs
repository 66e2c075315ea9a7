/*
 * Request payload that adds an os string to the fields inherited from RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.TRA
{
    public class TRA3_Request : RequestBase
    {
        public string os { get; set; }
    }
}
