/*
 * Describes a gift code: its code and name, a list of Gift items from the SPN namespace, a long
 * created value, an active flag and a User entity.
 */
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.SPN;
using System.Collections.Generic;

namespace Assets.Scripts.XocDia.Network.GIF
{
    public class GIF0_Response
    {
        public string giftCode { set; get; }
        public string name { set; get; }
        public List<Gift> gifts { get; set; }

        public long created { get; set; }
        public bool active { get; set; }
        public User user { get; set; }
    }
}
