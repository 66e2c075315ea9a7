/*
 * Content view whose only override supplies its title, "Vòng Quay".
 */
using Assets.Scripts.XocDia.Controllers.Api.CHD;
using Assets.Scripts.XocDia.Network.CHD;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class VongQuayContentView : BaseContentView
{
    public override string GetContentTitle()
    {
        return "Vòng Quay";
    }
}
