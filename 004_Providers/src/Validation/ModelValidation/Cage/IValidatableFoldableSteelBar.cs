using ScageBusinessLibrary.SharedCage;
using SydeNo.Validation;

namespace Providers.Validation.ModelValidation.Cage;

/// <summary>
/// A folded bar of a rectangular cage (hoop, stirrup, cross tie) with its folding.
/// </summary>
public interface IValidatableFoldableSteelBar<T> : IValidatableModel<IFoldableSteelBar<T>> where T : IFolding
{
}
