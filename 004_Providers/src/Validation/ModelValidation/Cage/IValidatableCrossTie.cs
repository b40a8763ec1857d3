using ScageBusinessLibrary.RectangularCage;

namespace Providers.Validation.ModelValidation.Cage;

/// <summary>
/// A cross tie of a rectangular transversal zone.
/// </summary>
public interface IValidatableCrossTie : IValidatableFoldableSteelBar<ICrossTieFolding>
{
}
