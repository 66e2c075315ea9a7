/*
 * Reward result payload that can also format its gains as display text.
 */
namespace Assets.Scripts.XocDia.Network.CHD
{
    using Assets.Scripts.Core;

    public class CHD0_Response
    {
        public UserResult user { get; set; }

        public Result result { get; set; }

        public int exp { get; set; }

        public int money { get; set; }

        public int moneyK { get; set; }

        /// <summary>
        /// Adds one line per positive amount, in the order Ring, Xu, EXP; zero or negative amounts
        /// are skipped, and if all are skipped the result is an empty string. For money=1500,
        /// moneyK=0 and exp=20, the result is "+", the formatted 1500, " Ring" and a newline, then
        /// "+20 EXP" with no trailing newline.
        /// </summary>
        public string GetResult()
        {
            string text = string.Empty;
            if (this.money > 0)
            {
                text = text + "+" + StringClass.FormatFormMoney(this.money) + " Ring\n";
            }
            if (this.moneyK > 0)
            {
                text = text + "+" + StringClass.FormatFormMoney(this.moneyK) + " Xu\n";
            }
            if (this.exp > 0)
            {
                text = text + "+" + this.exp + " EXP";
            }
            return text;
        }
    }

    public class Result
    {
        public int index { get; set; }

        public int type { get; set; }
    }
}
