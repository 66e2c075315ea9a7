/*
 * Response payload carrying a User and the chosen credit price.
 */
using Assets.Scripts.XocDia.Controllers.Entity;

namespace Assets.Scripts.XocDia.Network.XHK
{
    public class XHK1_Response
    {
        public User user { get; set; }

        public long creditPrice { get; set; }
    }
}
