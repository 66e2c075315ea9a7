/*
 * Handles the lobby buttons for three games whose downloads TopManager runs, using GameDownload
 * tiles only to show state and progress. Each click needs a user. It opens the game if its tile is
 * available, and otherwise starts a download unless one is already running. The done methods call
 * SetDownloadDone on the matching tile. Instance holds the last view that awoke.
 */
using DG.Tweening;
using UnityEngine;

public class LobbyContentView : BaseContentView
{
	public static LobbyContentView Instance;
	public UIPopUp lobbyRoomView;
	public GameDownload GameXDG;
	public GameDownload GamePKM;
	public GameDownload GameTXM;
	[HideInInspector]
	public int MoneyType;

	protected override void AwakeView()
	{
		base.AwakeView();
		Instance = this;
	}

	public override string GetContentTitle()
	{
		return string.Empty;
	}

	public void OnBtnXocDiaClicked()
	{
		if (ClientConfigs.User != null)
		{
			if (GameXDG.IsAvailable)
			{
				ClientConfigs.GameId = "XDG";
				lobbyRoomView.ShowDialog();
			}
			else if (!GameXDG.IsDownloading)
			{
				// Only the flag is set here; progress reaches GameXDG's slider through
				// DownloadingXocDiaCallback.
				GameXDG.IsDownloading = true;
				TopManager.Instance.DownloadXocDia(DownloadingXocDiaCallback);
			}
		}
		else
		{
			LobbyViewManager.Instance.ShowLoginPanel();
		}
	}

	void DownloadingXocDiaCallback(int percent)
	{
		GameXDG.GetSliderProgress().value = percent / 100.0f;
	}
	public void XocDiaDownloadDone()
	{
		GameXDG.SetDownloadDone();
	}

	public void OnBtnTaiXiuClicked()
	{
		if (ClientConfigs.User != null)
		{
			if (GameTXM.IsAvailable)
			{
				TopManager.Instance.ShowGameMiniTaiXiu(DownloadingMiniTaiXiuCallback);
			}
			else if (!GameTXM.IsDownloading)
			{
				GameTXM.IsDownloading = true;
				TopManager.Instance.DownloadMiniTaiXiu(DownloadingMiniTaiXiuCallback, MiniTaiXiuLoadDone);
			}
		}
		else
		{
			LobbyViewManager.Instance.ShowLoginPanel();
		}
	}

	void DownloadingMiniTaiXiuCallback(int percent)
	{
		// A report below 100 for a tile not flagged as downloading first switches the tile into
		// its downloading look. This happens, for example, when ShowGameMiniTaiXiu has to fetch
		// the bundle. A report of 30 then sets the slider to 0.3.
		if(percent < 100 && !GameTXM.IsDownloading)
		{
			GameTXM.SetIsDownloading();
		}
		GameTXM.GetSliderProgress().value = percent / 100.0f;
	}
	public void MiniTaiXiuLoadDone()
	{
		GameTXM.SetDownloadDone();
	}

	public void OnBtnMiniPokerClicked()
	{
		if (ClientConfigs.User != null)
		{
			if (GamePKM.IsAvailable)
			{
				TopManager.Instance.ShowGameMiniPoker(DownloadingMiniPokerCallback);
			}
			else if (!GamePKM.IsDownloading)
			{
				GamePKM.IsDownloading = true;
				TopManager.Instance.DownloadMiniPoker(DownloadingMiniPokerCallback, MiniPokerLoadDone);
			}
		}
		else
		{
			LobbyViewManager.Instance.ShowLoginPanel();
		}
	}

	void DownloadingMiniPokerCallback(int percent)
	{
		if (percent < 100 && !GamePKM.IsDownloading)
		{
			GamePKM.SetIsDownloading();
		}
		GamePKM.GetSliderProgress().value = percent / 100.0f;
	}
	public void MiniPokerLoadDone()
	{
		GamePKM.SetDownloadDone();
	}

}
