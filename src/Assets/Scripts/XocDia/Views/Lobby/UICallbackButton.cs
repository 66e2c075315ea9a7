/*
 * Forwards a UI pointer click to the _onClick delegate, passing this component and its own
 * Transform so one handler can serve many buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Views.Lobby
{
    public class UICallbackButton : MonoBehaviour, IPointerClickHandler
    {
        public UnityAction<UICallbackButton, Transform> _onClick;

        private void Awake()
        {

        }

        public void OnPointerClick(PointerEventData eventData)
        {
            _onClick(this, GetTransform());
        }

        public Transform GetTransform()
        {
            return GetComponent<Transform>();
        }
    }
}
