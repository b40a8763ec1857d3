/*
 * Validation result holder whose Validate method returns a bool.
 */
namespace SydeNo.Validation;

public interface IValidatable : IValidationResult
{
    public bool Validate();
}
