/*
 * Pairs a name with a date, both stored as strings and set by the constructor.
 */
namespace Assets.Scripts.XocDia.Controllers.Entity
{
    public class ExchangeHistory
    {
        public ExchangeHistory(string name,string date)
        {
            this.name = name;
            this.date = date;
        }
        public string name { get; set; }
        public string date {get;set;}
    }
}
