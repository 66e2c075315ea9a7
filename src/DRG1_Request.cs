/*
 * Carries a roomId and two lists of DrSlotBet, bets and forestBets, each entry pairing a slot id
 * with a long bet.
 */
using Assets.Scripts.Core.Network;
using System.Collections.Generic;

public class DRG1_Request : RequestBase
{
    public List<DrSlotBet> bets { get; set; }
    public List<DrSlotBet> forestBets { get; set; }
    public int roomId { get; set; }
    public DRG1_Request() { }
}

public class DrSlotBet
{
    public int slotId { get; set; }
    public long bet { get; set; }
    public DrSlotBet()
    {
    }
}
