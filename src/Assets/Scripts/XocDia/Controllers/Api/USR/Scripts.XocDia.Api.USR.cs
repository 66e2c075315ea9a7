/*
 * Requests in the "USR" group. USRApi fixes that group key and an empty OnDestroy, so subclasses
 * supply only a command number and addParameterForRequest. Command 0 sends a game id and is typed
 * on a list of UserInvitable; command 4 sends a user id and is typed on User.
 */
namespace Assets.Scripts.XocDia.Controllers.Api.USR
{
    using Assets.Scripts.Core.Network;
    using Assets.Scripts.XocDia.Controllers;
    using Assets.Scripts.XocDia.Controllers.Entity;
    using Assets.Scripts.XocDia.Network.USR;
    using System.Collections.Generic;

    public class GetUserInvitableApi : USRApi<USR0_Request, List<UserInvitable>>
    {
        public GetUserInvitableApi() : base(0)
        {
        }

        internal override void addParameterForRequest(USR0_Request request, object[] input)
        {
            // The game id is cast with (string), so a non-string value throws
            // InvalidCastException.
            request.gameId = (string)input[0];
        }
    }

    public class UserInfoApi : USRApi<USR4_Request, User>
    {
        public UserInfoApi() : base(4)
        {
        }

        internal override void addParameterForRequest(USR4_Request requestBase, object[] input)
        {
            // A non-string id throws InvalidCastException; null passes through unchanged.
            string str = (string)input[0];
            requestBase.userId = str;
        }

        internal override void OnDestroy()
        {
        }
    }

    /// <summary>
    /// T must derive from RequestBase and be constructible with new().
    /// </summary>
    public abstract class USRApi<T, R> : ApiBaseController<T, R> where T: RequestBase, new()
    {
        public USRApi(int type) : base("USR", type)
        {
        }

        internal override void OnDestroy()
        {
        }
    }
}
