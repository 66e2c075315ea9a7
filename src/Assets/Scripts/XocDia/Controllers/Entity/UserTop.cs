namespace Assets.Scripts.XocDia.Controllers.Entity
{
    /// <summary>
    /// A ranked player of a top list.
    /// </summary>
    public class UserTop
    {
        public string userId;
        public string displayName;
        public string avatar;
        public int vip;
        public int level;
        public long exp;
        public long money;
    }
}
