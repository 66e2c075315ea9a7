/*
 * Maps "sys" pushes to payload classes through SystemPushApi, which fixes the code so each
 * subclass supplies only a type number. Types 2, 3, 4 and 0x63 (99) share the plain ServerMessage
 * payload, type 0 uses SYS0_Push, and types 10 and 11 carry a list of game ids plus a message.
 * Type 1 of the same code is bound separately in SuggestCashPushApi.
 */
namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using Assets.Scripts.XocDia.Network.SYS;
    using System.Collections.Generic;

    public class SystemPushApi<R> : PushApiBaseController<R>
    {
        public SystemPushApi(int type) : base("sys", type)
        {
        }
    }

    public class MasterNeedCashInPushApi : SystemPushApi<SYS0_Push>
    {
        public MasterNeedCashInPushApi() : base(0)
        {
        }
    }

    public class ForceStandUpPushApi : SystemPushApi<ServerMessage>
    {
        public ForceStandUpPushApi() : base(2)
        {
        }
    }

    public class ForceLogOutPushApi : SystemPushApi<ServerMessage>
    {
        public ForceLogOutPushApi() : base(3)
        {
        }
    }

    public class ForceOutGamePushApi : SystemPushApi<ServerMessage>
    {
        public ForceOutGamePushApi() : base(4)
        {
        }
    }

    public class GameMaintenancePushApi : SystemPushApi<SYS10_Response>
    {
        public GameMaintenancePushApi() : base(10)
        {
        }
    }

    public class GameFinishMaintenancePushApi : SystemPushApi<SYS11_Response>
    {
        public GameFinishMaintenancePushApi() : base(11)
        {
        }
    }

    public class ServerPushMessageApi : SystemPushApi<ServerMessage>
    {
        public ServerPushMessageApi() : base(0x63)
        {
        }
    }

    public class SYS10_Response
    {
        public List<string> gameIds { get; set; }

        public string message { get; set; }
    }

    /// <summary>
    /// Adds no members, so type 11 decodes the same gameIds and message fields as type 10 while
    /// remaining a distinct class for handlers.
    /// </summary>
    public class SYS11_Response : SYS10_Response
    {
    }
}
