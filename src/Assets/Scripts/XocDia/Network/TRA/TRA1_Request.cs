/*
 * Request payload that adds a user id, a signedData string and its signature to RequestBase.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.TRA
{
    public class TRA1_Request : RequestBase
    {
        public string userId { get; set; }
        public string signedData { get; set; }
        public string signature { get; set; }
    }
}
