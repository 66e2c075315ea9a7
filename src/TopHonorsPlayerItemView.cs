/*
 * Fills one leaderboard row from a response entry and its zero-based index. It sets an alternating
 * background alpha, a medal icon or rank number, the rank colors, the name, the formatted money
 * and the note.
 */
using Assets.Scripts.XocDia.Controllers.Api.Top;
using UnityEngine;
using UnityEngine.UI;

public class TopHonorsPlayerItemView : MonoBehaviour
{
    public Color colorTop123;
    public Color colorTopOther;
    public Image Background;
    public Image Icon;
    public Sprite[] lstIcon;
    public Text Rank;
    public Text PlayerName;
    public Text WinMoney;
    public Text Note;
    
    // Giữ lại dữ liệu
    private TopHonorResponse data;

    public void SetUpData(TopHonorResponse userData, int index)
    {
        // Even indexes are opaque and odd indexes half transparent; for example, index 3 gets
        // alpha 0.5.
        if (index % 2 == 0)
        {
            Background.color = new Color(1, 1, 1, 1);
        }
        else
        {
            Background.color = new Color(1, 1, 1, 0.5f);
        }

        // Indexes 0–2 use icons 0–2 and hide the rank text. Index 3 and above share icon 3 and
        // show the number, so lstIcon needs at least four sprites. For example, index 4 shows "5".
        if (index > 2)
        {
            Rank.gameObject.SetActive(true);
            Icon.sprite = lstIcon[3];
        }
        else
        {
            Rank.gameObject.SetActive(false);
            Icon.sprite = lstIcon[index];
        }

        if (index > 2)
        {
            PlayerName.color = colorTopOther;
            WinMoney.color = colorTopOther;
        }
        else
        {
            PlayerName.color = colorTop123;
            WinMoney.color = colorTop123;
        }
        

        data = userData;
        Rank.text = (index + 1).ToString();
        // A null or empty displayName leaves the name blank.
        if (!string.IsNullOrEmpty(userData.displayName))
        {
            PlayerName.text = userData.displayName;
        }
        else
        {
            PlayerName.text = string.Empty;
        }
        WinMoney.text = StringClass.FormatFormMoney(userData.money);
        Note.text = userData.note;
    }
}
