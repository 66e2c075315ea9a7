/*
 * Rejoins a room with the "rom" command 2 using the room id and session id, and receives
 * XocDiaGamePlayInfo. On error it runs the base handling and then shows an OK popup. The popup's
 * callback clears ClientConfigs.IsReconnected before switching to the Lobby scene.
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
    /// Api quay ve phong
    /// </summary>
    public class RoomReconnectApi : ApiBaseController<ROM2_Request, XocDiaGamePlayInfo>
    {
        public RoomReconnectApi() : base("rom", 2)
        {
        }

        internal override void OnDestroy()
        {
        }

        internal override void addParameterForRequest(ROM2_Request request, object[] input)
        {
            request.roomId = (int)input[0];
            // ToString accepts any non-null value, while the room id at input[0] must be a boxed
            // int.
            request.sessionId = input[1].ToString();
        }

        public override void HandleErrorMessage(ErrorMessage errorMessage)
        {
            base.HandleErrorMessage(errorMessage);
            DialogManager.ShowPopupDialog(PopupDialog.DialogType.OK, "Lỗi", errorMessage.message, () =>
            {
                // Cleared first, so the flag is already false by the time SwitchScene runs.
                ClientConfigs.IsReconnected = false;
                XocDiaMainView.Instance.SwitchScene("Lobby");
            }, null, null, null);
        }
    }

}
