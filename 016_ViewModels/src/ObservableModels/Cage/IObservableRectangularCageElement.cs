namespace ViewModels.ObservableModels.Cage;

using Providers.Validation.ModelValidation.Cage;

using ScageBusinessLibrary.RectangularCage;

using SydeNo.ObservableObjects;
using SydeNo.ViewModels;

using UnitsNet;

/// <summary>
/// Interface du observable cage element.
/// </summary>
public interface IObservableRectangularCageElement : IObservableModel<IRectangularCageElement, IValidatableRectangularCageElement>
{
    /// <summary>
    /// Position du haut.
    /// </summary>
    IObservableProperty<Length> Ztop { get; }

    /// <summary>
    /// Position du bas.
    /// </summary>
    IObservableProperty<Length> Zbottom { get; }
}
