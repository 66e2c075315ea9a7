/*
 * Holds one player's outcome: user id and name, a long money figure, a long winMoney figure and a
 * seat id.
 */
namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class PlayerResult
    {
        public PlayerResult()
        {
        }
        public string userId {get;set;}
        public string userName { get; set; }

        public long money {get;set;}
        public long winMoney {get;set;}
        public int seatId {get;set;}
    }
}
