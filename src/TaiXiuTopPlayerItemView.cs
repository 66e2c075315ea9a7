/*
 * Fills one row of the top-player list: the rank is the index plus one, name and formatted money
 * come from the response, and the index parity picks the colors.
 */
using Facebook.Unity;
using UnityEngine;
using XocDia.Models.TaiXiu.Classes;
using UnityEngine.UI;
using Assets.Scripts.XocDia.Controllers.Api.Top;
using Assets.Scripts.XocDia.Controllers.PushApi;

public class TaiXiuTopPlayerItemView : MonoBehaviour
{
	public Color color1;

	public Color color2;

	public Image Content;
	public Text Rank;

	public Text PlayerName;

	public Text WinMoney;

	TopTXResponse data;

	public void SetUpData(TopTXResponse userData, int index)
	{
		float alpha = 1;
		// Odd rows get a transparent background and color1 text, even rows full alpha and color2,
		// so the rows alternate.
		if (index % 2 == 1)
		{
			alpha = 0;
			Rank.color = color1;
			PlayerName.color = color1;
			WinMoney.color = color1;
		}
		else
		{
			Rank.color = color2;
			PlayerName.color = color2;
			WinMoney.color = color2;
		}

		Content.color = new Color(Content.color.r, Content.color.g, Content.color.b, alpha);

		data = userData;
		Rank.text = (index + 1).ToString();
		PlayerName.text = userData.displayName;
		WinMoney.text = StringClass.FormatFormMoney(userData.money);
	}
}
