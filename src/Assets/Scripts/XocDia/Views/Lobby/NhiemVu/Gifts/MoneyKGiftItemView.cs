/*
 * Same text as MoneyGiftItemView, but the object stays active only while the server config's
 * money_k flag is set.
 */
namespace Assets.Scripts.XocDia.Views.Lobby.NhiemVu.Gifts
{
    public class MoneyKGiftItemView : MoneyGiftItemView
    {

        public override void bind(Gift data, int index)
        {
            title.text = StringClass.FormatFormMoney(data.value);
            this.gameObject.SetActive(ServerConfigs.ActiveConfig.money_k);
        }
    }
}
