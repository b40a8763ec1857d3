using Providers.Validation.ModelValidation.CircularPreliminaryDesign;

using ScageBusinessLibrary.PreliminaryDesign;

using SydeNo.ObservableObjects;
using SydeNo.ViewModels;

using UnitsNet;

namespace ViewModels.ObservableModels.CircularPreliminaryDesign;

/// <summary>
/// Interface du observable interaction diagram generator circular preliminary design research paramaters
/// </summary>
public interface IObservableInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters : IObservableModel<IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters, IValidatableInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters>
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
    /// RatioSteelMax.
    /// </summary>
    public IObservableProperty<double> MaxRatio { get; }

    /// <summary>
    /// RatioSteelMin.
    /// </summary>
    public IObservableProperty<double> MinRatio { get; }

    /// <summary>
    /// RatioSteelNumberOfValues.
    /// </summary>
    public IObservableProperty<int> RatioSteelNumberOfValues { get; }
}
