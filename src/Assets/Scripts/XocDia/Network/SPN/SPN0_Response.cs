/*
 * Response payload holding a room id, a long bet and a count of free turns.
 */
namespace Assets.Scripts.XocDia.Network.SPN
{
    public class SPN0_Response
    {
        public int roomId { get; set; }

        public long bet { get; set; }

        public int freeTurn { get; set; }
    }
}
