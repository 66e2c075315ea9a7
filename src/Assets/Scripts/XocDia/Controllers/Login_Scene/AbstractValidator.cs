using UnityEngine.UI;

namespace Assets.Scripts.XocDia.Controllers.Login_Scene
{
    /// <summary>
    /// A check of one input field of a form. The views keep a list of them and stop at the first
    /// failure: Valid() returns null when the field passes, otherwise the message, which
    /// GetErrorMessage() then returns for the dialog. The message names the field, e.g.
    /// "Tên đăng nhập không được để trống".
    /// </summary>
    public abstract class AbstractValidator
    {
        protected InputField input;

        /// <summary>
        /// The field's name as the user sees it, e.g. "Mật khẩu".
        /// </summary>
        protected string fieldName;

        private string errorMessage;

        protected AbstractValidator(InputField input, string fieldName)
        {
            this.input = input;
            this.fieldName = fieldName;
        }

        /// <summary>
        /// Null when the field is valid, else the error message.
        /// </summary>
        public string Valid()
        {
            errorMessage = Check(GetText());
            return errorMessage;
        }

        /// <summary>
        /// Message of the last failed Valid(); null when it passed.
        /// </summary>
        public string GetErrorMessage()
        {
            return errorMessage;
        }

        /// <summary>
        /// The message for the field's text, or null when it is valid.
        /// </summary>
        protected abstract string Check(string text);

        protected string GetText()
        {
            if (input == null || input.text == null)
            {
                return string.Empty;
            }
            return input.text;
        }
    }
}
