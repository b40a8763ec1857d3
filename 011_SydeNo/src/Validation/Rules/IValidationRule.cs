/*
 * Rule whose Check returns a bool for a value, with a settable ValidationMessage; T is
 * contravariant.
 */
namespace SydeNo.Validation.Rules;

public interface IValidationRule<in T>
{
    string ValidationMessage { get; set; }

    bool Check(T value);
}
