/*
 * Groups a Step, an int array of dice values and a UserBowl into one record.
 */
namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class DiceInfo
    {
        public DiceInfo()
        {
        }
        public Step step { get; set; }
        public int[] dices{get;set;}
        public UserBowl userBowl { get; set; }
    }
}
