namespace ViewModels.ObservableModels.CircularCage;

using Providers.Validation.ModelValidation.CircularCage;

using ScageBusinessLibrary.CircularCage;

using SydeNo.ObservableObjects;
using SydeNo.ViewModels;

using UnitsNet;

/// <summary>
/// Interface de observable postional line bar type.
/// </summary>
public interface IObservablePositionedBarType : IObservableModel<IPositionedBarType, IValidatablePositionedBarType>
{
    /// <summary>
    /// Edge distance.
    /// </summary>
    IObservableProperty<Length> EdgeDistance { get; }

    /// <summary>
    /// Position angle.
    /// </summary>
    IObservableProperty<Angle> Alpha { get; }
}
