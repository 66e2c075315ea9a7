/*
 * Holds a player's id, display name, avatar string, long money balance, integer seat id and
 * integer vip value.
 */
namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class Player
    {
        public Player()
        {
        }
        public string userId {get;set;}
        public string displayName {get;set;}
        public string avatar {get;set;}
        public long money {get;set;}
        public int seatId { get; set; }
        public int vip {get;set;}
    }
}
