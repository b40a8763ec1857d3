namespace ViewModels.ObservableModels.Cage;

using Providers.Validation.ModelValidation.Cage;

using ScageBusinessLibrary.RectangularCage;

using SydeNo.ObservableObjects;
using SydeNo.ViewModels;

using UnitsNet;

/// <summary>
/// Interface du observable line bar.
/// </summary>
public interface IObservableRectangularLongitudinalBar : IObservableModel<IRectangularLongitudinalBar, IValidatableRectangularLongitudinalBar>
{
    /// <summary>
    /// Niveau du haut.
    /// </summary>
    IObservableProperty<Length> Ztop { get; }

    /// <summary>
    /// Niveau du bas.
    /// </summary>
    IObservableProperty<Length> Zbottom { get; }
}
