/*
 * Builds an ErrorMessage from the same API_FORMAT code and unknown-error text used by
 * ApiErrorConfig.API_FORMAT_ERROR.
 */
namespace Assets.Scripts.XocDia.Network
{
    using Assets.Scripts.Core.Network;

    public class ApiFormatError : ErrorMessage
    {
        public ApiFormatError(int code, string message) : base(ApiErrorConfig.API_FORMAT, ApiErrorConfig.Message.UNKNOW)
        {
        }
    }
}
