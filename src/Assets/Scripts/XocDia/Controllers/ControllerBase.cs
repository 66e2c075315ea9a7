using Assets.Scripts.Core.Network;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Controllers
{
    /// <summary>
    /// Base of the request and push controllers. A controller is attached to a view, which keeps it
    /// and tells it when it is shown, hidden or destroyed; its listeners live as long as the view's
    /// GameObject.
    /// </summary>
    public abstract class ControllerBase
    {
        protected ViewBase view;

        /// <summary>
        /// Attaches the controller to the view; an active view makes it listen at once.
        /// </summary>
        public virtual void attachViewBase(ViewBase view)
        {
            this.view = view;
            if (view == null)
            {
                return;
            }

            view.AddController(this);
            onCreate(view);
            if (view.gameObject.activeInHierarchy)
            {
                ActiveChange(true);
            }
        }

        public virtual void ActiveChange(bool isActive)
        {
        }

        internal virtual void onCreate(ViewBase view)
        {
        }

        internal abstract void OnDestroy();

        public virtual void RegisterResponseMessage(int senderId, UnityAction<ResponseObject> callback)
        {
            Singleton<IncomeMessageProcessor>.Instance.RegisterDataListener(senderId, ListenerObject(), callback);
        }

        public virtual void RegisterPush(string command, bool isPriority, UnityAction<ResponseObject> callback)
        {
            Singleton<IncomeMessageProcessor>.Instance.RegisterPush(command, isPriority, ListenerObject(), callback);
        }

        private GameObject ListenerObject()
        {
            return view != null ? view.gameObject : null;
        }
    }
}
