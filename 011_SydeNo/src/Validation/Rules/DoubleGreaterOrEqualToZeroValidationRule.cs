using SydeNo.Localisation;

namespace SydeNo.Validation.Rules
{
    public class DoubleGreaterOrEqualToZeroValidationRule : IValidationRule<double>
    {
        /// <summary>
        /// Message retourné en cas d'échec du critère
        /// </summary>
        public string ValidationMessage { get; set; }

        /// <summary>
        /// Le critère est de vérifier que la valeur est supérieure ou égale à zéro
        /// </summary>
        public DoubleGreaterOrEqualToZeroValidationRule()
        { }

        /// <summary>
        /// Vérifie que la valeur est supérieure ou égale à zéro
        /// </summary>
        /// <param name="value">Valeur à vérifier</param>
        public bool Check(double value)
        {
            // Reset on every check, so a passing value leaves an empty message.
            ValidationMessage = string.Empty;
            // Zero passes. NaN also passes, because any comparison with NaN is false.
            if (value < 0.0)
            {
                ValidationMessage = LocalizationProvider.Get("GreaterOrEqualToZeroErrorMessage");
                return false;
            }
            return true;
        }
    }
}
