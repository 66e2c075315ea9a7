/*
 * Keeps a table's players by userId. Init replaces the whole set, while AddPlayer and RemovePlayer
 * change one player at a time. A later entry with the same id overwrites an earlier one.
 */
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Entity;

public class PlayerManager
{
    public Dictionary<string, Player> Players = new Dictionary<string, Player>();

    public PlayerManager()
    {
    }

    public void Init(List<Player> players)
    {
        LogManager.LogError("Init");
        // A null list leaves the current players untouched, while an empty list clears them.
        if (players == null) return;

        (Players).Clear();
        var length = players.Count;
        for (var i = 0; i < length; i++)
        {
            var player = players[i];
            // With duplicate ids in the input, the last player wins.
            if (Players.ContainsKey(player.userId))
            {
                Players[player.userId] = player;
            }
            else
            {
                Players.Add(player.userId, player);
            }
        }
    }

    public Player GetPlayer(string playerId)
    {
        // Gives null for an unknown id, as the callers expect.
        Player player;
        Players.TryGetValue(playerId, out player);
        return player;
    }

    public void AddPlayer(Player player)
    {
        LogManager.LogError("AddPlayer "+player.userId + ", money: "+ player.money );
        if (!Players.ContainsKey(player.userId))
        {
            Players.Add(player.userId, player);
        }
        else
        {
            Players[player.userId] = player;
        }
    }

    public void RemovePlayer(Player player)
    {
        LogManager.LogError("RemovePlayer "+ player.userId + ", money: "+ player.money );
        // Removing an id that is not present does nothing.
        Players.Remove(player.userId);
    }
}
