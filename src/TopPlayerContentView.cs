/*
 * Leaderboard page that hands Show and Hide to the TabButtonManager on the same object. That
 * manager staggers its tab buttons and shows or hides the selected board.
 */
using Assets.Scripts.XocDia.Views.Lobby;
using UnityEngine.Events;

public class TopPlayerContentView : BaseContentView
{
	private TabButtonManager tab;
	protected override void AwakeView()
	{
		base.AwakeView();
		tab = GetComponent<TabButtonManager>();
		tab.callback += new UnityAction<Selection, int>(onItemChange);
	}

	private void onItemChange(Selection arg0, int arg1)
	{
		
	}

	public override string GetContentTitle()
	{
		return "Bảng xếp hạng";
	}
    public override void Show(UnityAction callback = null)
    {
		tab.Show(callback);
	}

	public override void Hide(UnityAction callback = null)
	{
		tab.Hide(callback);
	}


}
