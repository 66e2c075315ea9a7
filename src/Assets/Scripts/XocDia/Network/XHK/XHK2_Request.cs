/*
 * Request payload sending a string room id with two lists of slot bets, one of them for color
 * slots. Each Slot pairs a slot id with a long credit and is distinct from the XES Slot.
 */
using Assets.Scripts.Core.Network;
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.XHK
{
    public class Slot
    {
        public int slotId { get; set; }

        public long credit { get; set; }
    }

    public class XHK2_Request : RequestBase
    {
        public string roomId { get; set; }

        public List<Slot> slotBets { get; set; }

        public List<Slot> slotColorBets { get; set; }
    }
}
