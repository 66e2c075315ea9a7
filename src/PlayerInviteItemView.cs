/*
 * Shows one invitable friend in a scrolling invite list and keeps its toggle in step with the
 * selection held by UserInviteView. The toggle listener is added on enable and removed on disable,
 * and every toggle change is reported back with this row's index.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInviteItemView : MonoBehaviour
{
    public Toggle thisToggle;
    public RawImage Avatar;
    public Text txtName;
    private int index;

    internal void UpdatePlayer(FBHelper.FacebookInvitableFriend userData)
    {
        Avatar.gameObject.SetActive(false);
        StartCoroutine(ImageLoader.HTTPLoadAvatarImage(Avatar, userData.PictureLink));
        txtName.text = userData.FacebookName;
        // Setting isOn raises onValueChanged when the value differs, which reports back to
        // UserInviteView. OnMessage_ScrollCellIndex sets index before calling here, so that report
        // goes to the right row.
        thisToggle.isOn = userData.isSelected;
    }

    internal void UpdatePlayerTest(TestFB userData)
    {
        StartCoroutine(ImageLoader.HTTPLoadAvatarImage(Avatar, userData.picture.data.url));
        txtName.text = userData.name;
    }


    private void OnEnable()
    {
        thisToggle.onValueChanged.AddListener(OnSelectedChange);
    }

    private void OnDisable()
    {
        thisToggle.onValueChanged.RemoveListener(OnSelectedChange);
    }

    void OnSelectedChange(bool selected)
    {
        UserInviteView.Instance.SetItemSelected(index, selected);
    }

    /// <summary>
    /// Sets the toggle directly; while the item is enabled, this change is also reported back
    /// through OnSelectedChange like any other.
    /// </summary>
    void OnMessage_SetSelected(bool selected)
    {
        thisToggle.isOn = selected;

    }

    internal void OnMessage_ScrollCellIndex(int index)
    {
        this.index = index;
        FBHelper.FacebookInvitableFriend userData = UserInviteView.Instance.GetDataIndex(index);
        UpdatePlayer(userData);
    }
}
