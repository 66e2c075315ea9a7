using UnityEngine.UI;

namespace Assets.Scripts.XocDia.Controllers.Login_Scene
{
    /// <summary>
    /// The two fields must differ, ignoring case and surrounding spaces (a user name and a display
    /// name).
    /// </summary>
    public class NotCompairValueComparator : AbstractValidator
    {
        private InputField other;
        private string otherName;

        public NotCompairValueComparator(InputField input, InputField other, string fieldName, string otherName) : base(input, fieldName)
        {
            this.other = other;
            this.otherName = otherName;
        }

        protected override string Check(string text)
        {
            string otherText = other != null && other.text != null ? other.text : string.Empty;
            if (string.Equals(text.Trim(), otherText.Trim(), System.StringComparison.OrdinalIgnoreCase))
            {
                return fieldName + " và " + otherName + " không được trùng nhau";
            }
            return null;
        }
    }
}
