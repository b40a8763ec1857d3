namespace ViewModels.ObservableModels.CircularCage;

using Providers.Validation.ModelValidation.CircularCage;

using ScageBusinessLibrary.CircularCage;

using SydeNo.ObservableObjects;
using SydeNo.ViewModels;

using UnitsNet;

/// <summary>
/// Interface de observable circular line bar wizard.
/// </summary>
public interface IObservableLongitudinalBarWizard : IObservableModel<ICircularLongitudinalBarWizard, IValidatableCircularLongitudinalBarWizard>
{
    /// <summary>
    /// Nombre d'armatures.
    /// </summary>
    IObservableProperty<int> N { get; }

    /// <summary>
    /// Position.
    /// </summary>
    IObservableProperty<Length> Position { get; }

    /// <summary>
    /// Angle minimal (premier barre).
    /// </summary>
    IObservableProperty<Angle> AlphaZero { get; }
}
