/*
 * Enters a room with the "rom" command 0, sending the odds, money type and game id, and receives
 * XocDiaGamePlayInfo. On success it runs the base handling, then records the join with FabricLog.
 * On error it runs the base handling, then shows an OK popup whose callback switches to the Lobby
 * scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Timers;

using Assets.Scripts.Core.Network;
using Assets.Scripts.Core;
using Assets.Scripts.XocDia.Network.ROM;
using Assets.Scripts.XocDia.Controllers;
using Assets.Scripts.XocDia.Controllers.Entity;

namespace Assets.Scripts.XocDia.Controllers.Api.ROM
{
    /// <summary>
    /// Api vao phong
    /// </summary>
    public class RoomEnterApi : ApiBaseController<ROM0_Request, XocDiaGamePlayInfo>
    {
        public RoomEnterApi() : base("rom", 0)
        {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(ROM0_Request request, object[] input)
        {
            // input[0] must be a boxed long. A value such as 500 boxed as an int throws
            // InvalidCastException.
            request.odds = (long)input[0];
            request.moneyType = (int)input[1];
            request.gameId = (string)input[2];
        }

		public override void HandleResponseMessage(XocDiaGamePlayInfo responseMessage) {
			base.HandleResponseMessage (responseMessage);

			// This reads betValues[0], so the response must be non-null and carry at least one bet
			// value, or this line throws. The string "XDG" is passed along with that value.
			FabricLog.TrackRoomJoin ("XDG", responseMessage.betValues [0]);
		}

        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            base.HandleErrorMessage(errorMessage);
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Lỗi", errorMessage.message, () =>
            {
                XocDiaMainView.Instance.SwitchScene("Lobby");
            }, null, null, null);
        }
    }
}
