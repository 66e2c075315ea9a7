/*
 * Base for a selectable mini-game popup: deselecting restores full opacity and shows selectCover,
 * selecting moves the popup in front of its siblings and hides the cover, and disabling makes
 * TopManager recheck the other open mini games.
 */
using UnityEngine;
using UnityEngine.UI;
public class MiniGameSelect : UIPopUp
{
    public CanvasGroup mainCanvasGroup;
    public GameEnum gameEnum;
    public GameObject selectCover;
    public void OnDeSelectedClicked()
    {
        if (mainCanvasGroup != null)
        {
            mainCanvasGroup.alpha = 1;
        }
        selectCover.SetActive(true);
    }

    public void SelectedThisMiniGame()
    {
        mainCanvasGroup.alpha = 1;
        transform.SetAsLastSibling();
        selectCover.SetActive(false);
    }

    protected override void OnDisable()
    {
        TopManager.Instance.CheckActiveOtherMiniGame();
    }
}
