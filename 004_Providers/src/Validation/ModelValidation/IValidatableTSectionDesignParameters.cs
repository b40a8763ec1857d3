namespace Providers.Validation.ModelValidation;

/// <summary>
/// One line of the T-section calculator.
/// </summary>
public interface IValidatableTSectionDesignParameters : IValidatablePolygonDesignParameters
{
}
