/*
 * Contact record of string fields (display name, two phones, user id and fbLink), all null until
 * set.
 */
namespace Assets.Scripts.XocDia.Network.DLI
{
    public class DLI0_Response
    {
        public string displayName { set; get; }
        public string phone1 { set; get; }
        public string phone2 { set; get; }
        public string userId { set; get; }
        public string fbLink { set; get; }
        public DLI0_Response() { }
    }
}
