namespace Providers.Validation.ModelValidation;

/// <summary>
/// One line of the rectangular section calculator.
/// </summary>
public interface IValidatableRectangularDesignParameters : IValidatablePolygonDesignParameters
{
}
