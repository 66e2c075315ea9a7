namespace Assets.Scripts.XocDia.Controllers.Entity
{
    /// <summary>
    /// A user the server lists as free to be invited into a game room.
    /// </summary>
    public class UserInvitable
    {
        public UserInvitable()
        {
        }

        public string userId { get; set; }
        public string displayName { get; set; }
        public string avatar { get; set; }
        public long money { get; set; }
    }
}
