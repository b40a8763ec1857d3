namespace ViewModels.ObservableModels.CircularCage;

using Providers.Validation.ModelValidation.CircularCage;

using ScageBusinessLibrary.CircularCage;

using SydeNo.ObservableObjects;
using SydeNo.ViewModels;

using UnitsNet;

/// <summary>
/// Interface du observable circular cage element.
/// </summary>
public interface IObservableCircularCageElement : IObservableModel<ICircularCageElement, IValidatableCircularCageElement>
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
