/*
 * Groups MasterChip entries with a user id and a long total; nothing here computes the total from
 * the chips.
 */
using System.Collections.Generic;
namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class MasterChipInfo
    {
        public MasterChipInfo()
        {
        }
        public List<MasterChip> winChips { get; set; }
        public string userId { get; set; }
        public long total { get; set;}
    }
}
