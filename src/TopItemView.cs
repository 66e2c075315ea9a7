/*
 * Base row for leaderboard lists. bind highlights, ranks and colours a row from a
 * TopPlayerResponse, then hands the user record to the subclass, which writes the value column.
 * The level row writes level and experience; the money row writes the balance.
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Api.Top;
using Assets.Scripts.XocDia.Controllers.Entity;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public abstract class TopItemView : MonoBehaviour, IBindable<TopPlayerResponse>
{
    public PlayerAvatar avatar;
    public VipImageView vipView;
	public GameObject bg;
    public TMPro.TextMeshProUGUI tvName;
    public TMPro.TextMeshProUGUI money;
    public TMPro.TextMeshProUGUI stt;

    /// <summary>
    /// Channels are written as 0 to 255 values divided by 255 to fit Unity's 0 to 1 Color range.
    /// </summary>
    public static Color yellow = new Color(255.0f/ 255.0f, 186.0f / 255.0f, 1.0f / 255.0f, 255.0f / 255.0f);
    public static Color blue = new Color(17.0f/ 255.0f, 64.0f / 255.0f, 130.0f / 255.0f, 255.0f / 255.0f);
    public static Color green = new Color(17.0f/ 255.0f, 131.0f / 255.0f, 17.0f / 255.0f, 255.0f / 255.0f);
    public static Color orange = new Color(255.0f / 255.0f, 90.0f / 255.0f, 1.0f / 255.0f, 255.0f / 255.0f);


    protected abstract void onBind(UserTop data);

    void Start()
    {

    }

    void Update()
    {
     
    }

    public void bind(TopPlayerResponse data, int index)
    {
       // A response without a user leaves the row showing whatever it was bound to before.
       if (data.user != null)
        {
			// The background shows for the first row and for the current player's row wherever it
			// ranks.
			bg.SetActive(index == 0 || data.user.userId == ClientConfigs.User.userId);
            avatar.bind(new User { avatar = data.user.avatar }, index);
            vipView.ShowVipImage(data.user.vip);
            tvName.text = data.user.displayName;
			// Rank text is one-based, so index 0 shows 1.
			stt.text = (index + 1).ToString();

			tvName.color = getNameColor(index);
			money.color = getMoneyTextColor(index);
			
			onBind(data.user);
        }
    }

	/// <summary>
	/// The top three rows get distinct value colours, and index 3 onward is white. Names follow the
	/// same scheme except at index 0, which is yellow instead of orange.
	/// </summary>
	private Color getMoneyTextColor(int index)
	{
		switch (index)
		{
			case 0:
				return orange;
			case 1:
				return blue;
			case 2:
				return green;
			default:
				return Color.white;
		}
	}

	private Color getNameColor(int index)
	{
		switch (index)
		{
			case 0:
				return yellow;
			case 1:
				return blue;
			case 2:
				return green;
			default:
				return Color.white;
		}
	}
}

public class TopLevelItemView : TopItemView
{
	public TMPro.TextMeshProUGUI exp;
    protected override void onBind(UserTop data)
    {
        money.text = data.level.ToString() + "";
        exp.text = data.exp.ToString() +  "";
    }
}

public class TopMoneyItemView : TopItemView
{
    protected override void onBind(UserTop data)
    {
        money.text = data.money.ToString() + "";
    }
}
