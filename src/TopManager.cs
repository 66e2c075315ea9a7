using Assets.Scripts.XocDia.Controllers.PushApi;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Hosts what is shown on top of every scene: the mini-games and the shared pop-ups. It is kept
/// across scene loads, so a mini-game stays open over the lobby and the tables. A view is taken
/// from this object's children or the scene, or spawned here the first time it is shown; a game's
/// bundle is downloaded first unless the stored hash says it is on the device.
/// </summary>
public class TopManager : MonoBehaviour
{
    public static TopManager Instance;

    /// <summary>
    /// Shown behind the mini-games while any of them is open.
    /// </summary>
    public GameObject objBackgroundCover;

    private SmsPopUp smsPopUp;
    private QuickCashIn quickCashIn;
    private PopUpGift popUpGift;
    private LoginUpdateDisplayName loginUpdateDisplayName;

    private MiniTaiXiuMainView miniTaiXiuMainView;
    private MiniPokerMainView miniPokerMainView;
    private VQMMMainView vqmmMainView;
    private MariSlotsMainView mariSlotsMainView;
    private SlotsMariHKMainView slotsMariHKMainView;
    private SuperPokerMainView superPokerMainView;
    private LongHoMainView longHoMainView;
    private Slot33MainView slot33MainView;

    /// <summary>
    /// Only the first instance is kept; a copy in a later scene destroys itself.
    /// </summary>
    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        CheckBackgroundCover();
    }

    public SmsPopUp SmsPopUp
    {
        get
        {
            return GetView(ref smsPopUp);
        }
    }

    #region Pop-ups

    public void ShowPopUpGift(GiftPush gift)
    {
        PopUpGift view = GetView(ref popUpGift);
        view.SetupData(gift);
        view.transform.SetAsLastSibling();
        view.ShowDialog();
    }

    /// <summary>
    /// updatedCallback runs once the new display name is accepted by the server.
    /// </summary>
    public void ShowPopUpUpdateName(UnityAction updatedCallback)
    {
        LoginUpdateDisplayName view = GetView(ref loginUpdateDisplayName);
        view.ClearDisplayName();
        view.transform.SetAsLastSibling();
        view.ShowDialog(updatedCallback);
    }

    public void ShowQuickCashIn()
    {
        QuickCashIn view = GetView(ref quickCashIn);
        view.transform.SetAsLastSibling();
        view.ShowDialog();
    }

    public void ShowPotEffect(int value)
    {
        TopEffect.ShowPotEffect(value);
    }

    #endregion

    #region Show games

    /// <summary>
    /// The Tai Xiu controller keeps running once spawned; showing the game opens its panel.
    /// </summary>
    public void ShowGameMiniTaiXiu(UnityAction<int> downloadingCallback = null)
    {
        LoadGame(GameEnum.TaiXiu, 0, downloadingCallback, false, delegate
        {
            MiniTaiXiuMainView view = GetView(ref miniTaiXiuMainView);
            view.transform.SetAsLastSibling();
            view.gameObject.SetActive(true);
            if (view.taiXiuMiniView != null)
            {
                view.taiXiuMiniView.gameObject.SetActive(true);
                view.taiXiuMiniView.transform.SetAsLastSibling();
            }
        });
    }

    public void HideTaiXiuMini()
    {
        if (this == null)
        {
            return;
        }
        if (miniTaiXiuMainView != null && miniTaiXiuMainView.taiXiuMiniView != null)
        {
            miniTaiXiuMainView.taiXiuMiniView.gameObject.SetActive(false);
        }
        if (TaiXiuMiniView.Instance != null)
        {
            TaiXiuMiniView.Instance.gameObject.SetActive(false);
        }
    }

    public void ShowGameMiniPoker(UnityAction<int> downloadingCallback = null)
    {
        LoadGame(GameEnum.PokerMini, 0, downloadingCallback, false, delegate
        {
            OpenGame(GetView(ref miniPokerMainView), GameEnum.PokerMini);
        });
    }

    public void ShowGameVQMM()
    {
        LoadGame(GameEnum.VQMM, 0, null, false, delegate
        {
            OpenGame(GetView(ref vqmmMainView), GameEnum.VQMM);
        });
    }

    public void ShowGameSlotsMari(UnityAction<int> downloadingCallback)
    {
        LoadGame(GameEnum.SlotsMari, 0, downloadingCallback, false, delegate
        {
            OpenGame(GetView(ref mariSlotsMainView), GameEnum.SlotsMari);
        });
    }

    public void ShowGameSlotsMariHK(UnityAction<int> downloadingCallback)
    {
        LoadGame(GameEnum.SlotsHK, 0, downloadingCallback, false, delegate
        {
            OpenGame(GetView(ref slotsMariHKMainView), GameEnum.SlotsHK);
        });
    }

    /// <summary>
    /// One view plays every slot 33 machine; it is told which one to enter.
    /// </summary>
    public void ShowGameSlot33(int index, UnityAction<int, int> downloadingCallback = null)
    {
        LoadGame(GameEnum.Slot33, index, WithIndex(downloadingCallback, index), false, delegate
        {
            Slot33MainView view = GetView(ref slot33MainView);
            view.gameEnum = GameEnum.Slot33;
            view.transform.SetAsLastSibling();
            view.ShowGame(index);
            SelectMiniGame(GameEnum.Slot33, index);
            CheckBackgroundCover();
        });
    }

    /// <summary>
    /// A slot machine is a scene of its own. When that scene is already open the game is resumed
    /// by CallAllGameReconnect, so nothing is loaded.
    /// </summary>
    public void ShowGameSlotMachine(int index)
    {
        string sceneName = "SlotMachine" + index;
        if (SceneManager.GetActiveScene().name == sceneName)
        {
            return;
        }
        LoadAssetBundle.LoadScene(GameHelper.GetGameAssetBundleName(GameEnum.SlotMachine, index), sceneName);
    }

    public void ShowGameByGameId(GameEnum game, int index)
    {
        switch (game)
        {
            case GameEnum.XocDia:
                // Xoc Dia starts from the room list of the lobby.
                ClientConfigs.GameId = "XDG";
                if (LobbyMainView.Instance != null)
                {
                    LobbyMainView.Instance.lobbyRoomView.ShowDialog();
                }
                else if (LobbyContentView.Instance != null)
                {
                    LobbyContentView.Instance.lobbyRoomView.ShowDialog();
                }
                break;
            case GameEnum.TaiXiu:
                ShowGameMiniTaiXiu();
                break;
            case GameEnum.PokerMini:
                ShowGameMiniPoker();
                break;
            case GameEnum.VQMM:
                ShowGameVQMM();
                break;
            case GameEnum.PokerLongHo:
                LoadGame(GameEnum.PokerLongHo, 0, null, false, delegate
                {
                    OpenGame(GetView(ref longHoMainView), GameEnum.PokerLongHo);
                });
                break;
            case GameEnum.SuperPoker:
                LoadGame(GameEnum.SuperPoker, 0, null, false, delegate
                {
                    OpenGame(GetView(ref superPokerMainView), GameEnum.SuperPoker);
                });
                break;
            case GameEnum.SlotsMari:
                ShowGameSlotsMari(null);
                break;
            case GameEnum.SlotsHK:
                ShowGameSlotsMariHK(null);
                break;
            case GameEnum.SlotMachine:
                if (LobbyMainView.Instance != null)
                {
                    LobbyMainView.Instance.ShowGameSlotMachineSelectRoom(index);
                }
                else
                {
                    ShowGameSlotMachine(index);
                }
                break;
            case GameEnum.Slot33:
                ShowGameSlot33(index);
                break;
            case GameEnum.DogRacing:
                LoadAssetBundle.LoadScene(GameHelper.GetGameAssetBundleName(GameEnum.DogRacing), "DogRacing");
                break;
        }
    }

    #endregion

    #region Download games

    /// <summary>
    /// No finish callback is passed, so the Xoc Dia tiles of both lobbies are told directly.
    /// </summary>
    public void DownloadXocDia(UnityAction<int> downloadingCallback)
    {
        LoadGame(GameEnum.XocDia, 0, downloadingCallback, true, delegate
        {
            if (LobbyMainView.Instance != null)
            {
                LobbyMainView.Instance.XocDiaDownloadDone();
            }
            if (LobbyContentView.Instance != null)
            {
                LobbyContentView.Instance.XocDiaDownloadDone();
            }
        });
    }

    public void DownloadMiniTaiXiu(UnityAction<int> downloadingCallback, UnityAction loadDone)
    {
        LoadGame(GameEnum.TaiXiu, 0, downloadingCallback, true, loadDone);
    }

    public void DownloadMiniPoker(UnityAction<int> downloadingCallback, UnityAction loadDone)
    {
        LoadGame(GameEnum.PokerMini, 0, downloadingCallback, true, loadDone);
    }

    public void DownloadVQMM(UnityAction<int> downloadingCallback, UnityAction loadDone)
    {
        LoadGame(GameEnum.VQMM, 0, downloadingCallback, true, loadDone);
    }

    public void DownloadSlotsMari(UnityAction<int> downloadingCallback, UnityAction loadDone)
    {
        LoadGame(GameEnum.SlotsMari, 0, downloadingCallback, true, loadDone);
    }

    public void DownloadSlotsMariHK(UnityAction<int> downloadingCallback, UnityAction loadDone)
    {
        LoadGame(GameEnum.SlotsHK, 0, downloadingCallback, true, loadDone);
    }

    /// <summary>
    /// Progress is reported as (percent, index) and the finish as (index).
    /// </summary>
    public void DownloadSlotMachine(int index, UnityAction<int, int> downloadingCallback, UnityAction<int> loadDone)
    {
        LoadGame(GameEnum.SlotMachine, index, WithIndex(downloadingCallback, index), true, delegate
        {
            if (loadDone != null)
            {
                loadDone(index);
            }
        });
    }

    public void DownloadSlot33(int index, UnityAction<int, int> downloadingCallback, UnityAction<int> loadDone)
    {
        LoadGame(GameEnum.Slot33, index, WithIndex(downloadingCallback, index), true, delegate
        {
            if (loadDone != null)
            {
                loadDone(index);
            }
        });
    }

    #endregion

    #region Closing games

    public void RemoveSlotMari()
    {
        if (this != null && mariSlotsMainView != null)
        {
            Destroy(mariSlotsMainView.gameObject);
        }
        mariSlotsMainView = null;
    }

    public void RemoveSlotMariHK()
    {
        if (this != null && slotsMariHKMainView != null)
        {
            Destroy(slotsMariHKMainView.gameObject);
        }
        slotsMariHKMainView = null;
    }

    /// <summary>
    /// The chosen mini-game is drawn on top without its cover; the other open ones get their cover.
    /// </summary>
    public void SelectMiniGame(GameEnum game, int index)
    {
        if (this == null)
        {
            return;
        }
        foreach (MiniGameSelect miniGame in GetComponentsInChildren<MiniGameSelect>())
        {
            if (miniGame.gameEnum == game)
            {
                miniGame.SelectedThisMiniGame();
            }
            else
            {
                miniGame.OnDeSelectedClicked();
            }
        }
    }

    /// <summary>
    /// After a mini-game closes, the top-most one still open becomes the selected one.
    /// </summary>
    public void CheckActiveOtherMiniGame()
    {
        if (this == null)
        {
            return;
        }
        MiniGameSelect top = null;
        foreach (MiniGameSelect miniGame in GetComponentsInChildren<MiniGameSelect>())
        {
            if (top == null || miniGame.transform.GetSiblingIndex() > top.transform.GetSiblingIndex())
            {
                top = miniGame;
            }
        }
        if (top != null)
        {
            top.SelectedThisMiniGame();
        }
        CheckBackgroundCover();
    }

    public void CheckBackgroundCover()
    {
        if (this == null || objBackgroundCover == null)
        {
            return;
        }
        objBackgroundCover.SetActive(GetComponentsInChildren<MiniGameSelect>().Length > 0);
    }

    /// <summary>
    /// After the session is restored every open game asks the server for its room again.
    /// </summary>
    public void CallAllGameReconnect()
    {
        foreach (MiniTaiXiuMainView view in FindObjectsOfType<MiniTaiXiuMainView>())
        {
            view.CallReconnect();
        }
        foreach (MiniPokerMainView view in FindObjectsOfType<MiniPokerMainView>())
        {
            view.CallReconnect();
        }
        foreach (VQMMMainView view in FindObjectsOfType<VQMMMainView>())
        {
            view.CallReconnect();
        }
        foreach (MariSlotsMainView view in FindObjectsOfType<MariSlotsMainView>())
        {
            view.CallReconnect();
        }
        foreach (SlotsMariHKMainView view in FindObjectsOfType<SlotsMariHKMainView>())
        {
            view.CallReconnect();
        }
        foreach (SuperPokerMainView view in FindObjectsOfType<SuperPokerMainView>())
        {
            view.CallReconnect();
        }
        foreach (LongHoMainView view in FindObjectsOfType<LongHoMainView>())
        {
            view.CallReconnect();
        }
        foreach (Slot33MainView view in FindObjectsOfType<Slot33MainView>())
        {
            view.CallReconnect();
        }
        foreach (SlotMachineMainView view in FindObjectsOfType<SlotMachineMainView>())
        {
            view.CallReconnect();
        }
    }

    #endregion

    /// <summary>
    /// Shows a game that is on the device at once. Otherwise, or when forced, its bundle is
    /// downloaded with progress 0..100 and its hash stored as "(GameEnum)(index)Downloaded", the key
    /// the lobby tiles read.
    /// </summary>
    private void LoadGame(GameEnum game, int index, UnityAction<int> downloadingCallback, bool forceDownload, UnityAction loadDone)
    {
        string bundleName = GameHelper.GetGameAssetBundleName(game, index);
        string key = game.ToString() + index + "Downloaded";
        LoadAssetBundle.CheckHashAssetBundle(bundleName, delegate(string hash)
        {
            if (!forceDownload && !string.IsNullOrEmpty(hash) && PlayerPrefs.GetString(key, string.Empty) == hash)
            {
                if (loadDone != null)
                {
                    loadDone();
                }
                return;
            }
            LoadAssetBundle.DownloadAssetBundle(bundleName, delegate
            {
                if (!string.IsNullOrEmpty(hash))
                {
                    PlayerPrefs.SetString(key, hash);
                    PlayerPrefs.Save();
                }
                if (loadDone != null)
                {
                    loadDone();
                }
            }, downloadingCallback);
        });
    }

    private static UnityAction<int> WithIndex(UnityAction<int, int> downloadingCallback, int index)
    {
        if (downloadingCallback == null)
        {
            return null;
        }
        return delegate(int percent) { downloadingCallback(percent, index); };
    }

    /// <summary>
    /// A popup opens with its tween, a page slides in and any other view is activated; an open game
    /// is only brought to the front.
    /// </summary>
    private void OpenGame(Component view, GameEnum game)
    {
        view.transform.SetAsLastSibling();
        MiniGameSelect miniGame = view as MiniGameSelect;
        if (miniGame != null)
        {
            miniGame.gameEnum = game;
        }
        if (!view.gameObject.activeSelf)
        {
            UIPopUp popUp = view as UIPopUp;
            UIPage page = view as UIPage;
            if (popUp != null)
            {
                popUp.ShowDialog();
            }
            else if (page != null)
            {
                page.ShowPage();
            }
            else
            {
                view.gameObject.SetActive(true);
            }
        }
        if (miniGame != null)
        {
            SelectMiniGame(game, 0);
        }
        CheckBackgroundCover();
    }

    /// <summary>
    /// The kept view, else one under this object or in the scene (inactive ones only here), else a
    /// new one spawned inactive under this object.
    /// </summary>
    private T GetView<T>(ref T view) where T : Component
    {
        if (IsMissing(view))
        {
            view = GetComponentInChildren<T>(true);
        }
        if (IsMissing(view))
        {
            view = FindObjectOfType<T>();
        }
        if (IsMissing(view))
        {
            view = Spawn<T>(typeof(T).Name);
        }
        return view;
    }

    private T Spawn<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(transform, false);
        return go.AddComponent<T>();
    }

    private static bool IsMissing(Component view)
    {
        return view == null;
    }
}
