using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Grows the panel from nothing to full size on show and shrinks it back on hide.
/// </summary>
public class TweenScale : ITween
{
	public UnityAction ShowFinishCallback { get; set; }

	public UnityAction HideFinishCallback { get; set; }

	public void ShowDialog(Transform target, float tweenTime)
	{
		target.localScale = Vector3.zero;
		target.DOScale(1f, tweenTime).SetEase(Ease.OutBack).OnComplete(delegate()
		{
			if (this.ShowFinishCallback != null)
			{
				this.ShowFinishCallback();
			}
		});
	}

	public void HideDialog(Transform target, float tweenTime)
	{
		target.DOScale(0f, tweenTime).SetEase(Ease.InBack).OnComplete(delegate()
		{
			if (this.HideFinishCallback != null)
			{
				this.HideFinishCallback();
			}
		});
	}
}
