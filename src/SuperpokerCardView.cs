/*
 * Displays one poker card in a UI Image and flips it with DOTween: the card turns edge-on over 0.1
 * s, its sprite is swapped, then it turns back. ShowCard stores the slot index and click handler
 * that OnCardClicked later invokes. currentCardName lets a repeated card skip the flip. Hold and
 * win markers are toggled separately.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class SuperPokerCardView : MonoBehaviour
{
    public Image cardSprite;
    public GameObject objHold;
    public GameObject objWin;
    /// <summary>
    /// Shadows the inherited transform and is only set in Awake, so ShowCard and RemoveCard rely on
    /// Awake having run.
    /// </summary>
    private RectTransform transform;

    private int index;

    private UnityAction<int> cardClickCallback;

    private void Awake()
    {
        transform = GetComponent<RectTransform>();
    }

    public void RemoveCallback()
    {
        cardClickCallback = null;
    }

    public void OnCardClicked()
    {
        if (cardClickCallback != null)
        {
            cardClickCallback(index);
        }
    }

    private string currentCardName = string.Empty;
    /// <summary>
    /// show card và callback click
    /// </summary>
    internal void ShowCard(int index, Card card, UnityAction<int> clickCallback = null)
    {
        this.index = index;
        cardClickCallback = clickCallback;
        // The name only changes when a sprite is set, so showing the same card again skips the
        // flip, but the new index and callback are still stored.
        if (currentCardName != GetCardName(card))
        {
            transform.DOLocalRotate(new Vector3(0, 90, 0), 0.1f).OnComplete(() =>
            {
                SetCardImage(card);
                transform.DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
            });
        }
    }

    private void SetCardImage(Card card)
    {
        currentCardName = GetCardName(card);
        LoadAssetBundle.LoadSprite(cardSprite, "card", "CardAtlas", currentCardName);
    }

    public void ShowCardHold(bool isShow)
    {
        objHold.SetActive(isShow);
    }

    public void ShowCardWin(bool isShow)
    {
        objWin.SetActive(isShow);
    }

    public void RemoveCard()
    {
        transform.DOLocalRotate(new Vector3(0,90, 0), 0.1f).OnComplete(() =>
        {
            // Shows the sprite of Card("01") in place of the removed card, and updates
            // currentCardName to match.
            var card = new Card("01");
            SetCardImage(card);
            transform.DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
        });
    }

    string GetCardName(Card card)
    {
        return string.Format("card_{0}_{1}", card.CardNumber, card.CardType);
    }
}
