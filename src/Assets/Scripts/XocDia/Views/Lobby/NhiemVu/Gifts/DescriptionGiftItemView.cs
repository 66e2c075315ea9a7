/*
 * Gift view for types other than 0 and 1 that formats by type: type 2 gives "value description",
 * type 3 gives "description value% ", and any other type just the description.
 */
namespace Assets.Scripts.XocDia.Views.Lobby.NhiemVu.Gifts
{
    public class DescriptionGiftItemView : MoneyGiftItemView
    {
        public override void bind(Gift data, int index)
        {
            string text = string.Empty;
            if (data.type == 2)
            {
                text = data.value + " " + data.description;
            }
            else if (data.type == 3)
            {
                text = data.description + " " + data.value + "% ";
            }
            else
            {
                text = data.description;
            }

            title.text = text;
        }
    }
}
