/*
 * Holds a slot id and a long cash amount, set through properties.
 */
namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class MasterChip
    {
        public MasterChip()
        {
        }
        public int slotId { get; set;}
        public long cash { get; set;}
    }
}
