/*
 * Gift view that shows the value through StringClass.FormatFormMoney; Awake takes the first
 * TextMeshProUGUI in its hierarchy, so bind relies on Awake having run.
 */
using Assets.Scripts.XocDia.Controllers;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.XocDia.Views.Lobby.NhiemVu.Gifts
{
    public class MoneyGiftItemView : MonoBehaviour, IBindable<Gift>
    {
        protected TextMeshProUGUI title;

        void Awake()
        {
            title = this.gameObject.GetComponentInChildren<TextMeshProUGUI>();
        }

        public virtual void bind(Gift data, int index)
        {
            title.text = StringClass.FormatFormMoney(data.value);
        }
    }
}
