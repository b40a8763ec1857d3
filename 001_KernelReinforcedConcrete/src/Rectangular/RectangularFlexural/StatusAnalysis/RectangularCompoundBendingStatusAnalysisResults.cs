/*
 * Holds the values a one-side compound bending analysis produces, with setters internal to the
 * assembly so that only the kernel fills them in.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.CalcParameters;
using UnitsNet;
using ScageBusinessLibrary.Wall;

namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural.StatusAnalysis;

/// <summary>
/// Concrete top and bottom stresses are part of the contract, but GetResults leaves them at their
/// default values.
/// </summary>
public class RectangularCompoundBendingStatusAnalysisResults : IRectangularCompoundBendingStatusAnalysisResults
{
    public Force AxialLoad { get; internal set; }
    public Torque BendingFromCentreOfGravity { get; internal set; }
    public Torque BendingFromTensionSteel { get; internal set; }
    public Length EccentricityFromCentreOfGravity { get; internal set; }
    public Length EccentricityFromTensionSteel { get; internal set; }
    public Pressure ConcreteTopStress { get; internal set; }
    public Pressure ConcreteBottomStress { get; internal set; }
}
