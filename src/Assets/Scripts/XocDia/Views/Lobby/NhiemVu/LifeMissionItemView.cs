/*
 * One lifetime mission row: bind shows the description, either a progress count or a check mark,
 * the claim button's grayscale state, and up to three reward rows found by gift type. Nhan hands
 * the row's data to callback, which LifeMissionContentView sets, and UpdateActive lets that view
 * refresh the button after a confirmation. The two static colors are also used by
 * DailyMissionItemView for its titles.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.XocDia.Controllers;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Views.Lobby.NhiemVu
{
    public class LifeMissionItemView : MonoBehaviour, IBindable<LifeMissionDataItem>
    {
        /// <summary>
        /// Completed titles use this dark red, unfinished ones the white below.
        /// </summary>
        public static readonly Color activeColor = new Color(165 / 255f, 6 / 255f, 3 / 255f, 1);
        public static readonly Color deactiveColor = new Color(255 / 255f, 255 / 255f, 255 / 255f, 1);
        public TextMeshProUGUI title;
        public Toggle checkBox;
        public TextMeshProUGUI tvMoney;
        public TextMeshProUGUI tvMoneyK;
        public Text tvPoint;
        public TextMeshProUGUI tvBonus;
        public GameObject moneyObj;
        public GameObject moneyKObj;
        public GameObject bonusObj;
        public GrayScale btnNhan;
        private LifeMissionDataItem data;
        public UnityAction<LifeMissionDataItem> callback;

        public LifeMissionDataItem getData()
        {
            return data;
        }

        /// <summary>
        /// The index is treated as a gift type code, so 0, 1 and 2 show the money, MoneyK and bonus
        /// descriptions; a missing type shows nothing.
        /// </summary>
        public void ShowToolTip(int index)
        {
            GiftItem item = this.data.getGiftItem(index);
            if (item != null)
            {
                DialogManager.ShowTooltip(this.data.getGiftItem(index).description);
            }
        }

        public void HideToolTip()
        {
            DialogManager.HideTooltip();
        }

        /// <summary>
        /// Claims only when data is bound, its status is still false and a callback is set.
        /// </summary>
        public void Nhan()
        {
            if (data != null && !data.status && callback != null)
            {
                callback(data);
            }
        }

        public void bind(LifeMissionDataItem data, int index)
        {
            this.data = data;
            title.text = data.description;
            // Grayscale is on while the mission is not active; UpdateActive applies the same rule.
            btnNhan.SetGrayScale(!data.active);
            // point below num means unfinished: point 3 and num 5 show "3/5" with the white title,
            // while point 5 and num 5 show the checked box and the red title.
            if (data.point < data.num)
            {
                tvPoint.text = data.point + "/" + data.num;
                checkBox.gameObject.SetActive(false);
                tvPoint.gameObject.SetActive(true);
                title.color = deactiveColor;
            }
            else
            {
                checkBox.gameObject.SetActive(true);
                checkBox.isOn = true;
                tvPoint.gameObject.SetActive(false);
                title.color = activeColor;
            }


            GiftItem giftMoney = data.getGiftItem(LifeMissionDataItem.MONEY);
            if (giftMoney != null)
            {
                moneyObj.SetActive(true);
                tvMoney.text = StringClass.FormatFormMoney(giftMoney.value);
            }
            else
            {
                moneyObj.SetActive(false);
            }

            GiftItem giftMoneyK = data.getGiftItem(LifeMissionDataItem.MONEYK);
            if (giftMoneyK != null)
            {
                // The MoneyK row also needs the server's money_k flag, so a gift of that type can
                // exist yet stay hidden.
                moneyKObj.SetActive(ServerConfigs.ActiveConfig.money_k);
                tvMoneyK.text = StringClass.FormatFormMoney(giftMoneyK.value);
            }
            else
            {
                moneyKObj.SetActive(false);
            }

            GiftItem giftBonus = data.getGiftItem(LifeMissionDataItem.BONUS);
            if (giftBonus != null)
            {
                bonusObj.SetActive(true);
                tvBonus.text = StringClass.FormatFormMoney(giftBonus.value);
            }
            else
            {
                bonusObj.SetActive(false);
            }
        }

        public void UpdateActive(bool responseActive)
        {
            btnNhan.SetGrayScale(!responseActive);
        }
    }
}
