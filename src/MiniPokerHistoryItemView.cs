/*
 * Fills one row of the mini-poker history list. The recycling scroll list calls
 * OnMessage_ScrollCellIndex with a row index. The row then fetches its record from
 * MiniPokerHistoryView.Instance, and SetUpData writes the time, cards, bet and win, striping
 * colours by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using Assets.Scripts.XocDia.Network.HIS;
public class MiniPokerHistoryItemView : MonoBehaviour
{
    public Color color1, color2;
    public Image Content;
    public Text RoundTime;
    public Text Result, BetMoney, WinMoney;

    public void SetUpData(HIS3_Response historyData, int index)
    {
        // Even rows get an opaque background with color2 text, odd rows a transparent background
        // with color1 text.
        float alpha = 1;
        Color color = color2;
        if (index % 2 == 1)
        {
            alpha = 0;
            color = color1;
        }

        UpdateColor(color);
        Content.color = new Color(Content.color.r, Content.color.g, Content.color.b, alpha);

        // created is read as Unix seconds in UTC, then shifted by a fixed seven hours before
        // formatting.
        DateTime startDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        DateTime start = startDate.AddSeconds(historyData.created).AddHours(7);
        RoundTime.text = start.ToString("HH:mm:ss dd/MM/yyyy");

        if (historyData.results != null)
        {
            Result.text = GetResult(historyData.results);
        }
        else
        {
            Result.text = string.Empty;
        }
        BetMoney.text = StringClass.FormatFormMoney(historyData.bet);
        // A non-zero payHu is shown in the win column in place of winMoney.
        if (historyData.payHu == 0)
        {
            WinMoney.text = StringClass.FormatFormMoney(historyData.winMoney);
        }
        else
        {
            WinMoney.text = StringClass.FormatFormMoney(historyData.payHu);
        }
    }

    void UpdateColor(Color color)
    {
        RoundTime.color = color;
        Result.color = color;
        BetMoney.color = color;
        WinMoney.color = color;
    }
    string GetResult(List<string> lstCard)
    {
        string cardStr = string.Empty;
        foreach (var cardId in lstCard)
        {
            cardStr += GetCardText(cardId);
        }
        return cardStr;
    }

    /// <summary>
    /// A code must be exactly two characters, rank then suit, or it yields an empty string. Ranks
    /// a–d and 1 map to 10, J, Q, K, A, and suits 3, 2, 1, 0 map to ♥ ♦ ♣ ♠; e.g. "a3" gives "10♥
    /// ". Any other character passes through lowercased.
    /// </summary>
    string GetCardText(string card)
    {
        if (card.Length == 2)
        {
            string cardNumber = card[0].ToString().ToLower();
            switch (cardNumber)
            {
                case "a":
                    cardNumber = "10";
                    break;
                case "b":
                    cardNumber = "J";
                    break;
                case "c":
                    cardNumber = "Q";
                    break;
                case "d":
                    cardNumber = "K";
                    break;
                case "1":
                    cardNumber = "A";
                    break;
            }
            string cardType = card[1].ToString().ToLower();
            switch (cardType)
            {
                case "3":
                    cardType = "♥";
                    break;
                case "2":
                    cardType = "♦";
                    break;
                case "1":
                    cardType = "♣";
                    break;
                case "0":
                    cardType = "♠";
                    break;
            }
            return cardNumber + cardType + " ";
        }
        return string.Empty;
    }

    internal void OnMessage_ScrollCellIndex(int index)
    {
        HIS3_Response historyData = MiniPokerHistoryView.Instance.GetHistoryDataIndex(index);
        SetUpData(historyData, index);
    }
}
