/*
 * Response payload carrying a chosen index, a user result, the won SLOVQMMItem, a free count and a
 * finish flag.
 */
namespace Assets.Scripts.XocDia.Network.SLO
{
    public class SLOVQMMSpin_Response
    {
        public int index { get; set; }

        public UserResult user { get; set; }

        public SLOVQMMItem item { get; set; }

        public int freeCount { get; set; }

        public bool finish { get; set; }
    }
}
