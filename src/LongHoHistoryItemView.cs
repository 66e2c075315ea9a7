/*
 * Fills one row of the player's Long Ho bet history from a history response. Rows alternate
 * between a solid and a transparent background with matching text colours. The row shows the round
 * time, the Long and Ho cards, the amount bet on each side, the refund and the total. The scroll
 * list calls OnMessage_ScrollCellIndex for each visible cell, and the row data comes from
 * LongHoHistoryView.
 */
using Assets.Scripts.XocDia.Network.HIS;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LongHoHistoryItemView : MonoBehaviour
{
    public Color color1;
    public Color color2;
    public Image Content;
    public Text RoundTime;
    public List<Image> lstResultHoImage;
    public List<Image> lstResultLongImage;
    public Text BetLongMoney;
    public Text BetHoMoney;
    public Text Refund;
    public Text WinMoney;

    public void SetUpData(LhoHistoryResponse historyData, int index)
    {
        float alpha = 1f;
        Color textColor = color2;
        // Even rows keep a full-alpha background and color2 text; odd rows become transparent and
        // use color1.
        if (index % 2 == 1)
        {
            alpha = 0f;
            textColor = color1;
        }
        UpdateColor(textColor);
        Content.color = new Color(Content.color.r, Content.color.g, Content.color.b, alpha);

        // created is read as seconds since the Unix epoch in UTC, then shifted by a fixed +7
        // hours; for example, 0 shows as 07:00:00 01/01/1970.
        DateTime d1 = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        DateTime d2 = d1.AddSeconds(historyData.created).AddHours(+7);
        RoundTime.text = d2.ToString("HH:mm:ss dd/MM/yyyy");
        BetLongMoney.text = "0";
        BetHoMoney.text = "0";

        SetResultImage(historyData.results[0], lstResultLongImage);
        SetResultImage(historyData.results[1], lstResultHoImage);
        // Both amounts start at "0". slotId 0 sets the Long amount and any other slot sets the Ho
        // amount; if several bets share a side, the last one is shown.
        foreach (MyBet bet in historyData.bets)
        {
            if (bet.slotId == 0)
            {
                BetLongMoney.text = StringClass.FormatFormMoney(bet.bet);
            }
            else
            {
                BetHoMoney.text = StringClass.FormatFormMoney(bet.bet);
                
            }
        }

        Refund.text = StringClass.FormatFormMoney(historyData.refund);
        WinMoney.text = StringClass.FormatFormMoney(historyData.total);

    }

    void SetResultImage(string[] result, List<Image> images)
    {
        for (int i = 0, max = result.Length; i < max; i++)
        {
            SetCardImage(new Card(result[i]), images[i]);
        }
    }
    public void SetCardImage(Card card, Image transform)
    {
        var cardName = string.Format("card_{0}_{1}", card.CardNumber, card.CardType);
        LoadAssetBundle.LoadSprite(transform, "card", "CardAtlas", cardName);
    }
    private void UpdateColor(Color color)
    {
        RoundTime.color = color;
        BetLongMoney.color = color;
        BetHoMoney.color = color;
        
        WinMoney.color = color;
        
    }
    private string GetResult(List<string> lstCard)
    {
        string str = string.Empty;
        foreach (string card in lstCard)
        {
            str += GetCardText(card);
        }
        return str;
    }

    /// <summary>
    /// Turns a two-character card code into text: the first character is the rank (a to d become
    /// 10, J, Q, K, and 1 becomes A; other characters are kept as they are), and the second is the
    /// suit (0 to 3 become ♥ ♦ ♣ ♠). "a2" gives "10♣ ", and a code of any other length gives an
    /// empty string.
    /// </summary>
    private string GetCardText(string card)
    {
        if (card.Length == 2)
        {
            var chess = card[0].ToString().ToLower();
            switch (chess)
            {
                case "a":
                    chess = "10";
                    break;
                case "b":
                    chess = "J";
                    break;
                case "c":
                    chess = "Q";
                    break;
                case "d":
                    chess = "K";
                    break;
                case "1":
                    chess = "A";
                    break;
            }

            var type = card[1].ToString().ToLower();
            switch (type)
            {
                case "0":
                    type = "♥";
                    break;
                case "1":
                    type = "♦";
                    break;
                case "2":
                    type = "♣";
                    break;
                case "3":
                    type = "♠";
                    break;
            }

            return chess + type + " ";
        }
        return string.Empty;
    }

    internal void OnMessage_ScrollCellIndex(int index)
    {
        var historyData = LongHoHistoryView.Instance.GetHistoryDataIndex(index);
        
        SetUpData(historyData, index);
    }
}
