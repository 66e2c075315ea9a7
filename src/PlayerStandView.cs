/*
 * Lists players in a left or right popup by spawning one pooled Seat view per player. Both sides
 * draw from the same PlayerStand pool, and each show call first despawns everything in it, so
 * opening one side clears the seats of the other.
 */
using Assets.Scripts.XocDia.Controllers.Entity;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;

public class PlayerStandView : ViewBase
{
    public static PlayerStandView Instance;
    public UIPopUp popUpLeft;
    public UIPopUp popUpRight;
    public Transform objContentLeft;
    public Transform objContentRight;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowPlayerViewLeft(List<Player> players)
    {
        PoolManager.Pools["PlayerStand"].DespawnAll();

        popUpLeft.ShowDialog();
        ShowPlayerView(players, objContentLeft);
    }

    public void ShowPlayerViewRight(List<Player> players)
    {
        PoolManager.Pools["PlayerStand"].DespawnAll();

        popUpRight.ShowDialog();
        ShowPlayerView(players, objContentRight);
    }

    void ShowPlayerView(List<Player> players, Transform Parent)
    {
        for (int i = 0; i < players.Count; i++)
        {
            // Each spawned Seat is parented under the chosen content and filled by
            // SeatView.UpdateUser; an empty list leaves the popup empty.
            Transform objTemp = PoolManager.Pools["PlayerStand"].Spawn("Seat", Parent);
            SeatView seatView = objTemp.GetComponent<SeatView>();
            seatView.UpdateUser(players[i]);
        }

    }
}
