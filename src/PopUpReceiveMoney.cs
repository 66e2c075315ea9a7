using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Money won, shown over the game: fades in while rising, stays two seconds, then fades out and
/// hides. A new message restarts the show.
/// </summary>
public class PopUpReceiveMoney : MonoBehaviour
{
    public Text txtMoney;
    public CanvasGroup groupContent;

    public void ShowReceiveMoney(string message)
    {
        DOTween.Kill(groupContent);
        DOTween.Kill(groupContent.transform);
        txtMoney.text = message;
        gameObject.SetActive(true);

        groupContent.alpha = 0;
        groupContent.transform.localPosition = new Vector2(0, -50);
        groupContent.transform.DOLocalMoveY(0, 0.3f);
        groupContent.DOFade(1, 0.3f);
        groupContent.DOFade(0, 0.3f).SetDelay(2.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
