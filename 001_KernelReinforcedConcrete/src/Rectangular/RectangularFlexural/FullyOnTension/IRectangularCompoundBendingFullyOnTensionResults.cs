/*
 * Results for a rectangular section under compound bending fully in tension: two steel areas, each
 * with its strain, stress and eccentricity, plus the axial load, on top of the section and
 * geometry results.
 */
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Uls.Flexural.MuAnalysis;
using UnitsNet;

namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural.FullyOnTension {
/// <summary>
/// Compound Bending Sls Checks 
/// </summary>
public interface IRectangularCompoundBendingFullyOnTensionResults : ISectionResults, IGeometryAnalysis {
	Area As1 { get; set; }
	Area As2 { get; set; }

	Force AxialLoad { get; set; }
	double EpsilonS1 { get; set; }
	double EpsilonS2 { get; set; }
	Length EccentricityAs1 { get; set; }
	Length EccentricityAs2 { get; set; }

	Pressure SigmaS1 { get; set; }
	Pressure SigmaS2 { get; set; }
}
}
