/*
 * Selectable icon used for check-in days and for point milestones: Init stores the selection
 * callback and the icon's index, turns on the highlight effect when selected and grayscale when
 * not active. A click reports the stored index through that callback, and nothing happens until
 * Init has set one.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.Events;
using Facebook.Unity;

namespace Assets.Scripts.XocDia.Views.Lobby.NhiemVu
{
    public class MisionBaoDanhIconView : MonoBehaviour
    {
        public GameObject effect;
        public GrayScale grayScale;

        UnityAction<int> clickedCallback;

        public CanvasGroup CanvasGroup;
        public TextMeshProUGUI title;

        int thisIndex;

        /// <summary>
        /// Only the CanvasGroup alpha changes, so a hidden icon keeps its raycast and interactable
        /// settings.
        /// </summary>
        public void setVisible(bool visible)
        {
            this.CanvasGroup.alpha = visible ? 1 : 0;
        }

        public void setTitle(string titleS)
        {
            this.title.text = titleS;
        }

        public void OnBtnClicked()
        {
            if (clickedCallback != null)
            {
                clickedCallback(thisIndex);
            }
        }

        public void OnBtnClicked123(int index)
        {
            if (clickedCallback != null)
            {
                clickedCallback(thisIndex);
            }
        }

        public void Init(bool isActive, bool IsSelected, int index, UnityAction<int> onSelected)
        {
            this.clickedCallback = onSelected;
            this.thisIndex = index;

            this.SetEffect(IsSelected);
            this.SetGrayScale(!isActive);
        }

        /// <summary>
        /// The flag goes straight to EnableGrayScale, so true turns grayscale on and Init passes
        /// the inverse of activity.
        /// </summary>
        public void SetGrayScale(bool isActive)
        {
            this.grayScale.EnableGrayScale(isActive);
        }

        public void SetEffect(bool isActive)
        {
            this.effect.SetActive(isActive);
        }
    }
}
