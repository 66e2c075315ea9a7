/*
 * Request payload that adds a content string to the fields inherited from SLO2_Request.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.SLO
{
    public class SLO3_Request : SLO2_Request
    {
        public string content { get; set; }
    }
}
