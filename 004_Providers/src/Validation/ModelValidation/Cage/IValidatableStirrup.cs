using ScageBusinessLibrary.RectangularCage;

namespace Providers.Validation.ModelValidation.Cage;

/// <summary>
/// A stirrup of a rectangular transversal zone.
/// </summary>
public interface IValidatableStirrup : IValidatableFoldableSteelBar<IStirrupFolding>
{
}
