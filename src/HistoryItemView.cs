/*
 * Fills one row of a scrolling bet-history list from a history record. The scroll list calls
 * OnMessage_ScrollCellIndex with a row index, which fetches the record from HistoryView's shared
 * list. It passes the record to Setup, which sets the row striping, the time, round and total
 * texts, the stake per betting slot, the result markers and the even/odd purchase markers. The
 * same row object is filled again for other indices, so Setup resets the six stake texts to "0"
 * before writing them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Assets.Scripts.XocDia.Network.HIS;

public class HistoryItemView : ViewBase {
    public Color color1;
    public Color color2;
    public Image background;
    public Text txtIndex;
    public Text txtTime;
    public Text txtRoomId;
    public Text txtMoney;
    public Text txtBetEven;
    public Text txtBetOdd;
    public Text txtBet40;
    public Text txtBet04;
    public Text txtBet31;
    public Text txtBet13;
    public GameObject objResultOdd;
    public List<GameObject> objResultOther;

    public GameObject objBuyEven;
    public GameObject objBuyOdd;

    HIS0_Response history;
    private int index;

    public override void Show(UnityEngine.Events.UnityAction callback = null) {
        base.Show(callback);
    }

    public void OnRoomItemClicked()
    {
        // Switches the lobby to the "XocDia" scene; this row's record is not used.
        LobbyViewManager.Instance.SwitchScene("XocDia");
    }

    internal void Setup(int index, HIS0_Response history)
    {
        this.history = history;

        // Rows alternate by index. An even index gets an opaque background and color2; an odd
        // index gets an almost transparent background (alpha 0.01) and color1. For example, index
        // 0 is shown as row "1" in the opaque style, and index 1 as row "2" in the faint one. Only
        // the alpha changes; the background's RGB is kept.
        Color newClolor = color1;
        if (index % 2 == 0)
        {
            background.color = new Color(background.color.r, background.color.g, background.color.b, 1);
            newClolor = color2;
        }
        else
        {
            background.color = new Color(background.color.r, background.color.g, background.color.b, 0.01f);
        }
        SetTextColor(newClolor);
        txtIndex.text = (index + 1).ToString();

        // created is read as seconds since the Unix epoch and shifted by a fixed 7 hours. The
        // format puts the date and time on two lines and uses a 12-hour clock with an AM/PM
        // designator, so created = 0 gives "01/01/1970" and "07:00:00 AM".
        DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        DateTime myTime = dateTime.AddSeconds(history.created).AddHours(7);

        txtTime.text = myTime.ToString("dd/MM/yyyy\nhh:mm:ss tt");
        // Shows only the first 8 characters of the round id, so roundId must be at least 8
        // characters long or Substring throws.
        txtRoomId.text = history.roundId.Substring(0, 8);
        txtMoney.text = StringClass.FormatFormMoney(history.total);
        // All six stake texts are reset first, so slots with no bet in this record show "0" rather
        // than a value left from an earlier row.
        txtBetEven.text = "0";
        txtBetOdd.text = "0";
        txtBet40.text = "0";
        txtBet04.text = "0";
        txtBet31.text = "0";
        txtBet13.text = "0";

        for (int i = 0; i < history.bets.Count; i++)
        {
            MyBet bet = history.bets[i];

            // Slot ids map to texts as 0 even, 1 odd, 2 Bet40, 3 Bet04, 4 Bet13 and 5 Bet31. Other
            // ids are ignored, and if a slot appears twice the later entry's amount is shown.
            switch (bet.slotId)
            {
                case 0:
                    txtBetEven.text = StringClass.FormatFormMoney(bet.bet);
                break;
                case 1:
                    txtBetOdd.text = StringClass.FormatFormMoney(bet.bet);
                break;

                case 2:
                    txtBet40.text = StringClass.FormatFormMoney(bet.bet);
                break;

                case 3:
                    txtBet04.text = StringClass.FormatFormMoney(bet.bet);
                break;

                case 4:
                    txtBet13.text = StringClass.FormatFormMoney(bet.bet);
                break;

                case 5:
                    txtBet31.text = StringClass.FormatFormMoney(bet.bet);
                break;
            }
        }

        //Xư lý results
        if (history.results != null && history.results.Count > 0)
        {
            // Counts the results equal to 0. With results [0, 1, 0, 0], resultCount is 3, so the
            // odd marker is shown and only objResultOther[3] is enabled. objResultOther therefore
            // needs an entry for every count from 0 up to results.Count.
            int resultCount = 0;
            for (int i = 0; i < history.results.Count; i++)
            {
                if (history.results[i] == 0)
                {
                    resultCount++;
                }
            }

            //Xu ly oodd even
            if (resultCount % 2 == 0)
            {
                objResultOdd.SetActive(false);
            }
            else
            {
                objResultOdd.SetActive(true);
            }
            for (int i = 0; i < objResultOther.Count; i++)
            {
                objResultOther[i].SetActive(false);
            }
            objResultOther[resultCount].SetActive(true);
        }

        // The purchased even or odd slot replaces the stake text written by the bet loop with the
        // slot's total bet; this step runs after the loop, so the replacement wins. A slot id
        // other than 0 or 1, or a total bet of zero or less, hides both markers.
        if (history.buySlot != null)
        {
            //even
            if (history.buySlot.slotId == 0 && history.buySlot.totalBet > 0)
            {
                objBuyEven.SetActive(true);
                objBuyOdd.SetActive(false);
                txtBetEven.text = StringClass.FormatFormMoney(history.buySlot.totalBet);
            }
            else if (history.buySlot.slotId == 1 && history.buySlot.totalBet > 0)
            {
                objBuyEven.SetActive(false);
                objBuyOdd.SetActive(true);
                txtBetOdd.text = StringClass.FormatFormMoney(history.buySlot.totalBet);
            }
            else
            {
                objBuyEven.SetActive(false);
                objBuyOdd.SetActive(false);
            }
        }
        else
        {
            objBuyEven.SetActive(false);
            objBuyOdd.SetActive(false);
        }
    }

    /// <summary>
    /// Entry point from the scroll list. It stores the index and reads the record from HistoryView,
    /// whose list must already have been set by SetData.
    /// </summary>
    internal void OnMessage_ScrollCellIndex(int index)
    {

        this.index = index;
        HIS0_Response history = HistoryView.Instance.GetDataIndex(index);

        Setup(index, history);
    }

    /// <summary>
    /// Applies one color to all ten texts of the row; Setup calls it for the striping.
    /// </summary>
    public void SetTextColor(Color color)
    {
        txtIndex.color = color;
        txtTime.color = color;
        txtRoomId.color = color;
        txtMoney.color = color;
        txtBetEven.color = color;
        txtBetOdd.color = color;
        txtBet40.color = color;
        txtBet04.color = color;
        txtBet31.color = color;
        txtBet13.color = color;

    }
}
