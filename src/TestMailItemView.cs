using Assets.Scripts.XocDia.Controllers.Api.TML;
using static Assets.Scripts.XocDia.Controllers.PushApi.ResponseDelegate;
using Assets.Scripts.XocDia.Network.IAP;
using Assets.Scripts.XocDia.Network.TML;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scroll item with empty Unity callbacks.
/// </summary>
public class TestMailItemView : MonoBehaviour, IScrollItem
{
    
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
