using Assets.Scripts.XocDia.Network.TXM;
using UnityEngine;

/// <summary>
/// One Tai or Xiu dot in the history row of TaiXiuMiniView; clicking it opens the round detail.
/// </summary>
public class MiniTaiXiuHistoryItemView : MonoBehaviour
{
    public Animator anim;

    RoundHistory roundHistory;

    public void Init(RoundHistory history, bool isLast)
    {
        this.roundHistory = history;
        SetAnim(isLast);
    }

    /// <summary>
    /// The latest round pulses and is enlarged 1.2x; the others get the animator off and their
    /// pose reset.
    /// </summary>
    public void SetAnim(bool isLast)
    {
        if (isLast)
        {
            anim.enabled = true;
            transform.localScale = Vector3.one * 1.2f;
        }
        else
        {
            anim.enabled = false;
            anim.transform.localScale = Vector3.one;
            anim.transform.localPosition = Vector2.zero;
            transform.localScale = Vector3.one;
        }
    }

    public void OnHistoryClicked()
    {
        if (roundHistory != null)
        {
            TaiXiuMiniView.Instance.ShowHistoryDetail(roundHistory);
        }
    }
}
