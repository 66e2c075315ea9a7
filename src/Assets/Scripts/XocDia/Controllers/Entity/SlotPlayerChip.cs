namespace Assets.Scripts.XocDia.Controllers.Entity
{
    /// <summary>
    /// Chips paid from a winning slot to one player at the end of a round.
    /// </summary>
    public class SlotPlayerChip
    {
        public SlotPlayerChip()
        {
        }

        public int slotId { get; set; }
        public string userId { get; set; }
        public long cash { get; set; }
    }
}
