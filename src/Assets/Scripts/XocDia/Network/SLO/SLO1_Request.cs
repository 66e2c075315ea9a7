/*
 * Same shape as SL3_1_Request: a string roomId, integer lines and one oneLinePrice.
 */
using Assets.Scripts.Core.Network;
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.SLO
{
    public class SLO1_Request : RequestBase
    {
        public string roomId { set; get; }
        public List<int> lines { get; set; }
        public int oneLinePrice { get; set; }
    }

}
