/*
 * Requests HUX sub-type 0 for one HuInfo. input[0] is unboxed and must be an int, whereas input[1]
 * is turned to text, so the game id may be passed as a number or a string.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.HUX;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Controllers.Api.HUX
{
    public class HuApi : ApiBaseController<HuRequest, HuInfo>
    {
        public HuApi() : base(ApiConfig.HUX, 0)
        {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(HuRequest request, object[] input)
        {
            request.moneyType = (int)input[0];
            request.gameId = input[1].ToString();
           
        }
    }

}
