/*
 * Displays one VIP level with its target, current amount and progress. Its button reports the
 * level to the owner only when the level is active. A share button posts a link through the
 * Facebook SDK, logging in first when needed. After a successful share it waits for the game
 * connection before showing a confirmation popup.
 */
using System.Collections;
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Entity;
using Facebook.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.XocDia.Views.Lobby.Cash
{
    public class VipItemView : MonoBehaviour, IBindable<Vip>
    {
        public TextMeshProUGUI name;
        public TextMeshProUGUI description;
        public TextMeshProUGUI mucTieu;
        public TextMeshProUGUI gift;
        public VipImageView VipImageView;
        public Slider slider;
        public UnityAction<Vip> action;
        private Vip data;
        public GrayScale btn;

        public void bind(Vip data, int index)
        {
            this.data = data;
            name.text = data.title;
            description.text = data.description;
            mucTieu.text = StringClass.FormatFormMoney(data.money);
            gift.text = StringClass.FormatFormMoney(data.currentMoney);
            // Progress is a percentage. The float cast avoids integer division, so currentMoney 50
            // of money 200 gives 25 rather than 0, and zero progress short-circuits to 0.
            slider.value = (data.currentMoney == 0 ? 0 : ((float) data.currentMoney / data.money * 100));
            VipImageView.ShowVipImage(data.id);
            // Grayed out when the level is inactive, and visible only on the item matching the
            // user's current vip id.
            btn.SetGrayScale(!data.active);

            if (ClientConfigs.User.vip == data.id)
            {
                btn.gameObject.SetActive(true);
            }
            else
            {
                btn.gameObject.SetActive(false);
            }
        }

        public void OnButtonClick()
        {
            // Needs a bound, active level and an action assigned by the parent list.
            if (action != null && data != null && data.active)
            {
                action.Invoke(data);
            }
        }

        public void OnBtnShareClicked()
        {
            DialogManager.ShowLoading(true, false);
            if (FB.IsLoggedIn)
            {
                FBHelper.ShareLink(ClientConfigs.FacebookLink, "Xí ngầu tài phú",
                    "Xí ngầu tài phú, nổ hũ bất ngờ, đời đẹp như mơ, chơi ngay nhận thưởng.", null, ShareCallback);
            }
            else
            {
                // When not logged in, the share happens in HandleLoginSuccess using the
                // GameMessage title and content instead of the inline strings.
                FBHelper.Login(HandleLoginSuccess, HandleLoginError);
            }
        }

        private void HandleLoginSuccess(string accessToken)
        {
            FBHelper.ShareLink(ClientConfigs.FacebookLink, GameMessage.FBShareTitle, GameMessage.FBShareContent, null,
                ShareCallback);
        }

        private void HandleLoginError(string message)
        {
            DialogManager.ShowNotification(message, 0);
        }

        IEnumerator WaitingForConnected(string PostId)
        {
            while (NetworkProcessor.NetWorkState != NetWorkState.CONNECTED)
            {
                yield return new WaitForSeconds(.1f);
            }

            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Thông báo", "Chia sẻ thành công",
                null, null, null, null);
        }

        void ShareCallback(IShareResult result)
        {
            // A cancelled share and a share with an error are both only logged.
            if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
            {
                Debug.Log("ShareLink Error: " + result.Error);
            }
            else
            {
                Debug.Log("ShareLink success!");
                StartCoroutine(WaitingForConnected(result.PostId));
            }
        }
    }
}
