namespace ViewModels.ObservableModels.CircularPreliminaryDesign;

using Providers.Validation.ModelValidation.CircularPreliminaryDesign;

using ScageBusinessLibrary.PreliminaryDesign;

using SydeNo.ObservableObjects;
using SydeNo.ViewModels;

using UnitsNet;

/// <summary>
/// Interface du observable circular preliminary design research parameters
/// </summary>
public interface IObversableCircularPreliminaryDesignResearchParameters : IObservableModel<ICircularPreliminaryDesignResearchParameters, IValidatableCircularPreliminaryDesignResearchParameters>
{
    /// <summary>
    /// SteelPositionFromEdge.
    /// </summary>
    public IObservableProperty<Length> SteelPositionFromEdge { get; }

    /// <summary>
    /// SteelSlsAllowedStress.
    /// </summary>
    public IObservableProperty<Pressure> SteelSlsAllowedStress { get; }

    /// <summary>
    /// LongitudinalRatioSteelMax.
    /// </summary>
    public IObservableProperty<double> LongitudinalRatioSteelMax { get; }

    /// <summary>
    /// LongitudinalRatioSteelMin.
    /// </summary>
    public IObservableProperty<double> LongitudinalRatioSteelMin { get; }

    /// <summary>
    /// TransversalRatioMin.
    /// </summary>
    public IObservableProperty<double> TransversalRatioMin { get; }

    /// <summary>
    /// RatioSteelNumberOfValues.
    /// </summary>
    public IObservableProperty<int> RatioSteelNumberOfValues { get; }
}
