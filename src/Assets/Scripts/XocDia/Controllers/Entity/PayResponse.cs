/*
 * Carries one payout result: dice values, winning slot names, master chip info for winning and for
 * paying, per-slot and user-to-user chip movements, and per-player results.
 */
using System.Collections.Generic;
namespace Assets.Scripts.XocDia.Controllers.Entity
{
    /// <summary>
    /// Pay resp.
    /// </summary>
    public class PayResponse
    {
        public PayResponse()
        {
        }

        public List<int> dices { get; set; }
        public List<string> winSlots { get; set; }
        public MasterChipInfo masterWinChipInfo { get; set; }
        public MasterChipInfo masterPayChipInfos { get; set; }
        public List<SlotPlayerChip> slotPlayerChips { get; set; }
        public List<PlayerChip> userToUser { get; set; }
        public List<PlayerResult> players { get; set; }
        /// <summary>
        /// Held as a plain string here, whereas DiceInfo holds its step as a Step.
        /// </summary>
        public string step { get; set; }
    }

}
