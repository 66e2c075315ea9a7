/*
 * Payload deriving from RequestBase that adds a public message field.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.SYS
{
    public class SYS3_Push : RequestBase
    {
        public string message;
    }
}
