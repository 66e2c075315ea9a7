/*
 * Defines HUX requests on one code with different sub-types. Sub-type 1 registers for a round, 9
 * returns a HUX2_Push for a game, and 10 returns a pot for a game and sub-game. Sub-types 5 and 6
 * both yield XESPot_Response, one sending a bet index and the other nothing. The parameter methods
 * that take input convert it with ToString, or with int.Parse of it, so numbers and numeric
 * strings are both accepted.
 */
using Assets.Scripts.Core.Network;
using Assets.Scripts.XocDia.Controllers.Entity;
using Assets.Scripts.XocDia.Network.HUX;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Controllers.Api.HUX
{
    public class StormRegisterApi : ApiBaseController<HUX1_Request, StormRegisterResponse>
    {
        public StormRegisterApi() : base(ApiConfig.HUX, 1)
        {

        }

        internal override void OnDestroy()
        {
            
        }

        internal override void addParameterForRequest(HUX1_Request request, object[] input)
        {
            request.userId = input[0].ToString();
            request.roundId = input[1].ToString();
            request.gameId = input[2].ToString();
        }


        /// <summary>
        /// Registers the callback through the base first, so the registration is already in place
        /// before the log line is written.
        /// </summary>
        public override void RegisterResponseMessage( int senderId, UnityAction<ResponseObject> callback)
        {
            base.RegisterResponseMessage(senderId, callback);
            LogManager.LogError("RegisterResponseMessage");
        }
    }
    public class StormApi : ApiBaseController<HUX9_Request, HUX2_Push>
    {
        public StormApi() : base(ApiConfig.HUX, 9)
        {

        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(HUX9_Request request, object[] input)
        {
            request.gameId = input[0].ToString();
        }
    }

    public class SLOPotApi : ApiBaseController<HUX10_Request, SLOPot_Response>
    {
        public SLOPotApi() : base(ApiConfig.HUX, 10)
        {

        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(HUX10_Request request, object[] input)
        {
            request.gameId = input[0].ToString();
            request.subGameId = input[1].ToString();
        }
    }

    public class XESPOTBetApi : ApiBaseController<HUX5_Request, XESPot_Response>
    {
        public XESPOTBetApi() : base(ApiConfig.HUX, 5)
        {

        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(HUX5_Request request, object[] input)
        {
            // betIndex goes through int.Parse, so text like "2" works but a non-numeric value
            // throws FormatException.
            request.betIndex = int.Parse(input[0].ToString());
        }
    }

    /// <summary>
    /// Shares XESPot_Response with XESPOTBetApi, so the same code can handle both replies; this one
    /// sends an empty request.
    /// </summary>
    public class XESPOTGetValueApi : ApiBaseController<EmptyRequest, XESPot_Response>
    {
        public XESPOTGetValueApi() : base(ApiConfig.HUX, 6)
        {

        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(EmptyRequest request, object[] input)
        {
       
           
        }
  
    }
}
