/*
 * Mini-game launcher popup that either hands the choice to the lobby or opens and downloads the
 * games itself. When LobbyContentView.Instance exists, a button forwards to it and closes this
 * dialog. Otherwise the game opens through TopManager if its GameDownload is available, or a
 * single download starts, guarded by IsDownloading. TopManager reports progress through the
 * Downloading callbacks, which drive the entry's slider, and completion through the LoadDone
 * methods.
 */
using UnityEngine;
using UnityEngine.UI;
public class MiniGameView : UIPopUp
{

    public static MiniGameView Instance;

    public GameDownload GamePKM, GameTXM, GameVQMM, GamePKLH;

    protected override void AwakeView()
    {
        base.AwakeView();
        Instance = this;

    }

    public void OnBtnPokerClicked()
    {
        if (LobbyContentView.Instance != null)
        {
            LobbyContentView.Instance.OnBtnMiniPokerClicked();
            HideDialog();
        }
        else
        {
            if (GamePKM.IsAvailable)
            {
                TopManager.Instance.ShowGameMiniPoker(DownloadingMiniPokerCallback);
            }
            else
            {
                if (!GamePKM.IsDownloading)
                {
                    // The flag is raised before the call so a second tap during the download does
                    // not start another one.
                    GamePKM.IsDownloading = true;
                    TopManager.Instance.DownloadMiniPoker(DownloadingMiniPokerCallback, MiniPokerLoadDone);
                }
            }
        }
    }

    /// <summary>
    /// Percent becomes a 0–1 slider value, e.g. 45 gives 0.45; a report below 100 while the flag is
    /// down switches the entry into its downloading state.
    /// </summary>
    void DownloadingMiniPokerCallback(int percent)
    {
        if (percent < 100 && !GamePKM.IsDownloading)
        {
            GamePKM.SetIsDownloading();
        }
        GamePKM.GetSliderProgress().value = (float)percent / 100;
    }

    public void MiniPokerLoadDone()
    {
        GamePKM.SetDownloadDone();
    }

    public void OnBtnTaiXiuClicked()
    {
        if (LobbyContentView.Instance != null)
        {
            LobbyContentView.Instance.OnBtnTaiXiuClicked();
            HideDialog();
        }
        else
        {
            if (GameTXM.IsAvailable)
            {
                TopManager.Instance.ShowGameMiniTaiXiu(DownloadingMiniTaiXiuCallback);
            }
            else
            {
                if (!GameTXM.IsDownloading)
                {
                    GameTXM.IsDownloading = true;
                    TopManager.Instance.DownloadMiniTaiXiu(DownloadingMiniTaiXiuCallback, MiniTaiXiuLoadDone);
                }
            }
        }
    }

    void DownloadingMiniTaiXiuCallback(int percent)
    {
        if (percent < 100 && !GameTXM.IsDownloading)
        {
            GameTXM.SetIsDownloading();
        }
        GameTXM.GetSliderProgress().value = (float)percent / 100;
    }

    public void MiniTaiXiuLoadDone()
    {
        GameTXM.SetDownloadDone();
    }

    public void OnBtnVQMMClicked()
    {
    }
    void DownloadingVQMMCallback(int percent)
    {
        if (percent < 100 && !GameVQMM.IsDownloading)
        {
            GameVQMM.SetIsDownloading();
        }
        GameVQMM.GetSliderProgress().value = (float)percent / 100;
    }

    public void VQMMLoadDone()
    {
        GameVQMM.SetDownloadDone();
    }
}
