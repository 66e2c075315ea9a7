/*
 * Request payload carrying a user id with a card's pin, serial and type, plus an integer card
 * price.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.TRA
{
    public class TRA0_Request : RequestBase
    {
        public string userId { get; set; }

        public string pin { get; set; }

        public string serial { get; set; }

        public string cardType { get; set; }

        public int cardPrice { get; set; }
    }
}
