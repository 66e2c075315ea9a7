/*
 * Runs a three-card vertical reel that scrolls while spinning and can stop with a chosen card
 * centred. Awake shows the card from initCard in the middle slot and random cards above and below
 * it. Each frame while spinning, every card moves by speed times the frame time, so a negative
 * speed scrolls downward. A card that drops below the bottom limit is moved back above the top
 * card and given a new random face. SetUpResult puts the wanted card at the top, and the reel
 * stops once that card reaches y = 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LongHoCardView : MonoBehaviour
{
    public string initCard;
    /// <summary>
    /// Kept sorted by descending local y, so index 0 is the highest card and index 2 the lowest;
    /// Update reads indices 0 and 2 directly, so the list needs at least three entries.
    /// </summary>
    public List<Image> tranforms;
    public float speed;
    public float spacing = 5;
    bool spinning;
    /// <summary>
    /// One scratch vector reused for every position write in Update.
    /// </summary>
    Vector2 tmp = new Vector2();
    bool showResult;
    /// <summary>
    /// Tracks which list index holds the result card; it shifts by one each time a recycled card is
    /// put in at index 0.
    /// </summary>
    int resultIndex;
    private void Awake()
    {
        SetCardImage(Card.randomCard(), tranforms[0]);
        SetCardImage(new Card(initCard), tranforms[1]);
        SetCardImage(Card.randomCard(), tranforms[2]);
    }
    public void SetCardImage(Card card, Image transform)
    {
        var cardName = string.Format("card_{0}_{1}", card.CardNumber, card.CardType);
        LoadAssetBundle.LoadSprite(transform, "card", "CardAtlas", cardName);
    }
    /// <summary>
    /// The result face replaces the current top card, which then scrolls down into view; SpinCard
    /// must still be active for the reel to reach it.
    /// </summary>
    public void SetUpResult(string result)
    {
        SetCardImage(new Card(result), tranforms[0]);
        resultIndex = 0;
        showResult = true;
    }
    private void Update()
    {
        if (spinning)
        {
            var max = tranforms.Count;
            var top = tranforms[2];
            // The lowest card has scrolled below -103, so it is moved above the current top card
            // with the same spacing.
            if (top.gameObject.GetComponent<RectTransform>().localPosition.y < -103f)
            {
                var bot = tranforms[0];
                var oriPos = bot.gameObject.GetComponent<RectTransform>().localPosition;
                tmp.Set(oriPos.x, oriPos.y + top.gameObject.GetComponent<RectTransform>().rect.height + spacing);
                top.gameObject.GetComponent<RectTransform>().localPosition = tmp;
                SetCardImage(Card.randomCard(), top);
                // Example: the result card is at index 0 and a card is recycled above it; after
                // the sort the result card is at index 1, matching resultIndex = 1.
                resultIndex++;
                // Sorts by descending y so the recycled card becomes index 0 again.
                tranforms.Sort(delegate (Image x, Image y)
                {
                    if (x.GetComponent<Transform>().localPosition.y == y.gameObject.GetComponent<Transform>().localPosition.y) return 0;
                    else if (x.GetComponent<Transform>().localPosition.y > y.gameObject.GetComponent<Transform>().localPosition.y) return -1;
                    else return 1;
                });
            }

            for (var index = 0; index < max; index++)
            {
                var card = tranforms[index];
                var oriPos = card.gameObject.GetComponent<RectTransform>().localPosition;
                tmp.Set(oriPos.x, oriPos.y + speed * Time.deltaTime);
                card.gameObject.GetComponent<RectTransform>().localPosition = tmp;
                if (showResult && index == resultIndex)
                {
                    // The result card has crossed the centre line: the reel stops, the card snaps
                    // to y = 0, and its neighbours above and below are realigned at one card
                    // height plus spacing away.
                    if (card.gameObject.GetComponent<RectTransform>().localPosition.y < 0f)
                    {
                        spinning = false;
                        showResult = false;
                        tmp.Set(oriPos.x, 0f);
                        card.gameObject.GetComponent<RectTransform>().localPosition = tmp;
                        oriPos = card.gameObject.GetComponent<RectTransform>().localPosition;
                        if (index >= 1)
                        {
                            var prev = tranforms[index - 1];
                            tmp.Set(oriPos.x, oriPos.y + prev.gameObject.GetComponent<RectTransform>().rect.height + spacing);
                            prev.gameObject.GetComponent<RectTransform>().localPosition = tmp;
                        }
                        if (index + 1 < max)
                        {
                            var bot = tranforms[index + 1];
                            tmp.Set(oriPos.x, oriPos.y - bot.gameObject.GetComponent<RectTransform>().rect.height - spacing);
                            bot.gameObject.GetComponent<RectTransform>().localPosition = tmp;
                        }
                    }
                }
            }
        }

    }
    public void SpinCard()
    {
        spinning = true;
    }
    public void SpinCard(bool spin)
    {
        spinning = spin;
    }
}
