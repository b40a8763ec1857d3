namespace ViewModels.ObservableModels.CircularCage;

using Providers.Validation.ModelValidation.CircularCage;

using ScageBusinessLibrary.CircularCage;

using SydeNo.ObservableObjects;
using SydeNo.ViewModels;

using UnitsNet;

/// <summary>
/// Interface de observable circular line bar.
/// </summary>
public interface IObservableCircularLongitudinalBar : IObservableModel<ICircularLongitudinalBar, IValidatableCircularLongitudinalBar>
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
