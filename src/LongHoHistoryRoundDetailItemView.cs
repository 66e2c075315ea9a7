/*
 * Fills one row of the round detail list with the tai and xiu bets at the same index, taken from
 * the open LongHoHistoryDetail. Either side can be null once the index passes the end of that
 * side's list.
 */
using UnityEngine;
using UnityEngine.UI;

public class LongHoHistoryRoundDetailItemView : MonoBehaviour
{

    public MiniTaiXiuHistoryDetailSlotView slotTai;
    public MiniTaiXiuHistoryDetailSlotView slotXiu;
    int index;

    internal void OnMessage_ScrollCellIndex(int index)
    {
        this.index = index;
        var tai = LongHoHistoryDetail.Instance.GetHistoryDataIndex(index, true);
        var xiu = LongHoHistoryDetail.Instance.GetHistoryDataIndex(index, false);

        slotTai.SetUpData(tai, index);
        slotXiu.SetUpData(xiu, index);

    }
}
