/*
 * Slides a list of buttons in and out horizontally. On awake each button's laid-out x is recorded
 * and the button is parked off the left edge. Show staggers the buttons back to their recorded x,
 * and Hide staggers them off the right edge.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class LoginMainView : ViewBase
{
	public List<RectTransform> lstButtons;
	/// <summary>
	/// Laid-out x of each button, kept in the same index order as lstButtons.
	/// </summary>
	List<float> lstPos;
	float parentWith;
	public GameObject btnQuickLogin;

	protected override void AwakeView()
	{
		lstPos = new List<float> ();
		parentWith = gameObject.GetComponent<RectTransform> ().rect.width;
		for (int i = 0; i < lstButtons.Count; i++) 
		{			
			lstPos.Add (lstButtons [i].transform.localPosition.x);
			// Example: with a parent 800 wide and a button 200 wide, x becomes -(200+800)/2 =
			// -500, which is left of the parent's width.
			lstButtons [i].transform.localPosition = new Vector2 (-(lstButtons [i].rect.width+parentWith) / 2, lstButtons[i].transform.localPosition.y);
		}
	}

	public override void Show(UnityAction callback = null)
	{
		for (int i = 0; i < lstButtons.Count; i++) 
		{
			// Button i starts TransformViewItemDelay*i later. Only the last button's move receives
			// the callback.
			moveX(lstButtons[i], lstPos[i], EffectConfigs.TransformViewDuration, EffectConfigs.TransformViewItemDelay * i, i == lstButtons.Count - 1 && callback != null ? callback : null);
		}
	}

	public override void Hide(UnityAction callback = null)
	{
		for (int i = 0; i < lstButtons.Count; i++) 
		{
			// This mirrors the awake position to the positive side. For the same 800/200 example
			// it is +500.
			float outX = (lstButtons [i].rect.width+parentWith) / 2;
			moveX(lstButtons[i], outX, EffectConfigs.TransformViewDuration, EffectConfigs.TransformViewItemDelay * i, i == lstButtons.Count - 1 && callback != null ? callback : null);
		}
	}

	public void fastLogin()
	{
		
	}
}
