/*
 * Holds a prize item with a type code, a long value and a description, and builds display text
 * from the type and the value.
 */
namespace Assets.Scripts.XocDia.Network.SLO
{
    public class SLOVQMMItem
    {
        public int type { get; set; }

        public long value { get; set; }

        public string description { get; set; }

        public string GetDescription()
        {
            string str = "Trúng " + StringClass.FormatFormMoney(value) + " ";
            // Types 0 to 3 each append a unit label after the fixed prefix, the formatted value
            // and a space. For example, type 1 with value 5000 gives the prefix, the formatted
            // 5000 and "Xu". Any other type returns the text without a label, ending in the space.
            switch (type)
            {
                case 0:
                    {
                        str = str + "Ring";
                        break;
                    }
                case 1:
                    {
                        str = str + "Xu";
                        break;
                    }
                case 2:
                    {
                        str = str + "Lượt quay miễn phí";
                        break;
                    }
                case 3:
                    {
                        str = str + "Exp";
                        break;
                    }
            }
            return str;
        }
    }
}
