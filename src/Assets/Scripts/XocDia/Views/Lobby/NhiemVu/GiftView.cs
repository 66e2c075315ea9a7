/*
 * Gift panel for the selected point milestone: it inherits the pooled gift rows from BaseGiftView,
 * adds a fading title and a grayscale state for its button, and hands the stored Point to callback
 * when its button is clicked.
 */
using UnityEngine;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu.Gifts;
using DG.Tweening;
using TMPro;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Views.Lobby.NhiemVu
{
    public class GiftView : BaseGiftView
    {
        private static readonly string GiftPoolName = "GiftPool";
        private bool pointStatus = false;
        public TextMeshProUGUI title;
        public GrayScale GrayScale;
        public UnityAction<Point> callback;

        public void setTitle(int point)
        {
            title.text = "" + point + " điểm";
            Show();
        }

        private void Show()
        {
            CanvasGroup.DOFade(1, EffectConfigs.TransformViewItemDelay);
        }

        public void Hide()
        {
            CanvasGroup.DOFade(0, EffectConfigs.TransformViewItemDelay);
        }

        /// <summary>
        /// Fires once a Point has been stored by setGiftPoint; nothing here consults pointStatus.
        /// </summary>
        public void nhanClicked()
        {
            if (point != null)
            {
                callback(point);
            }
        }

        public void setGiftPoint(Point point)
        {
            this.point = point;
        }

        /// <summary>
        /// The status is passed unchanged to GrayScale.SetGrayScale.
        /// </summary>
        public void setBtnEnable(bool pointStatus)
        {
            this.pointStatus = pointStatus;
            GrayScale.SetGrayScale(pointStatus);
        }
    }
}
