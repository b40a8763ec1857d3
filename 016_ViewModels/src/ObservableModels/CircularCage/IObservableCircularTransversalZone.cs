namespace ViewModels.ObservableModels.CircularCage;

using Providers.Validation.ModelValidation.CircularCage;

using ScageBusinessLibrary.CircularCage;

using SydeNo.ObservableObjects;
using SydeNo.ViewModels;

using UnitsNet;

/// <summary>
/// Interface de observable circular transversal zone.
/// </summary>
public interface IObservableCircularTransversalZone : IObservableModel<ICircularTransversalZone, IValidatableCircularTransversalZone>
{
    /// <summary>
    /// Position du haut.
    /// </summary>
    IObservableProperty<Length> Ztop { get; }

    /// <summary>
    /// Espacement.
    /// </summary>
    IObservableProperty<Length> Spacing { get; }
}
