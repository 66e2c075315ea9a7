/*
 * Fills one row of the room list with a room's id, minimum bet, player count and minimum money.
 * Rows are striped by index, and a click opens a table through the lobby manager.
 */
using Assets.Scripts.XocDia.Controllers.Entity;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RoomItemView : ViewBase
{
    public RectTransform itemContent;
    public Image background;
    public Text txtRoomId;
    public Text txtBet;
    public Text txtPlayerNumber;
    public Text txtMoney;
    private Room room;

    public override void Show(UnityAction callback = null)
    {
        base.Show(callback);
    }

    internal void Setup(int index, Room room)
    {
        this.room = room;
        // Even rows get an opaque background and dark text. Odd rows get a nearly transparent
        // background (alpha 0.01) and white text. Both keep the existing background RGB.
        if (index % 2 == 0)
        {
            background.color = new Color(background.color.r, background.color.g, background.color.b, 1f);
            txtRoomId.color = new Color(0.035714287f, 0.019607844f, 0.01f, 1);
            txtBet.color = new Color(0.035714287f, 0.019607844f, 0.01f, 1);
            txtPlayerNumber.color = new Color(0.035714287f, 0.019607844f, 0.01f, 1);
            txtMoney.color = new Color(0.035714287f, 0.019607844f, 0.01f, 1);
        }
        else
        {
            background.color = new Color(background.color.r, background.color.g, background.color.b, 0.01f);
            txtRoomId.color = Color.white;
            txtBet.color = Color.white;
            txtPlayerNumber.color = Color.white;
            txtMoney.color = Color.white;
        }
        RoomEntity roomEntity = room.roomEntity;

        txtRoomId.text = roomEntity.roomId.ToString();
        txtBet.text = roomEntity.minBet.ToString();
        txtPlayerNumber.text = room.count.ToString();
        txtMoney.text = roomEntity.minMoney.ToString();
    }

    /// <summary>
    /// Goes to a table of this room's bet, as a bet tile of the room-by-bet list does.
    /// </summary>
    public void OnRoomItemClicked()
    {
        // lobbyId is a string that must parse as an int, since it becomes the RoomByBet type; a
        // non-numeric id makes int.Parse throw.
        LobbyViewManager.Instance.OnRoomClick(new RoomByBet(room.roomEntity.minBet, int.Parse(room.roomEntity.lobbyId)), delegate { });
    }
}
