/*
 * Gives ContentManagement a dropdown that activates itself and animates each child's anchor y with
 * SimpleAnchorYHelper. The show flag follows the most recent child animation to finish.
 */
using Assets.Scripts.XocDia.Controllers;
using UnityEngine;
using UnityEngine.Events;
using lorvedex;

namespace Assets.Scripts.XocDia.Views.Lobby
{
    public abstract class DropDownMenu<T, R> : ContentManagement<T, R> where R : IBindable<T>
    {
        public bool show = false;

        /// <summary>
        /// This empty override means enabling the object starts nothing, so showing goes through
        /// ShowDropDown.
        /// </summary>
        protected override void OnEnable()
        {
        }

        /// <summary>
        /// The callback runs before deactivation, and both run only when Hide completes.
        /// </summary>
        public void HideDropDown(UnityAction callback = null)
        {
            Hide(() =>
            {
                if (callback != null) callback();
                gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// A call with no arguments binds to this overload rather than to the optional-parameter
        /// one.
        /// </summary>
        public void HideDropDown()
        {
            Hide(() => { gameObject.SetActive(false); });
        }

        public void ShowDropDown()
        {
            LogManager.Log(string.Empty, LType.LogInfo);
            // Activation comes before Show so that the child animations run on an active object.
            gameObject.SetActive(true);
            Show(null);
        }

        protected override void prepareShow(Transform child)
        {
        }

        protected override void prepareHideItem(Transform child)
        {
        }

        protected override void afterHideItem(Transform child)
        {
        }

        protected override void OnShowItem(Transform child, int offset, UnityAction callback = null)
        {
            // Each child needs an AnimatableInGroupView, and show is set only after that child's
            // animation ends.
            var anim = child.gameObject.GetComponent<AnimatableInGroupView>();
            var animators = new SimpleAnchorYHelper(anim, true);
            animators.Show(() =>
            {
                if (null != callback) callback();
                show = true;
            });
        }

        protected override void OnHideItem(Transform child, int offset, UnityAction callback = null)
        {
            var anim = child.gameObject.GetComponent<AnimatableInGroupView>();
            var animators = new SimpleAnchorYHelper(anim, true);
            animators.Hide(() =>
            {
                if (null != callback) callback();
                show = false;
            });
        }
    }
}
