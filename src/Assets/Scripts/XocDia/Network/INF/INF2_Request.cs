/*
 * Carries account fields as string properties: the current and new password, phone, email, avatar,
 * display name and four bank details. Any field that is not set stays null.
 */
using Assets.Scripts.Core.Network;

namespace Assets.Scripts.XocDia.Network.INF
{
    public class INF2_Request : RequestBase
    {
        public string password { get; set; }
        public string newPassword { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public string avatar { get; set; }
        public string displayName { set; get; }
        public string bankId { set; get; }
        public string bankAccount { set; get; }
        public string bankAccountName { set; get; }
        public string bankBranchName { set; get; }
    }
}
