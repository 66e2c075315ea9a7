/*
 * Drives one game tile in the lobby. It decides whether the game's asset bundle is already
 * downloaded, starts and tracks its download, and opens the game once it is ready. Awake asks
 * LoadAssetBundle for the bundle's current hash. HashReturn compares that hash with the one saved
 * in PlayerPrefs at the last finished download, and SetDownloadDone saves the new one. The
 * isAvailable and isMaintenance flags together decide the grayscale and which overlay shows. Slot
 * tiles also subscribe to pot broadcasts while enabled and tween their pot labels toward each new
 * amount.
 */
using DG.Tweening;
using Facebook.Unity;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameDownload : MonoBehaviour
{
	public GameEnum GameId;
	public int GameIndex;
	public GrayScale grayScale;
	public GameObject objDownload;
	public GameObject objBtnDownload;
	public Slider sliderDownload;
	public System.Collections.Generic.List<Text> potValues;
	public Text winRate;
	public Image fillAmountImage;
	public GameObject objBaoTri;
	public GameObject objEffect;
	public Image iconImage;

	string assetBundleName;
	/// <summary>
	/// Hash from the latest check, kept so SetDownloadDone can store it once a download completes;
	/// it stays unset until HashReturn runs.
	/// </summary>
	string newHash;
	private bool isAvailable = false;
	private bool isMaintenance = false;

	void Awake()
	{
		// The tile starts locked and gray, with the download overlay shown. HashReturn unlocks it
		// later if the saved hash still matches.
		IsAvailable = false;

		SetGrayScale(true);

		SetGameEnable(false);

		sliderDownload.value = 0;
		sliderDownload.gameObject.SetActive(false);
		if (fillAmountImage != null)
		{
			fillAmountImage.fillAmount = 0;
		}

		assetBundleName = GameHelper.GetGameAssetBundleName(GameId, GameIndex);

		LoadAssetBundle.CheckHashAssetBundle(assetBundleName, HashReturn);
	}

	private void HashReturn(string hash)
	{
		newHash = hash;
		// The key is the enum name, the index and "Downloaded", e.g. SlotMachine with index 2
		// gives "SlotMachine2Downloaded". With no key or a different hash, the tile stays
		// unavailable and a click downloads again.
		if (PlayerPrefs.HasKey(GameId.ToString() + GameIndex + "Downloaded"))
		{
			string oldHash = PlayerPrefs.GetString(GameId.ToString() + GameIndex + "Downloaded");
			if (oldHash.Equals(hash))
			{
				isAvailable = true;
				// Maintenance keeps the tile gray even when the bundle is current.
				if (!isMaintenance)
				{
					SetGrayScale(false);
				}
				SetGameEnable(true);
			}
		}
	}

	public bool IsAvailable
	{
		get
		{
			return isAvailable;
		}

		set
		{
			isAvailable = value;
		}
	}

	public bool IsDownloading
	{
		get;
		set;
	}

	internal Slider GetSliderProgress()
	{
		return sliderDownload;
	}

	internal void SetDownloadDone()
	{
		// An empty hash is not saved, so the next launch finds no match and asks for a download
		// again. The tile is still unlocked for this session.
		if (!string.IsNullOrEmpty(newHash))
		{
			PlayerPrefs.SetString(GameId.ToString() + GameIndex + "Downloaded", newHash);
			PlayerPrefs.Save();
		}

		IsDownloading = false;
		isAvailable = true;
		SetGrayScale(false);
		SetGameEnable(true);
	}

	public void SetIsDownloading()
	{
		// LobbyContentView's progress callbacks also call this, so on its own it must leave a
		// consistent downloading state: locked, gray, progress shown and download button hidden.
		IsDownloading = true;
		isAvailable = false;
		SetGrayScale(true);
		SetGameEnable(false);

		sliderDownload.gameObject.SetActive(true);
		if (fillAmountImage != null)
		{
			fillAmountImage.gameObject.SetActive(true);
		}
		objBtnDownload.SetActive(false);
	}

	void OnEnable()
	{
		// Every slot tile registers for the same broadcast, so OnHuUpdate filters by game and
		// index. The labels are seeded at once from the cached pot data, or else from a response
		// with three zero amounts so they show 0. The "slo" and "sl3" ids must match that filter.
		if (GameId == GameEnum.SlotMachine)
		{
			BroadcastManager<Assets.Scripts.XocDia.Network.HUX.SLOPot_Response>.BroadcastRegister(OnHuUpdate);

			if (ClientConfigs.PotData == null)
			{
				OnHuUpdate(new Assets.Scripts.XocDia.Network.HUX.SLOPot_Response()
				{
					gameId = "slo",
					subGameId = GameIndex.ToString(),
					money = new long[3]
				});
			}
			else
			{
				var potRes = ClientConfigs.PotData.GetSlotPotById(GameIndex.ToString());
				if (potRes != null)
				{
					OnHuUpdate(potRes);
				}
				else
				{
					OnHuUpdate(new Assets.Scripts.XocDia.Network.HUX.SLOPot_Response()
					{
						gameId = "slo",
						subGameId = GameIndex.ToString(),
						money = new long[3]
					});
				}
			}
		}
		if (GameId == GameEnum.Slot33)
		{
			BroadcastManager<Assets.Scripts.XocDia.Network.HUX.SLOPot_Response>.BroadcastRegister(OnHuUpdate);

			if (ClientConfigs.PotData == null)
			{
				OnHuUpdate(new Assets.Scripts.XocDia.Network.HUX.SLOPot_Response()
				{
					gameId = "sl3",
					subGameId = GameIndex.ToString(),
					money = new long[3]
				});
			}
			else
			{
				var potRes = ClientConfigs.PotData.GetSlot33PotById(GameIndex.ToString());
				if (potRes != null)
				{
					OnHuUpdate(potRes);
				}
				else
				{
					OnHuUpdate(new Assets.Scripts.XocDia.Network.HUX.SLOPot_Response()
					{
						gameId = "sl3",
						subGameId = GameIndex.ToString(),
						money = new long[3]
					});
				}
			}
		}
	}

	void OnDisable()
	{
		if (GameId == GameEnum.SlotMachine || GameId == GameEnum.Slot33)
		{
			// Removes the handler that OnEnable registered, so disabled tiles stop receiving pot
			// updates.
			BroadcastManager<Assets.Scripts.XocDia.Network.HUX.SLOPot_Response>.BroadcastUnRegister(OnHuUpdate);
		}
	}

	void OnHuUpdate(Assets.Scripts.XocDia.Network.HUX.SLOPot_Response response)
	{
		// Accepts only responses whose lower-cased gameId is "slo" for SlotMachine or "sl3" for
		// Slot33, and whose subGameId equals GameIndex as text, e.g. "3" for index 3.
		if ((GameId == GameEnum.SlotMachine && !string.IsNullOrEmpty(response.gameId) && response.gameId.ToLower() == "slo" && response.subGameId.ToLower() == GameIndex.ToString()) ||
			(GameId == GameEnum.Slot33 && !string.IsNullOrEmpty(response.gameId) && response.gameId.ToLower() == "sl3" && response.subGameId.ToLower() == GameIndex.ToString()))
		{
			// Without a winRate label, the pot labels are not updated either.
			if (winRate == null)
			{
				return;
			}

			// Rates under 1 show a fixed text; otherwise the rate gets two decimals, e.g. 12.5
			// gives "Win:\n12.50%".
			if (response.winRate < 1)
			{
				winRate.text = "Win:\n97.69%";
			}
			else
			{
				winRate.text = "Win:\n" + response.winRate.ToString("0.00") + "%";
			}

			// Each label counts from its shown value to the new amount over one second. Dots are
			// stripped before parsing, so "1.250.000" starts at 1250000; a label that does not
			// parse starts at 0. response.money needs at least as many entries as potValues, and
			// index is copied so each tween writes to its own label.
			for (int i = 0; i < potValues.Count; i++)
			{
				int index = i;
				long runner = 0;
				long.TryParse(potValues[i].text.Replace(".", string.Empty), out runner);
				DOTween.To(() => runner, target => runner = target, response.money[i], 1).OnUpdate(() =>
				{
					potValues[index].text = StringClass.FormatFormMoney(runner);
				});
			}
		}
	}

	public void OnProgressValueChange()
    {
        if (fillAmountImage == null)
        {
            return;
        }
        // Below 1 the fill image mirrors the slider, e.g. 0.4 fills 40%; at 1 the image is hidden.
        if (sliderDownload.value < 1)
        {
            fillAmountImage.gameObject.SetActive(true);
            fillAmountImage.fillAmount = sliderDownload.value;
        }
        else
        {
            fillAmountImage.gameObject.SetActive(false);
        }
    }

    public bool IsMaintenance {
		get
		{
			return isMaintenance;
		}
		set
		{
			isMaintenance = value;
			if (isMaintenance)
			{
				objBaoTri.SetActive(true);
				SetGrayScale(true);
				objDownload.SetActive(false);
			}
			else
			{
				// Leaving maintenance restores the look from isAvailable: gray with the download
				// overlay if the bundle is not downloaded, plain without the overlay if it is.
				objBaoTri.SetActive(false);
				SetGrayScale(!isAvailable);
				objDownload.SetActive(!isAvailable);
			}
		}
	}

	void SetGameEnable(bool isEnable)
	{
		// The download overlay is the inverse of enabled. The effect and icon are optional and are
		// skipped when unassigned.
		objDownload.SetActive(!isEnable);
		if (objEffect != null)
		{
			objEffect.SetActive(isEnable);
		}

		if (iconImage != null)
		{
			iconImage.color = new Color(1, 1, 1, isEnable ? 1 / 255f : 1);
		}
	}

	void SetGrayScale(bool setGrayScale)
	{
		if (grayScale != null)
		{
			grayScale.SetGrayScale(setGrayScale);
		}
	}

	public void OnDownloadClicked()
	{
		// Clicks under maintenance are ignored; without a user, only a login notice shows.
		if (isMaintenance)
		{
			return;
		}

		if (ClientConfigs.User != null)
		{
			if (IsAvailable)
			{
				// SlotMachine opens its room selection first; every other game opens directly.
				if (GameId != GameEnum.SlotMachine)
				{
					TopManager.Instance.ShowGameByGameId(GameId, GameIndex);
				}
				else
				{
					LobbyMainView.Instance.ShowGameSlotMachineSelectRoom(GameIndex);
				}
			}
			else if (!IsDownloading)
			{
				SetIsDownloading();

				LoadAssetBundle.DownloadAssetBundle(assetBundleName, DownloadingAssetBundleDone, DownloadingAssetBundleCallback);
			}
		}
		else
		{
			DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", "Bạn cần phải đăng nhập để chơi.");
		}
	}

	void DownloadingAssetBundleCallback(int percent)
	{
		// Maps 0–100 to the slider's 0–1, e.g. 45 gives 0.45.
		GetSliderProgress().value = percent / 100.0f;
	}

	public void DownloadingAssetBundleDone()
	{
		SetDownloadDone();
	}
}
