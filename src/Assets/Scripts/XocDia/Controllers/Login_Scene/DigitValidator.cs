using UnityEngine.UI;

namespace Assets.Scripts.XocDia.Controllers.Login_Scene
{
    /// <summary>
    /// Only the digits 0-9 are allowed (phone and card numbers); surrounding spaces are ignored.
    /// </summary>
    public class DigitValidator : AbstractValidator
    {
        public DigitValidator(InputField input, string fieldName) : base(input, fieldName)
        {
        }

        protected override string Check(string text)
        {
            foreach (char c in text.Trim())
            {
                if (c < '0' || c > '9')
                {
                    return fieldName + " chỉ được chứa chữ số";
                }
            }
            return null;
        }
    }
}
