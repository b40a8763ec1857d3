namespace ViewModels.ObservableModels.Cage;

using Providers.Validation.ModelValidation.Cage;

using ScageBusinessLibrary.RectangularCage;

using SydeNo.ObservableObjects;
using SydeNo.ViewModels;

using UnitsNet;

/// <summary>
/// Interfaces du observable transversal zone.
/// </summary>
public interface IObservableRectangularTransversalZone : IObservableModel<IRectangularTransversalZone, IValidatableRectangularTransversalZone>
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
