/*
 * Push message with integer results and a timeline; each TimeLine holds a list of DogsPosition
 * entries, each a pair of double timeline and position values. SlotWin describes one slot result
 * with a rank, stt, id, rate and bet totals.
 */
using Assets.Scripts.Core.Network;
using System.Collections.Generic;

public class DRG5_Push
{
    public List<int> results { get; set; }
    public DRG5_Push() { }
    public List<TimeLine> timeLine { get; set; }
}
public class DogsPosition
{
    public double timeLine { get; set; }
    public double position { get; set; }
    public DogsPosition() { }
}

public class TimeLine
{
    public List<DogsPosition> dogsPosition { get; set; }
    public TimeLine() { }
}

/// <summary>
/// totalBet and totalUserBet are long, as on DRSlot.
/// </summary>
public class SlotWin
{
    public int rank { get; set; }
    public int stt { get; set; }
    public int id { get; set; }
    /// <summary>
    /// rate is a double here but a float on DRSlot, so copying it from SlotWin to DRSlot needs an
    /// explicit cast.
    /// </summary>
    public double rate { get; set; }
    public long totalBet { get; set; }
    public long totalUserBet { get; set; }
    public SlotWin() { }
}
