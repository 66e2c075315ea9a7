/*
 * Payload with an SMS code string, SMS settings, a hotline, a link and a list of stopped game ids.
 */
namespace Assets.Scripts.XocDia.Network.CRT
{
    using System.Collections.Generic;

    public class CRT0_Response
    {
        public string smsMk { get; set; }

        public SmsConfig sms_config { get; set; }

        public string hotline { get; set; }

        public string facebookLink { get; set; }

        public List<string> stopGameIds { get; set; }
    }

    /// <summary>
    /// Three on/off flags for in-app purchase, SMS and card charging.
    /// </summary>
    public class ChargingConf
    {
        public bool isActiveIAP { get; set; }

        public bool isActiveSMS { get; set; }

        public bool isActiveCard { get; set; }
    }
}
