/*
 * A clickable bubble for one past round that opens its detail through LongHoMainView. The newest
 * round is highlighted with its animator on and a 1.2x scale.
 */
using Assets.Scripts.XocDia.Network.TXM;
using UnityEngine;

public class LongHoHistoryRoundItemView : MonoBehaviour
{
    public Animator anim;

    protected RoundHistory roundHistory;
    bool isClicked = true;
    /// <summary>
    /// Turns clicking back on each time, so a bubble that is reused after DisableClicked works
    /// again.
    /// </summary>
    public void Init(RoundHistory roundHistory, bool isTheLast)
    {
        isClicked = true;
        this.roundHistory = roundHistory;
        SetAnim(isTheLast);
    }


    public void SetAnim(bool isTheLast)
    {
        if (isTheLast)
        {
            anim.enabled = true;
            transform.localScale = Vector3.one * 1.2f;
        }
        else
        {
            // The animator is switched off, and the transform it was driving is reset so a stopped
            // pulse does not leave it offset or scaled.
            anim.enabled = false;
            anim.transform.localScale = Vector3.one;
            anim.transform.localPosition = Vector2.zero;
            transform.localScale = Vector3.one;
        }
    }

    public virtual void OnHistoryClicked()
    {
        if (isClicked)
        {
            LongHoMainView.Instance.ShowHistoryDetail(roundHistory);
        }
    }

    /// <summary>
    /// Stops clicks from opening detail and removes the highlight, in the same way as the not-last
    /// branch of SetAnim.
    /// </summary>
    public void DisableClicked()
    {
        isClicked = false;
        anim.enabled = false;
        anim.transform.localScale = Vector3.one;
        anim.transform.localPosition = Vector2.zero;
        transform.localScale = Vector3.one;
    }
}
