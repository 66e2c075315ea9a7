/*
 * Provides a shared ErrorMessage built from API_FORMAT and the generic unknown-error text.
 */
namespace Assets.Scripts.XocDia.Network
{
    using Assets.Scripts.Core.Network;

    public class ApiErrorConfig
    {
        internal static readonly int API_FORMAT;
        /// <summary>
        /// Reading Message.UNKNOW here runs the nested class's static initializer first, so the
        /// text is already set when this field is built.
        /// </summary>
        internal static readonly ErrorMessage API_FORMAT_ERROR = new ErrorMessage(API_FORMAT, Message.UNKNOW);

        public static class Message
        {
            internal static readonly string UNKNOW = "Unknow Error";
        }
    }
}
