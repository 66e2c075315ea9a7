/*
 * Loads the user's invitable Facebook friends into a recycling scroll list, filters them by a
 * search box and tracks which friends are selected. Invite sends a request to the selected friends
 * in the current filtered list, and share posts a link. After either succeeds, a coroutine waits
 * for the game server connection and then calls facebookApi with a command number. The response
 * shows a notice and updates the matching daily mission if that view is open.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Api.Mis;
using Assets.Scripts.XocDia.Controllers.PushApi;
using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;

public class UserInviteView : UIPopUp
{
    public static UserInviteView Instance;
    public Toggle cbxSelectAll;
    public Transform gridContent;
    public UnityEngine.UI.LoopVerticalScrollRect scrollPlayer;
    public InputField txtSearch;
    private FacebookApi facebookApi;
    /// <summary>
    /// Set to 0 for a share and 1 for an invite; FacebookApiResponse uses it to pick which mission
    /// to update.
    /// </summary>
    private int fbCommand = 0;
    /// <summary>
    /// This is the list the scroll shows. After loading it is the same list as lstAllFriends, and a
    /// search replaces it with a subset of the same friend objects, so selection flags survive a
    /// change of search.
    /// </summary>
    private List<FBHelper.FacebookInvitableFriend> lstFriendsFilter = new List<FBHelper.FacebookInvitableFriend>();
    private List<FBHelper.FacebookInvitableFriend> lstAllFriends = new List<FBHelper.FacebookInvitableFriend>();

    /// <summary>
    /// Message shown by FacebookApiResponse, set just before each request.
    /// </summary>
    private string fbContent = string.Empty;

    void Awake()
    {
        Instance = this;
        facebookApi = new FacebookApi();
        // Responses from facebookApi come back through FacebookApiResponse.
        facebookApi.attachViewBase(this);
        facebookApi.handler = FacebookApiResponse;
    }

    void Start()
    {
        StartCoroutine(LoadFBFriends());
    }

    private void OnEnable()
    {
        // The listener is added on enable and removed on disable, so reopening the popup does not
        // stack handlers.
        cbxSelectAll.onValueChanged.AddListener(OnSelectedChange);
    }

    private void OnDisable()
    {
        cbxSelectAll.onValueChanged.RemoveListener(OnSelectedChange);
    }

    void OnSelectedChange(bool isSelected)
    {
        // Only friends in the filtered list change, and friends hidden by the search keep their
        // flag. Existing cells under gridContent also receive the value by SendMessage.
        for (int i = 0; i < lstFriendsFilter.Count; i++)
        {
            lstFriendsFilter[i].isSelected = isSelected;
        }

        Debug.LogError("Set All Selected " + isSelected);
        for (int i = 0; i < gridContent.childCount; i++)
        {
            gridContent.GetChild(i).SendMessage("OnMessage_SetSelected", isSelected);
        }
    }

    public FBHelper.FacebookInvitableFriend GetDataIndex(int index)
    {
        // There is no range check here, unlike SetItemSelected, which ignores out-of-range
        // indexes.
        return lstFriendsFilter[index];
    }

    public void SetItemSelected(int index, bool isSelected)
    {
        if (index >= 0 && index < lstFriendsFilter.Count)
        {
            lstFriendsFilter[index].isSelected = isSelected;
        }
    }

    IEnumerator LoadFBFriends()
    {
        // Loading starts one frame after Start.
        yield return null;
        FBHelper.LoadInvitableFriends(OnGetFBFriendSuccess);
    }

    void OnGetFBFriendSuccess(bool success, List<FBHelper.FacebookInvitableFriend> lstFriend)
    {
        if (success)
        {
            txtSearch.text = string.Empty;
            lstAllFriends = lstFriend;
            lstFriendsFilter = lstFriend;
            // The scroll stays disabled until the count is known, then shows one cell per friend.
            scrollPlayer.totalCount = lstFriend.Count;
            scrollPlayer.enabled = true;
        }
        else
        {
            // show popup 
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Error", "Lỗi khi lấy danh sách hảo hữu trên facebook");
        }
    }

    public void OnBtnShareClicked()
    {
        DialogManager.ShowLoading(true);
        FBHelper.ShareLink(ClientConfigs.FacebookLink, GameMessage.FBShareTitle, GameMessage.FBShareFriend, null, ShareCallback);
    }

    void ShareCallback(IShareResult result)
    {
        // Cancelled or failed shares only log, and no follow-up request is sent.
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else
        {
            // chia sẻ thành công => gọi api nhận thưởng
            Debug.Log("ShareLink success!");
            StartCoroutine(WaitingForConnected(result.PostId));
        }
    }

    IEnumerator WaitingForConnected(string PostId)
    {
        // Polls every 0.1 s until the game connection reports CONNECTED before sending the
        // request.
        while (NetworkProcessor.NetWorkState != NetWorkState.CONNECTED)
        {
            yield return new WaitForSeconds(0.1f);
        }

        fbContent = "Chia sẻ thành công";
        fbCommand = 0;
        facebookApi.sendRequest(0);
    }

    public void OnBtnInviteClicked()
    {
        DialogManager.ShowLoading(true);
        List<string> toId = new List<string>();
        // Only selected friends in the current filtered list are invited, so a selected friend
        // hidden by the search is left out.
        for (int i = 0; i < lstFriendsFilter.Count; i++)
        {
            if (lstFriendsFilter[i].isSelected)
            {
                toId.Add(lstFriendsFilter[i].Id);
            }
        }

        FBHelper.InviteFBFriend("Come play this great game!", toId, InviteCallback);
    }

    void InviteCallback(IAppRequestResult result)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Invite Error: " + result.Error);
        }
        else
        {
            // Recipients are read from the result rather than from the selection.
            var toIds = result.To.ToList();

            Debug.Log("Invite success!");
            StartCoroutine(WaitingForConnected(toIds, result.RequestID));
        }
    }

    IEnumerator WaitingForConnected(List<string> toId, string requestId)
    {
        while (NetworkProcessor.NetWorkState != NetWorkState.CONNECTED)
        {
            yield return new WaitForSeconds(0.1f);
        }

        fbContent = "Mời chơi thành công";
        fbCommand = 1;
        facebookApi.sendRequest(1);
    }

    void FacebookApiResponse(OkResponse response)
    {
        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", fbContent);
        if (MissionDailyContentView.Instance != null && MissionDailyContentView.Instance.gameObject.activeSelf)
        {
            if (fbCommand == 0)
            {
               MissionDailyContentView.Instance.UpdateFBShare();
            }
            else if (fbCommand == 1)
            {
               MissionDailyContentView.Instance.UpdateFBInvite();
            }
        }
    }

    public void OnTextSearchChange()
    {
        if (txtSearch.text == string.Empty)
        {
            lstFriendsFilter = lstAllFriends;
        }
        else
        {
            // Matches the Facebook name against the full list by case-insensitive substring, while
            // empty text restores everything. RefillCells then redraws the scroll with the new
            // count.
            lstFriendsFilter = lstAllFriends.FindAll(x => x.FacebookName.ToLower().Contains(txtSearch.text.ToLower()));
        }
        scrollPlayer.totalCount = lstFriendsFilter.Count;
        scrollPlayer.RefillCells();
    }
}
