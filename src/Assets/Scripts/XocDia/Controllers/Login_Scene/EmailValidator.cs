using System.Text.RegularExpressions;
using UnityEngine.UI;

namespace Assets.Scripts.XocDia.Controllers.Login_Scene
{
    /// <summary>
    /// The field must look like an e-mail address (name@domain.tld); surrounding spaces are
    /// ignored.
    /// </summary>
    public class EmailValidator : AbstractValidator
    {
        private static readonly Regex Email = new Regex(@"^[A-Za-z0-9._%+\-]+@[A-Za-z0-9\-]+(\.[A-Za-z0-9\-]+)*\.[A-Za-z]{2,}$");

        public EmailValidator(InputField input, string fieldName) : base(input, fieldName)
        {
        }

        protected override string Check(string text)
        {
            if (!Email.IsMatch(text.Trim()))
            {
                return fieldName + " không hợp lệ";
            }
            return null;
        }
    }
}
