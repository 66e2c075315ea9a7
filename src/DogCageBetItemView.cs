/*
 * Shows one betting slot's payout rate, its total stake and the player's own stake, and picks a
 * chip sprite whose tier rises with the player's stake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DogCageBetItemView : MonoBehaviour
{
    public List<Sprite> lstChipSprite;
    public Image imgChip;
    public Text txtTotalBet;
    public Text txtCurrentBet;
    public Text txtCurrentRate;

    public void SetData(float betRate, long totalBet, long currentBet)
    {
        // The rate is formatted with one decimal, so 2.5 shows as "2.5" and 3 as "3.0".
        txtCurrentRate.text = betRate.ToString("0.0");
        SetMoney(totalBet, currentBet);
    }

    public void SetMoney(long totalBet, long currentBet)
    {
        txtTotalBet.text = StringClass.FormatFormMoney(totalBet);
        txtCurrentBet.text = StringClass.FormatFormMoney(currentBet);
        // A zero stake hides the chip. Otherwise the stake's power of ten, capped at 10,000,000,
        // picks sprites 0 to 5, so lstChipSprite needs at least six entries.
        if (currentBet == 0)
        {
            imgChip.gameObject.SetActive(false);
        }
        else
        {
            imgChip.gameObject.SetActive(true);

            // Example: 250,000 fails the two higher checks and takes sprite 3.
            if (currentBet >= 10000000)
            {
                imgChip.sprite = lstChipSprite[5];
            }
            else if (currentBet >= 1000000)
            {
                imgChip.sprite = lstChipSprite[4];
            }
            else if (currentBet >= 100000)
            {
                imgChip.sprite = lstChipSprite[3];
            }
            else if (currentBet >= 10000)
            {
                imgChip.sprite = lstChipSprite[2];
            }
            else if (currentBet >= 1000)
            {
                imgChip.sprite = lstChipSprite[1];
            }
            else
            {
                imgChip.sprite = lstChipSprite[0];
            }
        }
    }
}
