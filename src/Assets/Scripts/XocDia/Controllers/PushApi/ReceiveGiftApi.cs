/*
 * Listens for code "mis" with type 0x45 (69) and decodes each push as a GiftPush: a message plus a
 * list of type/value gift pairs.
 */
namespace Assets.Scripts.XocDia.Controllers.PushApi
{
    using System.Collections.Generic;

    public class ReceiveGiftApi : PushApiBaseController<GiftPush>
    {
        public ReceiveGiftApi() : base("mis", 0x45)
        {
        }
    }

    public class GiftObject
    {
        public int type { get; set; }

        public int value { get; set; }
    }

    public class GiftPush
    {
        public string message { get; set; }

        public List<GiftObject> gift { get; set; }
    }
}
