/*
 * One row of the daily mission list: binding writes the mission's name, reward points and progress
 * into the row, and a click on a mission that still has zero progress sends the player to the
 * screen for it. The click picks its action by keywords in the shown title, checking "nạp" before
 * "share" and "mời". The Facebook branch logs in first when needed and shows the invite view only
 * after a successful login, while a failed login shows its message as a notification.
 */
using Assets.Scripts.XocDia.Controllers;
using Facebook.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.XocDia.Views.Lobby.NhiemVu
{
    public class DailyMissionItemView : MonoBehaviour, IBindable<Mission>
    {

        public TextMeshProUGUI title;
        public TextMeshProUGUI point;
        public TextMeshProUGUI resultPoint;
        public Toggle checkbox;
        private Mission mission;



        /// <summary>
        /// Completion means num has reached total; for example num 2 and total 3 give "2/3", an
        /// unchecked box and the inactive title color shared with LifeMissionItemView.
        /// </summary>
        public void bind(Mission data, int index)
        {
            mission = data;
            title.text = data.name;
            point.text = data.point + " điểm";
            resultPoint.text = data.num + "/" + data.total;
            checkbox.isOn = data.num >= data.total;
            bool isActive = data.num >= data.total;
            title.color = isActive ? LifeMissionItemView.activeColor : LifeMissionItemView.deactiveColor;
        }

        public void OnClicked()
        {
            if (title.text.ToLower().Contains("nạp") && mission.num == 0)
            {
                LobbyViewManager.Instance.SetContentActive((int)LobbyViewContentType.ViewContentType.PHUONG_THUC_THANH_TOAN);
            }
            else if (title.text.ToLower().Contains("share") && mission.num == 0)
            {
                ShowPanelInviewFacebook();
            }
            else if (title.text.ToLower().Contains("mời") && mission.num == 0)
            {
                ShowPanelInviewFacebook();
            }
        }

        public void ShowPanelInviewFacebook()
        {
            if (FB.IsLoggedIn)
                TopPanelView.Instance.ShowInviteView();
            else
                FBHelper.Login(HandleLoginSuccess, HandleLoginError);
        }
        private void HandleLoginSuccess(string accessToken)
        {
            TopPanelView.Instance.ShowInviteView();
        }
        private void HandleLoginError(string message)
        {
            DialogManager.ShowNotification(message);
        }

    }
}
