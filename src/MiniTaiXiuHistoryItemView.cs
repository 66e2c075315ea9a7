/// <summary>
/// One Tai or Xiu dot in the history row of TaiXiuMiniView: the twin of LongHoHistoryRoundItemView
/// (same Init and pulse of the latest round); clicking it opens the round detail in TaiXiuMiniView.
/// </summary>
public class MiniTaiXiuHistoryItemView : LongHoHistoryRoundItemView
{
    public override void OnHistoryClicked()
    {
        if (roundHistory != null)
        {
            TaiXiuMiniView.Instance.ShowHistoryDetail(roundHistory);
        }
    }
}
