/*
 * Compares the validated field's text with a second field and fails, with a message naming both
 * fields, unless the two match exactly.
 */
using UnityEngine.UI;

namespace Assets.Scripts.XocDia.Controllers.Login_Scene
{
    /// <summary>
    /// The second field must repeat the first exactly (a password and its retype).
    /// </summary>
    public class CompairValueComparator : AbstractValidator
    {
        private InputField other;
        private string otherName;

        public CompairValueComparator(InputField input, InputField other, string fieldName, string otherName) : base(input, fieldName)
        {
            this.other = other;
            this.otherName = otherName;
        }

        protected override string Check(string text)
        {
            // A missing field or null text counts as empty, so two blank fields pass here.
            string otherText = other != null && other.text != null ? other.text : string.Empty;
            // Exact ordinal match with no trimming: "abc " and "abc" differ, as do "Abc" and
            // "abc".
            if (text != otherText)
            {
                return otherName + " không khớp với " + fieldName;
            }
            return null;
        }
    }
}
