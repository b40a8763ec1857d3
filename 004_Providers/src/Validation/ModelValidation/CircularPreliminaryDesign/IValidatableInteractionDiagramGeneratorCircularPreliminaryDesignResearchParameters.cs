/*
 * Exposes the interaction diagram generator's search parameters as validatable properties. Unlike
 * the pile search, it has no minimum transversal ratio.
 */
using System.Collections.Generic;
using ScageBusinessLibrary.PreliminaryDesign;
using SydeNo.Validation;
using UnitsNet;

namespace Providers.Validation.ModelValidation.CircularPreliminaryDesign;

/// <summary>
/// The search parameters of the interaction diagram generator.
/// </summary>
public interface IValidatableInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters : IValidatableModel<IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters>
{
    /// <summary>
    /// MaxRatio and MinRatio bound the longitudinal steel ratio, as the implementation's messages
    /// show.
    /// </summary>
    IValidatableProperty<double> MaxRatio { get; }
    IValidatableProperty<double> MinRatio { get; }
    IValidatableProperty<int> RatioSteelNumberOfValues { get; }
    IValidatableProperty<Length> SteelPositionFromEdge { get; }
    IValidatableProperty<Pressure> SteelSlsAllowedStress { get; }
    List<IValidatableDiameter> DiameterItems { get; }
}
