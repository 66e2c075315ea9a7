/*
 * Push message with a list of SlotWin entries, a User entity and an int win.
 */
using System.Collections.Generic;

using Assets.Scripts.Core.Network;

public class DRG6_Push
{
    public List<SlotWin> slotWins { get; set; }
    public Assets.Scripts.XocDia.Controllers.Entity.User user { get; set; }
    public int win { get; set; }
    public DRG6_Push() { }
}
