/*
 * Reply with two PKMInfo blocks, info and infoK. Each block holds its own bet values, a list of
 * Step entities, the current step number, a room id and a money type.
 */
using Assets.Scripts.XocDia.Controllers.Entity;
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.PKM
{

    public class PKMInfo
    {
        public List<long> betValues { get; set; }
        public List<Step> steps { get; set; }
        public int currentStep { get; set; }
        public int roomId { get; set; }
        public int moneyType { get; set; }
    }

    public class PKM0_Response
    {
        public PKMInfo info { get; set; }
        public PKMInfo infoK{ get; set; }
    }
}
