using UnityEngine.UI;

namespace Assets.Scripts.XocDia.Controllers.Login_Scene
{
    /// <summary>
    /// The field must not be empty or only spaces.
    /// </summary>
    public class NonNullValidator : AbstractValidator
    {
        public NonNullValidator(InputField input, string fieldName) : base(input, fieldName)
        {
        }

        protected override string Check(string text)
        {
            if (text.Trim().Length == 0)
            {
                return fieldName + " không được để trống";
            }
            return null;
        }
    }
}
