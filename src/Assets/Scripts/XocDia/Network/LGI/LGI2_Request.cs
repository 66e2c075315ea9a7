/*
 * Carries account and profile fields as public strings, plus a captcha and a registerCode;
 * birthday and sex are plain strings, so this type enforces no format on them.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.LGI
{
    public class LGI2_Request : RequestBase
    {
        public string userName;
        public string displayName;
        public string userPassword;
        public string email;
        public string phoneNumber;
        public string fullName;
        public string birthday;
        public string sex;
        public string city;
        public string channel;
        public string avatar;

        public string captcha;
        public string registerCode;
    }
}
