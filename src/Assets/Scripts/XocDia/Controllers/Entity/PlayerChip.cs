/*
 * Records, for one user id, a long win amount and a long cash amount.
 */
namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class PlayerChip
    {
        public PlayerChip()
        {
        }
        public string userId { get; set;}
        public long win { get; set;}
        public long cash { get; set; }
    }
}
