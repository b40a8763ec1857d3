namespace ViewModels.ObservableModels.Cage;

using Providers.Validation.ModelValidation.Cage;

using ScageBusinessLibrary.RectangularCage;

using SydeNo.ObservableObjects;

using UnitsNet;

/// <summary>
/// Interface de l'observable cage properties.
/// </summary>
public interface IObservableCageProperties : IObservableModel<ICageProperties, IValidatableCageProperties>
{
    /// <summary>
    /// Epaisseur de la cage.
    /// </summary>
    IObservableProperty<Length> Thickness { get; }

    /// <summary>
    /// Largeur de la cage.
    /// </summary>
    IObservableProperty<Length> Width { get; }

    /// <summary>
    /// Nombre de cadres.
    /// </summary>
    IObservableProperty<int> GroupsCount { get; }

    /// <summary>
    /// Upper bound on the length of one cage element.
    /// </summary>
    IObservableProperty<Length> MaxElementLength { get; }

    /// <summary>
    /// Upper bound on the length of a single longitudinal bar.
    /// </summary>
    IObservableProperty<Length> MaxLongitudinalBarLength { get; }

    IObservableProperty<Length> MinimalZoneDistance { get; }

    /// <summary>
    /// Smallest allowed gap between two beds of bars.
    /// </summary>
    IObservableProperty<Length> MinimumDistanceBetweenBarBeds { get; }

    IObservableProperty<Length> Offset { get; }

    IObservableProperty<Length> DTop { get; }

    IObservableProperty<Length> DBottom { get; }

    /// <summary>
    /// Number of bar ends to check; an int, so callers should expect zero.
    /// </summary>
    IObservableProperty<int> NumberOfBarEndsToBeChecked { get; }
}
