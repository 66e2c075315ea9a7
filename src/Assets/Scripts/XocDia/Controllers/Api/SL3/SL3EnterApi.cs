/*
 * Enters "sl3" with command 0. It sends a money type parsed from input[0]'s text and a sub game id
 * taken from input[1].
 */
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Network.SL3_;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.XocDia.Controllers.Api.SL3
{
    public class SL3EnterApi : ApiBaseController<SL3_0_Request, SL3_0_Response>
    {
        public SL3EnterApi() : base("sl3", 0)
        {
        }

        internal override void addParameterForRequest(SL3_0_Request requestBase, object[] input)
        {
            requestBase.moneyType = int.Parse(input[0].ToString());
            // Because ToString is called, a null input[1] throws NullReferenceException.
            requestBase.subGameId = input[1].ToString();
        }

        internal override void OnDestroy()
        {
        }
    }
}
