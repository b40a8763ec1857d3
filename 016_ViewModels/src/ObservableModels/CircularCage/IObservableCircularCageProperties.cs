namespace ViewModels.ObservableModels.CircularCage;

using Providers.Validation.ModelValidation.CircularCage;

using ScageBusinessLibrary.CircularCage;

using SydeNo.ObservableObjects;
using SydeNo.ViewModels;

using UnitsNet;

/// <summary>
/// Interface du observable circular cage properties.
/// </summary>
public interface IObservableCircularCageProperties : IObservableModel<ICircularCageProperties, IValidatableCircularCageProperties>
{
    /// <summary>
    /// Longueur max des barres logitudinales.
    /// </summary>
    IObservableProperty<Length> MaxLongitudinalBarLength { get; }

    /// <summary>
    /// Distance minimale entre 2 niveaux d'armatures transversales.
    /// </summary>
    IObservableProperty<Length> MinimalDistanceBetweenTransversalZoneLevels { get; }

    /// <summary>
    /// Distance minimale à la paroi.
    /// </summary>
    IObservableProperty<Length> MinimalDistanceWithWall { get; }
}
