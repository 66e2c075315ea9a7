/*
 * Avatar picker page. OnEnable turns the stored avatar name into a toggle index, and the toggles
 * report changes through OnAvatarChange. The accept button sends the new name, and the stored
 * avatar is updated only after the server's OK response.
 */
using UnityEngine;

using System.Collections.Generic;
using UnityEngine.UI;
using Assets.Scripts.XocDia.Controllers.Api.INF;

using Assets.Scripts.XocDia.Network;
using Assets.Scripts.XocDia.Network.INF;
using Assets.Scripts.XocDia.Controllers.Login_Scene;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers;

public class ChangeUserAvatar : UIPage
{
    public UIPage objUserInfo;

    public List<Toggle> lstAvatarToggle;

    int avatarIndex;

    UpdateInfoApi updateInfoApi;

    void Awake()
    {
        updateInfoApi = new UpdateInfoApi();
        updateInfoApi.attachViewBase(this);
        updateInfoApi.handler = UpdateResponse;
    }

    void UpdateResponse(OkResponse response)
    {
        // Names use a 1-based, two-digit suffix: index 4 gives "avatar_05", index 11 gives
        // "avatar_12".
        ClientConfigs.User.avatar = "avatar_" + (avatarIndex + 1).ToString("00");

        Broadcast.UpdateUserAvatar();
        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", "Đổi ảnh đại diện thành công", delegate
        {
            BackPage();
        });
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        var avatar = ClientConfigs.User.avatar;
        if (!string.IsNullOrEmpty(avatar) && avatar.StartsWith("avatar_"))
        {
            var number = avatar.Replace("avatar_", string.Empty);
            // Reverse of the naming rule: "avatar_05" gives index 4; an empty name or one without
            // the prefix selects the first toggle.
            avatarIndex = int.Parse(number) - 1;
        }
        else
        {
            avatarIndex = 0;
        }

        Debug.LogError("avatarIndex: " + avatarIndex);

        lstAvatarToggle[avatarIndex].isOn = true;
    }

    public void OnAvatarChange(int index)
    {
        avatarIndex = index;
    }

    public void OnAcceptAvatarChange()
    {
        var updateInfo = new INF2_Request();
        updateInfo.avatar = "avatar_" + (avatarIndex + 1).ToString("00");

        updateInfoApi.sendRequest(updateInfo);
    }
}
