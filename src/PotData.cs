using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.HUX;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.XocDia.Controllers.Entity;
public class PotData
{
    public Dictionary<string, HuInfo> GamePots;
    public Dictionary<string, SLOPot_Response> SlotMachinePots = new Dictionary<string, SLOPot_Response>();
    public Dictionary<string, SLOPot_Response> Slot33Pots = new Dictionary<string, SLOPot_Response>();
    /// <summary>
    /// The constructor leaves all three dictionaries empty and never null.
    /// </summary>
    public PotData()
    {
        SlotMachinePots = new Dictionary<string, SLOPot_Response>();
        Slot33Pots = new Dictionary<string, SLOPot_Response>();
        GamePots = new Dictionary<string, HuInfo>();
    }

	/// <summary>
	/// Gets the slot pot by identifier.
	/// </summary>
	/// <returns>The slot pot by identifier.</returns>
	/// <param name="gameId">Game identifier.</param>
	internal SLOPot_Response GetSlotPotById(string gameId)
	{
		// Returns null for unknown ids; a null gameId throws from ContainsKey.
		if (SlotMachinePots.ContainsKey(gameId))
		{
			return SlotMachinePots[gameId];
		}
		return null;
	}

    /// <summary>
    /// Gets the slot33 pot by identifier.
    /// </summary>
    /// <returns>The slot33 pot by identifier.</returns>
    /// <param name="gameId">Game identifier.</param>
    internal SLOPot_Response GetSlot33PotById(string gameId)
    {

        // Only Slot33Pots is searched; SlotMachinePots is never consulted here.
        if (Slot33Pots.ContainsKey(gameId))
        {
            return Slot33Pots[gameId];
        }
        return null;

    }
}
