/*
 * Runs the in-game side menu: a fading canvas group whose buttons slide in and out, plus handlers
 * for help, sound, standing up and leaving the table. ShowMenu and HideMenu animate with DOTween.
 * The help handler calls HideMenu at once; the stand-up and home handlers call it once the
 * confirmation dialog is answered either way. The sound state lives in the SoundMute player
 * preference, and the stand-up and home buttons follow the player's stage each time the menu is
 * enabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

public class InGameMenuView : ViewBase
{
    public static InGameMenuView Instance;

    public CanvasGroup group;
    public List<RectTransform> lstButton;

    public GameObject btnStandUp;
    public GameObject btnGoHome;

    public GameObject iconSoundDisable;

    protected override void AwakeView()
    {
        base.AwakeView();
        Instance = this;
        // SoundMute 1 means muted; a missing key reads as 0, so sound starts enabled.
        int soundMute = PlayerPrefs.GetInt("SoundMute", 0);
        iconSoundDisable.SetActive(soundMute == 1);
    }

    protected override void StartView()
    {
        base.StartView();
    }


    public void ShowMenu()
    {
        for (int i = 0; i < lstButton.Count; i++)
        {
            // Each button starts off to the left at x = -250 and the group starts fully
            // transparent before the object is activated, so nothing appears at an old position.
            lstButton[i].anchoredPosition = new Vector2(-250, lstButton[i].anchoredPosition.y);
        }

        group.alpha = 0;
        gameObject.SetActive(true);
        DOTween.To(() => group.alpha, x => group.alpha = x, 1, EffectConfigs.TransformViewDuration);
        for (int i = 0; i < lstButton.Count; i++)
        {
            // Only buttons whose parent is active slide in to x = 230. Each starts i ×
            // TransformViewItemDelay later, staggering them from the top of the list. Buttons
            // under inactive parents stay at -250.
            if (lstButton[i].parent.gameObject.activeSelf)
                lstButton[i].DOAnchorPosX(230, EffectConfigs.TransformViewDuration).SetDelay(i * EffectConfigs.TransformViewItemDelay);
        }
    }

    public void HideMenu()
    {
        StartCoroutine(HideMenuCoroutine());
    }

    private IEnumerator HideMenuCoroutine()
    {
        // The fade waits one full TransformViewDuration before starting, while the buttons slide
        // out in reverse list order, one per TransformViewItemDelay. The object is deactivated one
        // delay after the last button starts moving, so with four buttons this happens five item
        // delays after HideMenu is called.
        DOTween.To(() => group.alpha, x => group.alpha = x, 0, EffectConfigs.TransformViewDuration).SetDelay(EffectConfigs.TransformViewDuration);
        for (int i = lstButton.Count - 1; i >= 0; i--)
        {
            lstButton[i].DOAnchorPosX(-250, EffectConfigs.TransformViewDuration);
            yield return new WaitForSeconds(EffectConfigs.TransformViewItemDelay);
        }
        yield return new WaitForSeconds(EffectConfigs.TransformViewItemDelay);
        gameObject.SetActive(false);
    }

    public void OnBtnHelpClicked()
    {
        HideMenu();
        // Closes the menu and opens the configured link only when the server config's support flag
        // is set.
        if (ServerConfigs.ActiveConfig.support)
            Application.OpenURL(ClientConfigs.FacebookLink);
    }

    public void OnBtnSoundClicked()
    {
        // The disabled icon doubles as the mute state: after the toggle, sound is enabled exactly
        // when the icon is hidden, and that same state is saved as SoundMute.
        iconSoundDisable.SetActive(!iconSoundDisable.activeSelf);
        AudioManager.EnableSound(!iconSoundDisable.activeSelf);
        PlayerPrefs.SetInt("SoundMute", iconSoundDisable.activeSelf ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void OnBtnStandUpClicked()
    {
        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK_CANCEL, "Chú ý", "Đại gia có muốn đứng dậy khỏi ghế?", delegate ()
        {
            HideMenu();
            XocDiaGameManager.Instance.SeatStandUp();
        }, delegate ()
        {
            HideMenu();
        }, "Đồng ý", "Hủy");
    }

    public void OnBtnHomeClicked()
    {
        DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK_CANCEL, "Chú ý", "Đại gia có muốn rời khỏi bàn chơi?", delegate ()
        {
            HideMenu();
            XocDiaGameManager.Instance.OutRoom();
        }, delegate ()
        {
            HideMenu();
        }, "Đồng ý", "Hủy");
    }


    public void UpdateState(UserStage userStage)
    {
        Debug.LogError("UpdateState: " + userStage);
        // The stand-up button is hidden for a user without a seat, and the home button is hidden
        // for the table master.
        if (userStage == UserStage.PLAYER_NOT_CHAIR)
        {
            btnStandUp.SetActive(false);
        }
        else
        {
            btnStandUp.SetActive(true);
        }

        if (userStage == UserStage.MASTER)
        {
            //Ẩn nút BACK HOME
            btnGoHome.SetActive(false);
        }
        else
        {
            //Hiện nút BACK HOME
            btnGoHome.SetActive(true);
        }

    }

    private void OnEnable()
    {
        // Refreshes both buttons from the current stage every time the menu is enabled, which
        // ShowMenu does.
        UpdateState(ClientConfigs.Stage);
    }
}
