/*
 * Shows a selection highlight by fading this object's Image alpha with DOTween while keeping its
 * colour; Awake and StopEffect hide it at alpha 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Image))]
public class MariSlotsItemView : MonoBehaviour {
	private Image sprSelect;
	
	void Awake(){
		sprSelect = GetComponent<Image>();
		sprSelect.color = new Color(sprSelect.color.r, sprSelect.color.g, sprSelect.color.b, 0);
	}

	public void StopEffect(){
		sprSelect.DOKill();
		sprSelect.color = new Color(sprSelect.color.r, sprSelect.color.g, sprSelect.color.b, 0);
	}

	public void SelectItem(float lifeTime, float fadeTime, bool isLoop = false){
		sprSelect.DOKill();
		if(isLoop){
			LoopSelectItem(fadeTime);
		} else {
			sprSelect.DOFade(1, fadeTime);
			// The delay counts from this call, so the fade-out begins lifeTime seconds after the
			// fade-in starts.
			sprSelect.DOFade(0, fadeTime).SetDelay(lifeTime);
		}
	}

	public void LoopSelectItem(float fadeTime){
		sprSelect.DOFade(1, fadeTime).SetLoops(-1, LoopType.Yoyo);
	}
}
