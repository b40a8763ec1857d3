namespace ViewModels.ObservableModels.Cage;

using Providers.Validation.ModelValidation.Cage;

using ScageBusinessLibrary.RectangularCage;

using SydeNo.ObservableObjects;

/// <summary>
/// Observable wrapper of a rectangular cage, with change and validation support.
/// </summary>
public interface IObservableRectangularCage : IObservableModel<IRectangularCage, IValidatableRectangularCage>
{
}
