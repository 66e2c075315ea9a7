/*
 * A reusable download button for one game that reports through UnityEvents instead of opening
 * games itself. Awake runs CheckAvailable, which compares the bundle's current hash with the one
 * saved in PlayerPrefs under GameId, GameIndex and "Downloaded". StartDownload fetches the bundle,
 * and OnDownloadFinishCallback saves the hash and fires DownloadFinishCallback. Progress goes to
 * the fill image and DownloadingCallback. Clicks go to OpenGameCallback, which leaves the choice
 * between playing and downloading to the listeners.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Serializable, so listeners that take the percent (0–100) can be wired in the Inspector.
/// </summary>
[System.Serializable]
public class DownloadingEvent : UnityEvent<int>
{

}

public class GameDownloader : MonoBehaviour
{
    public GameEnum GameId;
    public int GameIndex;
    public Image fillAmountImage;
    public GameObject objBaoTri;
    public UnityEvent OpenGameCallback;
    public UnityEvent DownloadFinishCallback;
    public UnityEvent DownloadErrorCallback;
    public DownloadingEvent DownloadingCallback;

    string assetBundleName;
    string newHash;
    private bool isAvailable = false;
    private bool isDownloading = false;
    private bool isMaintenance = false;

    void Awake()
    {
        CheckAvailable();
    }

    public void CheckAvailable()
    {
        // Tiles that are already available skip the check. assetBundleName is only set here, so
        // StartDownload depends on this having run, which Awake ensures.
        if (!isAvailable)
        {
            SetGrayScale(true);
            assetBundleName = GameHelper.GetGameAssetBundleName(GameId, GameIndex);
            LoadAssetBundle.CheckHashAssetBundle(assetBundleName, HashReturn);
        }
    }

    private void HashReturn(string hash)
    {
        newHash = hash;
        if (PlayerPrefs.HasKey(GameId.ToString() + GameIndex + "Downloaded"))
        {
            string oldHash = PlayerPrefs.GetString(GameId.ToString() + GameIndex + "Downloaded");
            if (oldHash.Equals(hash))
            {
                isAvailable = true;
                if (!isMaintenance)
                {
                    // When the hashes match, the content is shown as playable.
                    SetGrayScale(false);
                }
                // With a matching hash the progress image is hidden, since nothing needs
                // downloading.
                fillAmountImage.gameObject.SetActive(false);
            }
        }
    }

    public void StartDownload()
    {
        isDownloading = true;
        isAvailable = false;
        SetGrayScale(true);

        fillAmountImage.gameObject.SetActive(true);
        // Progress starts from empty on every new download.
        fillAmountImage.fillAmount = 0;

        LoadAssetBundle.DownloadAssetBundle(assetBundleName, OnDownloadFinishCallback, OnDownloadingCallback);
    }

    public void OnDownloadFinishCallback()
    {
        // Without a hash from the check, nothing is saved, and the state and
        // DownloadFinishCallback are left untouched.
        if (string.IsNullOrEmpty(newHash))
        {
            return;
        }

        PlayerPrefs.SetString(GameId.ToString() + GameIndex + "Downloaded", newHash);
        PlayerPrefs.Save();

        isDownloading = false;
        isAvailable = true;
        SetGrayScale(false);
        fillAmountImage.gameObject.SetActive(false);

        if(DownloadFinishCallback != null) {
            DownloadFinishCallback.Invoke();
        }
    }

    public void OnDownloadingCallback(int percent)
    {
        if (fillAmountImage == null)
        {
            return;
        }

        // For example, 45 percent fills 0.45 of the image; the raw percent is passed on to
        // listeners.
        fillAmountImage.fillAmount = percent / 100.0f;
        
        if(DownloadingCallback != null) {
            DownloadingCallback.Invoke(percent);
        }
    }

    public void OnBtnDownloadClicked()
    {
        // Both the local flag and the server's maintenance list block clicks.
        if (IsMaintenance || ServerConfigs.ListGameMaintenance.Contains(GameId))
        {
            return;
        }

        if (ClientConfigs.User != null)
        {
            if(OpenGameCallback != null) {
                OpenGameCallback.Invoke();
            }
        }
        else
        {
            // Confirming the dialog fires DownloadErrorCallback and switches the lobby to its
            // login page. Both happen only when LobbyMainView.Instance exists.
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK_CANCEL, "Thông báo", "Bạn cần phải đăng nhập để chơi.", () => {
                if(LobbyMainView.Instance != null) {
                    if(DownloadErrorCallback != null) {
                        DownloadErrorCallback.Invoke();
                    }
                    LobbyMainView.Instance.GetComponent<UIPage>().ShowOtherPage(LobbyMainView.Instance.loginPage);
                }
            }, null, "Đăng nhập", "Hủy");
            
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
            }
            else
            {
                objBaoTri.SetActive(false);
                // The tile returns to gray only if the bundle is not yet available.
                SetGrayScale(!isAvailable);
            }
        }
    }

    void SetGrayScale(bool setGrayScale)
    {
    }
}
