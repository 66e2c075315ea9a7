/*
 * Keeps a Slider and the ScrollRect on the same object in sync both ways. Scrolling moves the
 * slider to the vertical normalized position, and moving the slider scrolls the content.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.XocDia.Views.Lobby
{
    public class ScrollController : MonoBehaviour
    {
        public Slider slider;
        private Scrollbar scrollbar;
        private ScrollRect scrollRect;

        private void Awake()
        {
            scrollRect = GetComponent<ScrollRect>();
            // A slider set in the inspector wins; otherwise the first child Slider is used.
            if (slider == null)
            {
                slider = GetComponentInChildren<Slider>();
            }
            scrollbar = GetComponentInChildren<Scrollbar>();

            scrollRect.onValueChanged.AddListener(SliderChange);
            slider.onValueChanged.AddListener(SrollRectChange);
            // Sets the slider once at start so it matches the initial scroll position before any
            // drag.
            SliderChange(new Vector2(0, scrollRect.verticalNormalizedPosition));
        }

        private void SrollRectChange(float value)
        {
            scrollRect.verticalNormalizedPosition = value;
        }

        private void SliderChange(Vector2 vector)
        {
            slider.value = vector.y;
        }
    }
}
