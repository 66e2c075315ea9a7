/*
 * Holds two integers, value and id, with no validation or behaviour.
 */
namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class IAPCard
    {
        public IAPCard()
        {
        }
        public int value {get;set;}
        public int id{get;set;}
    }
}
