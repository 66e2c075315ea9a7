/*
 * Request payload sending a string room id with a list of per-slot bets. Each Slot pairs a slot id
 * with a long credit and is a separate type from the Slot in the XHK namespace.
 */
using Assets.Scripts.Core.Network;
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.XES
{
    public class Slot
    {
        public int slotId { get; set; }

        public long credit { get; set; }
    }

    public class XES2_Request : RequestBase
    {
        public string roomId { get; set; }

        public List<Slot> slotBets { get; set; }
    }
}
