/*
 * Drives a tab strip. Each TabButton reports a selection through ItemSelectionChange, which
 * deselects the previous button and swaps in the ViewBase from contents at the same index. A swap
 * hides the outgoing page first and deactivates it once that hide finishes. It then shows the
 * incoming page and fires tabChangeAfterAnimation, while callback fires at once. ShowContent
 * switches pages by index without touching the buttons. Show and Hide run the tab buttons' own
 * animations one after another, EffectConfigs.TransformViewItemDelay apart, together with the
 * current page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Views.Lobby
{
    public class TabButtonManager : MonoBehaviour
    {
        public List<TabButton> selectables;
        public List<ViewBase> contents;
        public UnityAction<Selection, int> callback;
        private SelectionChange itemCallback;
        private Selection current;
        public ViewBase currentContent;
        /// <summary>
        /// Starts at 0, so ShowContent(0) does nothing until another index has been shown.
        /// </summary>
        int currentIndex = 0;
        /// <summary>
        /// One helper per tab button, in the same order as selectables, so the last entry is the
        /// one that receives the completion callback in the stagger coroutines.
        /// </summary>
        List<SimpleAnchorHelper> animationObjs = new List<SimpleAnchorHelper>();
        public DispatchIndexing dispatchIndexing;
        public InitOnAwake awakeCallback;
        public UnityAction<Selection, int> tabChangeAfterAnimation;

        void Awake()
        {
            itemCallback = ItemSelectionChange;

            foreach (var item in selectables)
            {
                var animatableObj = item.gameObject.GetComponent<AnimatableInGroupView>();
                animationObjs.Add(new SimpleAnchorHelper(animatableObj, false));
            }

            foreach (var selection in selectables)
            {
                selection.setSelectionChange(itemCallback);
            }

            // initOnAwake runs after every button has its selection callback and before the first
            // button is marked selected.
            initOnAwake();

            if (selectables != null && selectables.Count > 0)
            {
                // current stays null until a button reports a selection through itemCallback.
                selectables[0].setSelected(true);
            }
        }

        public ViewBase GetCurrentContent()
        {
            return currentContent;
        }

        protected virtual void initOnAwake()
        {
            if (awakeCallback != null)
            {
                awakeCallback();
            }
        }

        void ItemSelectionChange(Selection selection)
        {
            // Reselecting the current button is ignored, so no page swap or callback happens.
            if (current != selection)
            {
                if (current != null)
                {
                    current.setSelected(false);
                }
                current = selection;
                current.setSelected(true);
                // The index is the button's position in selectables, and the cast requires each
                // reported Selection to be a TabButton.
                OnItemSlectionChanged(selection, selectables.IndexOf((TabButton)selection));
            }
        }

        void OnItemSlectionChanged(Selection selection, int index)
        {
            // A button past the end of contents still becomes selected but switches no page and
            // fires no callback.
            if (index >= contents.Count)
            {
                return;
            }
            if (dispatchIndexing != null)
            {
                // The remapped index is the one stored in currentIndex and passed to both
                // callbacks.
                index = dispatchIndexing(index);
            }
            ViewBase view = contents[index];
            if (currentContent != null)
            {
                // currentContent stays on the old page until its hide completes; only then is it
                // deactivated and replaced.
                currentContent.Hide(() =>
                {
                    currentContent.gameObject.SetActive(false);
                    currentContent = view;
                    currentIndex = index;
                    ShowContentInternal(currentContent, selection, index);
                });
            }
            else
            {
                currentContent = view;
                currentIndex = index;
                ShowContentInternal(currentContent, selection, index);
            }

            // Runs before the outgoing page has finished hiding; tabChangeAfterAnimation is the
            // hook that fires once the new page is up.
            if (callback != null)
            {
                callback(selection, index);
            }
        }

        /// <summary>
        /// Returns the page being shown, or null when index is past the end of contents or equals
        /// currentIndex.
        /// </summary>
        public ViewBase ShowContent(int index)
        {
            if (index >= contents.Count)
            {
                return null;
            }
            if (currentIndex == index)
            {
                return null;
            }
            ViewBase view = contents[index];

            if (currentContent != null)
            {
                // Unlike the selection path, currentContent points at the new page right away, so
                // GetCurrentContent reflects it while the old page is still hiding; cacheContent
                // keeps the old page for the hide callback.
                ViewBase cacheContent = currentContent;
                currentContent = view;
                cacheContent.Hide(() =>
                {
                    cacheContent.gameObject.SetActive(false);
                    currentIndex = index;
                    // this.current is the last selected button, which need not match the page
                    // shown here.
                    ShowContentInternal(currentContent, this.current, currentIndex);
                });
            }
            else
            {
                currentContent = view;
                currentIndex = index;
                ShowContentInternal(currentContent, this.current, currentIndex);
            }

            return view;
        }

        public void ShowContentWithIndex(int index)
        {
            ShowContent(index);
        }

        private void ShowContentInternal(ViewBase content, Selection selection, int index)
        {
            // An already active page plays its Show animation and the after-animation callback
            // waits for it. An inactive page, such as one deactivated after hiding, is just
            // activated and the callback fires at once.
            if (content.gameObject.activeSelf)
            {
                currentContent.Show(() =>
                {
                    if (tabChangeAfterAnimation != null)
                    {
                        tabChangeAfterAnimation(selection, index);
                    }
                });
            }
            else
            {
                currentContent.gameObject.SetActive(true);
                if (tabChangeAfterAnimation != null)
                {
                    tabChangeAfterAnimation(selection, index);
                }
            }
        }

        public void Show(UnityAction callback = null)
        {
            if (currentContent != null)
            {
                ShowContentInternal(currentContent, current, currentIndex);
            }
            StartCoroutine(ShowAnimateObjs(callback));
        }

        public virtual void Hide(UnityAction callback = null)
        {
            // The current page is deactivated only after the last button finishes hiding; the
            // page's own Hide starts at the same time as the buttons.
            StartCoroutine(HideAnimateObjs(() =>
               {
                   currentContent.gameObject.SetActive(false);
                   if (callback != null)
                   {
                       callback();
                   }
               }));

            if (currentContent != null)
            {
                currentContent.Hide(null);
            }
        }

        IEnumerator ShowAnimateObjs(UnityAction callback = null)
        {
            int index = 0;
            foreach (var ani in animationObjs)
            {
                // Only the last helper gets the callback: with 3 buttons, helpers 0 and 1 get null
                // and helper 2 gets it. With no buttons the callback never runs.
                ani.Show(index == animationObjs.Count - 1 ? callback : null);
                index++;
                yield return new WaitForSeconds(EffectConfigs.TransformViewItemDelay);
            }
        }

        IEnumerator HideAnimateObjs(UnityAction callback = null)
        {
            int index = 0;
            foreach (var ani in animationObjs)
            {
                ani.Hide(index == animationObjs.Count - 1 ? callback : null);
                index++;
                yield return new WaitForSeconds(EffectConfigs.TransformViewItemDelay);
            }
        }
    }
}
