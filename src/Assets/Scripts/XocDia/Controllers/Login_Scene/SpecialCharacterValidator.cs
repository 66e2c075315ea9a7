using System.Text.RegularExpressions;
using UnityEngine.UI;

namespace Assets.Scripts.XocDia.Controllers.Login_Scene
{
    /// <summary>
    /// Only latin letters, digits and the underscore are allowed (user names and passwords); an
    /// empty field passes and is left to NonNullValidator.
    /// </summary>
    public class SpecialCharacterValidator : AbstractValidator
    {
        private static readonly Regex Allowed = new Regex("^[a-zA-Z0-9_]*$");

        public SpecialCharacterValidator(InputField input, string fieldName) : base(input, fieldName)
        {
        }

        protected override string Check(string text)
        {
            if (!Allowed.IsMatch(text))
            {
                return fieldName + " không được chứa ký tự đặc biệt";
            }
            return null;
        }
    }
}
