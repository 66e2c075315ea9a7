/*
 * Runs a scrolling ticker of server notices. UpdateNotificationText shows the view, fading it in
 * when it was inactive, and joins every ClientConfigs.NotifyMessage text with a wide space gap.
 * SetNotificationText stores that text and starts the scroll loop only on the first call.
 * TweenMessage puts the text at x = 620, waits one second, slides it left at a constant speed,
 * then restarts itself and reads the latest stored message each lap.
 */
using System.Collections;
using Assets.Scripts.XocDia.Controllers.PushApi;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LobbyNotification : ViewBase
    {
        public Text notifiText;
        public CanvasGroup canvasGroup;
        private string message;
        /// <summary>
        /// Set to true once and never cleared, so only one scroll loop runs for the life of this
        /// view; later text changes appear on the next lap.
        /// </summary>
        private bool tweening;
        public float speedMove = 100f;

        public void UpdateNotificationText()
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
                FadeIn(0);
            }

            var stringBuilder = string.Empty;
            foreach (var serverMessage in ClientConfigs.NotifyMessage)
            {
                stringBuilder += serverMessage.message + "                       ";
            }

            // TrimEnd removes the gap added after the last message, so the text ends on real
            // content.
            SetNotificationText(stringBuilder.TrimEnd());
        }

        private void SetNotificationText(string responseMessage)
        {
            message = responseMessage;

            if (!tweening)
            {
                tweening = true;
                Singleton<IEnumeratorHelper>.Instance.StartCoroutine(TweenMessage());
            }
        }

        IEnumerator TweenMessage()
        {
            if (notifiText == null) 
                yield break;

            notifiText.transform.localPosition = new Vector2(620f, notifiText.transform.localPosition.y);
            notifiText.text = message;

            yield return new WaitForSeconds(1f);

            if (notifiText == null) yield break;
            // The text travels from x = 620 to x = -(width + 620), the full path length. For
            // example, a 380-wide text gives a path of 1000, which takes 10 seconds at the default
            // speedMove of 100.
            var pathMoveLength = notifiText.GetComponent<RectTransform>().rect.width + 620f;
            notifiText.transform.DOLocalMoveX(-pathMoveLength, pathMoveLength / speedMove).SetEase(Ease.Linear).
            OnComplete(() =>
            {
                Singleton<IEnumeratorHelper>.Instance.StartCoroutine(TweenMessage());
            });
        }

        internal void FadeIn(float delayTime = 0f)
        {
            canvasGroup.DOFade(1, 0.2f).SetDelay(delayTime);
        }

        internal void FadeOut(float delayTime = 0f)
        {
            canvasGroup.DOFade(0, 0.2f).SetDelay(delayTime);
        }
    }
