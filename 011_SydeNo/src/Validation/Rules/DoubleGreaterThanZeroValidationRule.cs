using SydeNo.Localisation;

namespace SydeNo.Validation.Rules
{
    public class DoubleGreaterThanZeroValidationRule : IValidationRule<double>
    {
        /// <summary>
        /// Message retourné en cas d'échec du critère
        /// </summary>
        public string ValidationMessage { get; set; }

        /// <summary>
        /// Le critère est de vérifier que la valeur est supérieure à zéro
        /// </summary>
        public DoubleGreaterThanZeroValidationRule()
        {}

        /// <summary>
        /// Vérifie que la valeur est supérieure à zéro
        /// </summary>
        /// <param name="value">Valeur à vérifier</param>
        public bool Check(double value)
        {
            // Reset on every check, so a passing value leaves an empty message.
            ValidationMessage = string.Empty;
            // Zero fails. NaN passes, because NaN <= 0 is false.
            if (value <= 0.0)
            {
                ValidationMessage = LocalizationProvider.Get("GreaterToZeroErrorMessage");
                return false;
            }
            return true;
        }
    }
}
