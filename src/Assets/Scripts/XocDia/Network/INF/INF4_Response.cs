/*
 * Profile reply with user id, display name, description, avatar and an int vip; money is an int,
 * so it cannot exceed 2,147,483,647.
 */
namespace Assets.Scripts.XocDia.Network.INF
{
    public class INF4_Response
    {
        public string userId { get; set; }
        public string displayName { get; set; }
        public int money { get; set; }
        public string description { get; set; }
        public string avatar { get; set; }
        public int vip { get; set; }
    }
}
