using UnityEngine.UI;

namespace Assets.Scripts.XocDia.Controllers.Login_Scene
{
    /// <summary>
    /// The field's length must be between min and max characters, both included.
    /// </summary>
    public class SizeValidator : AbstractValidator
    {
        private int min;
        private int max;

        public SizeValidator(InputField input, string fieldName, int min, int max) : base(input, fieldName)
        {
            this.min = min;
            this.max = max;
        }

        protected override string Check(string text)
        {
            if (text.Length < min || text.Length > max)
            {
                return fieldName + " phải có từ " + min + " đến " + max + " ký tự";
            }
            return null;
        }
    }
}
