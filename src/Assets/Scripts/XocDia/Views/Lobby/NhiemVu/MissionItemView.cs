/*
 * Bindable row for a DailyBaoDanhMission whose bind leaves the view unchanged.
 */
using UnityEngine;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Views.Lobby.NhiemVu;

namespace Assets.Scripts.XocDia.Views.Lobby.NhiemVu
{
    public class MissionItemView : MonoBehaviour, IBindable<DailyBaoDanhMission>
    {
        public void bind(DailyBaoDanhMission data, int index)
        {

        }
    }
}
