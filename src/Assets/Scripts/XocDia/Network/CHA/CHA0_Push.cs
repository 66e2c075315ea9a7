/*
 * Chat push payload. The parameterless constructor leaves every field at its default for
 * deserialization. The two-argument constructor fills displayName and message, sets roomId to a
 * fixed constant and leaves userId, userName and type unset.
 */
namespace Assets.Scripts.XocDia.Network.CHA
{
    public class CHA0_Push
    {
        public CHA0_Push()
        {
        }

        public CHA0_Push(string displayName, string message)
        {
            this.roomId = 696969;
            this.displayName = displayName;
            this.message = message;
        }

        public string userId { get; set; }

        public string userName { get; set; }

        public string displayName { get; set; }

        public string message { get; set; }

        public int roomId { get; set; }

        public int type { get; set; }
    }
}
