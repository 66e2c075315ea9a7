/*
 * Response payload carrying a user result, a long win, an integer result, a finish flag and a free
 * count.
 */
namespace Assets.Scripts.XocDia.Network.SLO
{
    public class SLODouble_Response
    {
        public UserResult user { get; set; }

        public long win { get; set; }

        public int result { get; set; }

        public bool finish { get; set; }

        public int freeCount { get; set; }
    }
}
