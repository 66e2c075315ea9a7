/*
 * Defines a gift with display text, an item that pairs an index and type with a gift, and a
 * response that carries an array of such items. The response also carries the user result, win
 * amounts in two money fields, free turns, payHu and the balance after the bet.
 */
namespace Assets.Scripts.XocDia.Network.SPN
{
    public class Gift
    {
        public int type { get; set; }
        public int value { get; set; }
        public string description { get; set; }

        public string GetDescription()
        {
            // Prefixes the formatted value with a plus sign; unlike SLOVQMMItem, value here is an
            // int.
            string str = "+" + StringClass.FormatFormMoney(value);
            // Types 0, 1 and 2 append " Ring", " Xu" and " EXP". For example, type 2 with value
            // 200 gives "+", the formatted 200 and " EXP". Any other type returns the signed value
            // alone.
            switch (type)
            {
                case 0:
                    {
                        str = str + " Ring";
                        break;
                    }
                case 1:
                    {
                        str = str + " Xu";
                        break;
                    }
                case 2:
                    {
                        str = str + " EXP";
                        break;
                    }
            }
            return str;
        }
    }

    public class VQMMItem
    {
        public int index { get; set; }

        public int type { get; set; }

        public Gift gift { get; set; }
    }

    public class SPN3_Response
    {
        public UserResult user { get; set; }

        public long winMoney { get; set; }

        public long winMoneyK { get; set; }

        public VQMMItem[] items { get; set; }

        public int freeTurn { get; set; }

        public long payHu { get; set; }

        public long moneyAfterBet { get; set; }
    }
}
