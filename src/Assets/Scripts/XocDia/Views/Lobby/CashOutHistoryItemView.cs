/*
 * Fills one cash-out history row with the card type, the formatted amount, the PIN, the serial and
 * the creation time.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api.CAS;
using Assets.Scripts.XocDia.Views.Lobby;
using Core.Utilities;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.XocDia.Views.Lobby
{
    public class CashOutHistoryItemView : MonoBehaviour,IBindable<CashOutHistory>
    {
        public TextMeshProUGUI type;
        public TextMeshProUGUI money;
        public TextMeshProUGUI code;
        public TextMeshProUGUI seri;
        public TextMeshProUGUI time;

        public void bind(CashOutHistory data, int index){
            type.text = data.cardType;
            money.text = StringClass.FormatFormMoney(data.money);
            code.text = data.pin;
            seri.text = data.serial;
            // created is read as Unix time. The row shows "HH:mm" followed by the date as
            // dd/MM/yyyy inside a TextMeshPro color tag.
            var date = DateTimeUtils.FromUnixTime(data.created);
            time.text = date.ToString("HH:mm") +  " <color=#B50000FF>" + date.ToString("dd/MM/yyyy") + "</color>";
        }
    }
}
