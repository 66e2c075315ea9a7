/*
 * One selectable lobby row. Setup fills it from a Lobby and its position, and a click reports the
 * row to the delegate set through setDelegate.
 */
using DG.Tweening;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.XocDia.Controllers.Entity;
using TMPro;

public class LobbyItemView : ViewBase
{
	public List<Sprite> lstIcon;
	public Image Icon;

	public TextMeshProUGUI itemTitle;
	public GameObject ObjSelected;

	public RectTransform itemContent;

	ChangeLobbySelected mDelegate;

	Lobby lobby;
	public string lobbyId;

	public delegate void ChangeLobbySelected(LobbyItemView item);

	public void OnServerInitialized()
	{
	}

	public void OnLobbyItemClicked()
	{
		// setDelegate must have been called before the first click.
		mDelegate(this);
	}

	public void setDelegate(ChangeLobbySelected de)
	{
		this.mDelegate = de;
	}

	internal void SetSelected(bool isSelected)
	{
		ObjSelected.SetActive(isSelected);
	}

	internal void Setup(int index, Lobby lobby)
	{
		this.lobby = lobby;
		lobbyId = index.ToString();
		// The index also picks the icon, so lstIcon needs an entry for every position. The same
		// index becomes lobbyId as text.
		Icon.sprite = lstIcon[index];
		Icon.SetNativeSize();
		itemTitle.text = lobby.lobbyName;
	}

	public Lobby getLobby()
	{
		return lobby;
	}
}
