/*
 * Exposes the pile search parameters as separately validatable properties, with the diameters to
 * try given as a list of their own validatable items.
 */
using System.Collections.Generic;
using ScageBusinessLibrary.PreliminaryDesign;
using SydeNo.Validation;
using UnitsNet;

namespace Providers.Validation.ModelValidation.CircularPreliminaryDesign;

/// <summary>
/// The search parameters of the pile preliminary design.
/// </summary>
public interface IValidatableCircularPreliminaryDesignResearchParameters : IValidatableModel<ICircularPreliminaryDesignResearchParameters>
{
    /// <summary>
    /// The ratios are plain doubles, while the position and the stress carry units.
    /// </summary>
    IValidatableProperty<double> LongitudinalRatioSteelMax { get; }
    IValidatableProperty<double> LongitudinalRatioSteelMin { get; }
    IValidatableProperty<double> TransversalRatioMin { get; }
    IValidatableProperty<int> RatioSteelNumberOfValues { get; }
    IValidatableProperty<Length> SteelPositionFromEdge { get; }
    IValidatableProperty<Pressure> SteelSlsAllowedStress { get; }
    List<IValidatableDiameter> DiameterItems { get; }
}
