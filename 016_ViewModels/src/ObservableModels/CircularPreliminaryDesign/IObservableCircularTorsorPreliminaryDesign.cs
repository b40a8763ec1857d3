namespace ViewModels.ObservableModels.CircularPreliminaryDesign;

using Providers.Validation.ModelValidation.CircularPreliminaryDesign;

using ScageBusinessLibrary.Loads;

using SydeNo.ObservableObjects;
using SydeNo.ViewModels;

using UnitsNet;

/// <summary>
/// Observable interface of the circular torsor preliminary design.
/// </summary>
public interface IObservableCircularTorsorPreliminaryDesign : IObservableModel<ICircularTorsorPreliminaryDesign, IValidatableCircularTorsorPreliminaryDesign>
{
    /// <summary>
    /// N.
    /// </summary>
    public IObservableProperty<Force> N { get; }

    /// <summary>
    /// Mx.
    /// </summary>
    public IObservableProperty<Torque> Mx { get; }

    /// <summary>
    /// My.
    /// </summary>
    public IObservableProperty<Torque> My { get; }

    /// <summary>
    /// Vx.
    /// </summary>
    public IObservableProperty<Force> Vx { get; }

    /// <summary>
    /// Vy.
    /// </summary>
    public IObservableProperty<Force> Vy { get; }
}
