/*
 * Joins a room from an invitation with the "rom" command 4 and receives XocDiaGamePlayInfo. On
 * error it runs the base handling, then shows an OK popup titled "Lỗi" with the server's message.
 * Pressing OK switches the main view to the Lobby scene.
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
    /// Api vao phong cung ban be
    /// </summary>
    public class GetInvitedRoomApi : ApiBaseController<ROM4_Request, XocDiaGamePlayInfo>
    {
        public GetInvitedRoomApi() : base("rom", 4)
        {
        }

        /// <summary>
        /// input[0] is the room id, input[1] the seat the invitation offers.
        /// </summary>
        internal override void addParameterForRequest(ROM4_Request request, object[] input)
        {
            // Both values must be boxed ints; a string or a long throws InvalidCastException.
            request.roomId = (int)input[0];
            request.seatId = (int)input[1];
        }

        internal override void OnDestroy()
        {
        }

        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            base.HandleErrorMessage(errorMessage);
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Lỗi", errorMessage.message, () =>
            {
                // This runs only when the popup's OK callback fires, not at the moment the error
                // arrives.
                XocDiaMainView.Instance.SwitchScene("Lobby");
            }, null, null, null);
        }
    }

}
