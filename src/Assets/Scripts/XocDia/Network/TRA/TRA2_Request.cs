/*
 * Request payload that adds a user id and a signedData string, without a signature.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.TRA
{
    public class TRA2_Request : RequestBase
    {
        public string userId { get; set; }
        public string signedData { get; set; }
    }
}
