/*
 * Shows one mini-poker card and plays its spin: the card lifts, a scrolling strip stands in for
 * the face while the face sprite loads, then the face returns and the card drops back into place.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MiniPokerCardView : MonoBehaviour
{
    public RawImage cardSpin;
    public Image cardSprite;
    /// <summary>
    /// Cached in Awake and hides the inherited transform, so SpinCard relies on Awake having run.
    /// </summary>
    RectTransform transform;

    private void Awake()
    {
        transform = GetComponent<RectTransform>();
    }

    public void SetCardImage(Card card)
    {
        string spriteName = string.Format("card_{0}_{1}", card.CardNumber, card.CardType);
        LoadAssetBundle.LoadSprite(cardSprite, "card", "CardAtlas", spriteName);
    }

    public void SpinCard(Card card, bool isAutoSpin =false)
    {
        transform.DOAnchorPosY(15, 0.1f).OnComplete(() => 
        {
            cardSpin.gameObject.SetActive(true);
            cardSprite.enabled = false;
            SetCardImage(card);
            float tweenY = 0;
            // tweenY runs linearly from 0 to 3, scrolling the strip's uvRect three times, over 2
            // s, or 0.6 s with auto-spin.
            DOTween.To(() => { return tweenY; }, x => tweenY = x, 3, 2 * (isAutoSpin ? 0.3f : 1f)).SetEase(Ease.Linear).OnUpdate(() => 
            {
                cardSpin.uvRect = new Rect(0, tweenY, 1, 1);
            }).OnComplete(()=> 
            {
                cardSprite.enabled = true;
                cardSpin.gameObject.SetActive(false);
                transform.DOAnchorPosY(0, 0.1f).SetEase(Ease.OutBack);
            });
        });
    }
}
