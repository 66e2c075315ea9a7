/*
 * Shows one chat bubble: fades it in, holds it for two seconds, fades it out, then runs an
 * optional callback and despawns it to the "ChatMessage" pool. Each Show call replaces the stored
 * callback and starts a new tween sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChatPopupItem : MonoBehaviour
{
	public Text txtMessage;

	public CanvasGroup groupAlpha;

	public RectTransform rectTransform;

	private UnityEngine.Events.UnityAction hideCallback;

	private const float maxY = 280;

	public void Show(string mess, UnityEngine.Events.UnityAction hideCallback=null)
	{
		txtMessage.text = mess;
		// Any positive y is snapped to maxY, so y=50 becomes 280; a y of zero or below is left as
		// is.
		if (rectTransform.anchoredPosition.y>0)
		{
			rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, maxY);
		}
		// Making it the last sibling draws this bubble above the other bubbles under the same
		// parent.
		transform.SetAsLastSibling();
		this.hideCallback = hideCallback;
		DOTween.To(() => groupAlpha.alpha, x => groupAlpha.alpha = x,1 , EffectConfigs.TransformViewDuration).OnComplete(() =>
		{
			// The fade-out starts two seconds after the fade-in completes.
			DOTween.To(() => groupAlpha.alpha, x => groupAlpha.alpha = x,0 , EffectConfigs.TransformViewDuration).SetDelay(2f).OnComplete(()=>
			{
				if (hideCallback!=null)
				{
					hideCallback();
				}
				PathologicalGames.PoolManager.Pools["ChatMessage"].Despawn(transform);
			});
		});
	}
}
