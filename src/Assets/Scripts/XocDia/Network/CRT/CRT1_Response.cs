/*
 * Describes an SMS setup: a number to send to, a registration number and content, one format
 * string per network, and a list of SmsType entries, each pairing a string id with an integer
 * price and two integer amounts, kim and kimVip.
 */
namespace Assets.Scripts.XocDia.Network.CRT
{
    public class SmsConfig
    {
        public string smsNumber { set; get; }
        public string smsRegisterNumber { set; get; }
        public string smsRegisterContent { set; get; }
        public SmsFormat smsFormat { set; get; }
        public System.Collections.Generic.List<SmsType> smsType { set; get; }
    }
    public class SmsFormat
    {
        public string mobiphone { set; get; }
        public string vinaphone { set; get; }
        public string viettel { set; get; }
    }
    public class SmsType
    {
        public string smsId { set; get; }
        public int price { set; get; }
        public int kim { set; get; }
        public int kimVip { set; get; }
    }
}
