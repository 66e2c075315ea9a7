using UnityEngine.UI;

namespace Assets.Scripts.XocDia.Controllers.Login_Scene
{
    /// <summary>
    /// A display name may hold letters (Vietnamese ones too), digits, spaces and the underscore.
    /// </summary>
    public class DisplayNameValidator : AbstractValidator
    {
        public DisplayNameValidator(InputField input, string fieldName) : base(input, fieldName)
        {
        }

        protected override string Check(string text)
        {
            foreach (char c in text)
            {
                if (!char.IsLetterOrDigit(c) && c != ' ' && c != '_')
                {
                    return fieldName + " chỉ được chứa chữ cái, chữ số và dấu cách";
                }
            }
            return null;
        }
    }
}
