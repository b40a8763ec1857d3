namespace ViewModels.ObservableModels.Cage;

using Providers.Validation.ModelValidation.Cage;

using ScageBusinessLibrary.SharedCage;

using SydeNo.ObservableObjects;
using SydeNo.ViewModels;

using UnitsNet;

/// <summary>
/// Interface du observable concreting column.
/// </summary>
public interface IObservableConcretingColumn : IObservableModel<IConcretingColumn, IValidatableConcretingColumn>
{
    /// <summary>
    /// Position en X.
    /// </summary>
    IObservableProperty<Length> XPosition { get; }

    /// <summary>
    /// Position en Y.
    /// </summary>
    IObservableProperty<Length> YPosition { get; }

    /// <summary>
    /// Diamètre de la colonne.
    /// </summary>
    IObservableProperty<Length> Diameter { get; }
}
