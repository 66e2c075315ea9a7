namespace Assets.Scripts.Core.Network
{
    using UnityEngine;
    using UnityEngine.Events;

    /// <summary>
    /// A registered receiver of responses or pushes; it lives as long as Obj is not destroyed.
    /// </summary>
    public class DataListener
    {
        public GameObject Obj { get; set; }

        public UnityAction<ResponseObject> ActionCallback { get; set; }
    }
}
