namespace ViewModels.ObservableModels.CircularPreliminaryDesign;

using Providers.Validation.ModelValidation.CircularPreliminaryDesign;

using ScageBusinessLibrary.PreliminaryDesign;

using SydeNo.ObservableObjects;
using SydeNo.ViewModels;

using UnitsNet;

/// <summary>
/// Interface du observable diameter.
/// </summary>
public interface IObservableDiameter : IObservableModel<IDiameter, IValidatableDiameter>
{
    /// <summary>
    /// Value.
    /// </summary>
    public IObservableProperty<Length> Value { get; }
}
