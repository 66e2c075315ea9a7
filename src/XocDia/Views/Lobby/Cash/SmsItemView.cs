/*
 * Shows one SMS option: the Ring amount, using kimVip when the user's vip is above 0 and kim
 * otherwise, and its price with a VND suffix.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.CRT;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace XocDia.Views.Lobby.Cash
{
    public class SmsItemView : MonoBehaviour, IBindable<SmsType>
    {
        public TextMeshProUGUI value;
        public TextMeshProUGUI money;
        private SmsType data;


        public void bind(SmsType data, int index)
        {
            this.data = data;
            value.text = StringClass.FormatFormMoney((ClientConfigs.User.vip > 0 ? data.kimVip : data.kim)) +
                         " Ring";
            money.text = StringClass.FormatFormMoney(data.price) + " VND";
        }
    }
}
