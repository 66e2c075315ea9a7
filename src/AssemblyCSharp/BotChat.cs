/*
 * Runs a draggable chat bubble that docks at the left or right edge, loops through a fixed list of
 * messages in a speech balloon, and is dismissed by dragging it onto a close target. Pointer down
 * slides the close target in at a height taken from the pointer. During a drag, OnUpdatePosition
 * moves the target, flips the balloon's side and clears chatEnable while the bubble is within
 * closeRange. Pointer up parks the target and either re-docks the bubble with a timed slide-off or
 * pushes it off-screen. The message loop runs ShowMessage, then DelayHide, then HideMessage, then
 * DelayShow, and stops whenever chatEnable is false at show time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using lorvedex;

namespace AssemblyCSharp
{
    public class BotChat : UIDragableButton
    {
        public Text chatView;

        public Transform chatViewObj;
        public Transform botChatViewObj;
        public Transform closeViewObj;

        /// <summary>
        /// Balloon offsets relative to the bubble; internalUpdatePos picks one.
        /// </summary>
        private Vector2 right = new Vector2(190f, -32f);
        private Vector2 left = new Vector2(-203f, -32f);


        /// <summary>
        /// The y range of the close target, giving max = -184 - (-245) = 61.
        /// </summary>
        private Vector2 closeMax = new Vector2(0f, -184f);
        private Vector2 closeMin = new Vector2(0f, -245f);

        /// <summary>
        /// Parking spot for the close target when no drag is active.
        /// </summary>
        private Vector2 closeOutSide = new Vector2(0f, -407f);
        /// <summary>
        /// Off-screen x targets; their y is overwritten with the bubble's current y before each
        /// move, so the bubble leaves horizontally.
        /// </summary>
        private Vector2 chatOutRight = new Vector2(637f, 0f);
        private Vector2 chatOutLeft = new Vector2(-637f, 0f);

        /// <summary>
        /// Docked x positions at each edge, with y reused the same way.
        /// </summary>
        private Vector2 chatRight = new Vector2(581f, 0f);
        private Vector2 chatLeft = new Vector2(-581f, 0f);
        private int max;

        /// <summary>
        /// Pending slide-off timer, kept so that a new dock can cancel it.
        /// </summary>
        private Coroutine coroutine = null;

        public CanvasGroup CanvasGroup;

        /// <summary>
        /// Current balloon offset, kept while the bubble's x lies between -321 and 200.
        /// </summary>
        private Vector2 localPos;

        public float delayHide;
        public float delayShow;

        /// <summary>
        /// False while the bubble sits over the close target, which both blocks new messages and
        /// means a release dismisses the bubble.
        /// </summary>
        private bool chatEnable;
        /// <summary>
        /// Tracks the enlarged state so that each scale tween starts only once per entry or exit.
        /// </summary>
        private bool closeScale;
        public int closeRange = 40;

        private string[] messages = new string[] {
            "Thu Hà là trợ lý chân dài của đại gia ạ",
            "Vào nhiệm vụ, nhận thêm King, làm giàu ngay",
            "Nạp King đầu ngày, nhận thêm KM5% cho lần nạp kế"
        };
        /// <summary>
        /// ShowMessage increments this before reading it, so with three messages the order is 1, 2,
        /// 0, 1 and so on.
        /// </summary>
        private int index = 0;

        /// <summary>
        /// max must be set before any pointer mapping uses it; ShowMessage starts the message loop
        /// and DelayHideChatBot docks the bubble and arms the slide-off.
        /// </summary>
        override public void Awake()
        {

            base.Awake();

            StartCoroutine(DelayAwake());

            chatEnable = true;

            max = (int)(closeMax.y - closeMin.y);

            localPos = right;

            internalUpdatePos();

            ShowMessage();

            DelayHideChatBot();
        }

        /// <summary>
        /// StartCoroutine runs this up to the yield at once, so the balloon is switched off before
        /// Awake goes on, and it is switched on again at end of frame.
        /// </summary>
        IEnumerator DelayAwake()
        {
            chatViewObj.gameObject.SetActive(false);

            yield return new WaitForEndOfFrame();

            chatViewObj.gameObject.SetActive(true);
        }

        override public void OnPointerDown(PointerEventData e)
        {
            base.OnPointerDown(e);

            closeViewObj.DOLocalMove(choosePoint(e), 0.3f).SetEase(Ease.OutBack);
        }

        /// <summary>
        /// Maps pointer height to target height as y = -184 + (pointerY / screenHeight) * 61, so
        /// the bottom gives -184, half height gives -153.5 and the top gives -123.
        /// </summary>
        private Vector3 choosePoint(PointerEventData e)
        {
            Vector3 point = getPoint(e);

            float p = point.y / screenHeight;

            point.Set(0, closeMax.y + p * max, 0);

            return point;
        }

        override public void OnPointerUp(PointerEventData e)
        {

            base.OnPointerUp(e);

            closeViewObj.DOLocalMove(closeOutSide, 0.3f);

            // chatEnable is true here when the bubble was released away from the close target.
            if (chatEnable)
            {
                DelayHideChatBot();
            }
            else
            {

                Vector3 vec = botChatViewObj.localPosition;

                chatViewObj.gameObject.SetActive(false);

                // The sign of x decides which edge the bubble leaves by, and its y is kept.
                if (vec.x > 0)
                {
                    chatOutRight.y = vec.y;
                    botChatViewObj.DOLocalMove(chatOutRight, 0.3f).SetEase(Ease.OutBack);
                }
                else
                {
                    chatOutLeft.y = vec.y;
                    botChatViewObj.DOLocalMove(chatOutLeft, 0.3f).SetEase(Ease.OutBack);
                }

            }
        }


        /// <summary>
        /// Stops any earlier timer so that only one slide-off is pending, then snaps the bubble to
        /// the nearer edge at its current height.
        /// </summary>
        private void DelayHideChatBot()
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }

            Vector3 pos = botChatViewObj.localPosition;

            if (pos.x > 0)
            {
                chatRight.y = pos.y;
                botChatViewObj.DOLocalMove(chatRight, 0.3f).SetEase(Ease.OutBack);
            }
            else
            {
                chatLeft.y = pos.y;
                botChatViewObj.DOLocalMove(chatLeft, 0.3f).SetEase(Ease.OutBack);
            }

            coroutine = StartCoroutine("delayHideChatBot");
        }

        /// <summary>
        /// Opens one of two external links, chosen by the server-side support flag.
        /// </summary>
        public void OnClicked()
        {
            if (ServerConfigs.ActiveConfig.support)
                Application.OpenURL("https://www.messenger.com/t/examplesupportpage");
            else
                Application.OpenURL(ClientConfigs.FacebookLink);
        }

        /// <summary>
        /// After delayHide seconds, slides the docked bubble off-screen on the same side; DelayHide
        /// uses the same delay for the balloon.
        /// </summary>
        IEnumerator delayHideChatBot()
        {

            yield return new WaitForSeconds(delayHide);

            Vector3 pos = botChatViewObj.localPosition;

            if (pos.x > 0)
            {
                chatOutRight.y = pos.y;
                botChatViewObj.DOLocalMove(chatOutRight, 0.3f).SetEase(Ease.OutBack);
            }
            else
            {
                chatOutLeft.y = pos.y;
                botChatViewObj.DOLocalMove(chatOutLeft, 0.3f).SetEase(Ease.OutBack);
            }
        }

        /// <summary>
        /// Scratch vector; since Vector3 is a struct, getPoint hands callers a copy.
        /// </summary>
        Vector3 tmpPos = new Vector3();

        /// <summary>
        /// Reads the position from Input.mousePosition, not from the event.
        /// </summary>
        private Vector3 getPoint(PointerEventData e)
        {
            float x = Input.mousePosition.x;

            float y = Input.mousePosition.y;

            tmpPos.Set(x, y, 0.0f);

            return tmpPos;
        }

        protected override void OnUpdatePosition(float x, float y, Vector2 pos)
        {

            base.OnUpdatePosition(x, y, pos);

            float p = y / screenHeight;

            // Uses the same height mapping as choosePoint, but assigns it directly so the target
            // tracks the drag without tweening.
            tmpPos.Set(0, closeMax.y + p * max, 0);

            closeViewObj.localPosition = tmpPos;

            internalUpdatePos();

            Vector3 botChatPoint = botChatViewObj.localPosition;

            Vector3 closePoint = closeViewObj.localPosition;

            // Vector2.Distance drops z, so only the x and y of the local positions count.
            float distance = Vector2.Distance(botChatPoint, closePoint);

            if (distance < closeRange)
            {
                if (!closeScale)
                {
                    closeViewObj.DOScale(1.35f, 0.3f).SetEase(Ease.OutBack);
                    closeScale = true;
                }
                chatEnable = false;
            }
            else
            {
                if (closeScale)
                {
                    closeViewObj.DOScale(1, 0.3f);
                    closeScale = false;
                }

                // Leaving the close range restarts the message loop, which stopped while
                // chatEnable was false.
                if (!chatEnable)
                {
                    chatEnable = true;
                    ShowMessage();
                }
            }
        }

        /// <summary>
        /// Uses hysteresis: left of -321 puts the balloon on the right, right of 200 puts it on the
        /// left, and an x of 0 keeps the previous side.
        /// </summary>
        private void internalUpdatePos()
        {

            if (botChatViewObj.localPosition.x < -321)
            {
                localPos = right;
            }
            else if (botChatViewObj.localPosition.x > 200)
            {
                localPos = left;
            }

            chatViewObj.localPosition = localPos;
        }

        /// <summary>
        /// Fades in from alpha 0 over 0.3 s, then starts the hide timer only once the fade
        /// completes.
        /// </summary>
        private void ShowMessage(string message)
        {

            if (chatEnable)
            {
                chatView.text = message;
                chatViewObj.gameObject.SetActive(true);
                CanvasGroup.alpha = 0f;
                CanvasGroup.DOFade(1, 0.3f).OnComplete(() =>
                {
                    StartCoroutine(DelayHide());
                });
            }

        }

        private void ShowMessage()
        {
            index++;
            if (index >= messages.Length)
            {
                index = 0;
            }
            ShowMessage(messages[index]);
        }

        IEnumerator DelayHide()
        {
            yield return new WaitForSeconds(delayHide);
            HideMessage();
        }

        IEnumerator DelayShow()
        {
            yield return new WaitForSeconds(delayShow);
            ShowMessage();
        }

        /// <summary>
        /// Fades out, then deactivates the balloon and schedules the next message after delayShow.
        /// </summary>
        private void HideMessage()
        {
            CanvasGroup.DOFade(0, 0.3f).OnComplete(() =>
            {
                chatViewObj.gameObject.SetActive(false);
                StartCoroutine(DelayShow());
            });
        }
    }
}
