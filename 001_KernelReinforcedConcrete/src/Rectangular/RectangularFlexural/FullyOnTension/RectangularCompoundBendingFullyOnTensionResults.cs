/*
 * Carries the result of a fully tensioned section design: the axial load, the eccentricities,
 * areas, stresses and strains of the two steel layers, and everything inherited from
 * SectionResults, with no logic of its own.
 */
using ScageBusinessLibrary.Results.Design;

namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural.FullyOnTension;
public class RectangularCompoundBendingFullyOnTensionResults : SectionResults, IRectangularCompoundBendingFullyOnTensionResults
{
    public UnitsNet.Force AxialLoad { get; set; }
    public UnitsNet.Length EccentricityAs1 { get; set; }
    public UnitsNet.Length EccentricityAs2 { get; set; }
    public UnitsNet.Area As1 { get; set; }
    public UnitsNet.Area As2 { get; set; }
    public UnitsNet.Pressure SigmaS1 { get; set; }
    public UnitsNet.Pressure SigmaS2 { get; set; }
    public double EpsilonS1 { get; set; }
    public double EpsilonS2 { get; set; }
}
