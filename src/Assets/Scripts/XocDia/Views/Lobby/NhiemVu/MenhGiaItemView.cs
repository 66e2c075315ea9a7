/*
 * Shows one MenhGia as "money->value Ring", using FormatMoney for money and FormatFormMoney for
 * value; the text component sits on the same object and is fetched in Awake.
 */
using Assets.Scripts.XocDia.Controllers;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.XocDia.Views.Lobby.NhiemVu
{
    public class MenhGiaItemView : MonoBehaviour, IBindable<MenhGia>
    {

        private TextMeshProUGUI title;

        void Awake()
        {
            title = this.gameObject.GetComponent<TextMeshProUGUI>();
        }

        public void bind(MenhGia data, int index)
        {
            title.text = StringClass.FormatMoney(data.money) + "->" + StringClass.FormatFormMoney(data.value) + " Ring";
        }
    }
}
