/*
 * Flexural status of a rectangular section under compound bending. For both SLS and ULS it holds a
 * status and a detailed analysis for negative and for positive bending, plus a method that
 * generates the analyses and statuses.
 */
using ScageBusinessLibrary.Wall;

namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural.StatusAnalysis {
public interface IRectangularCompoundBendingFlexuralStatus {
	EnumCompoundBendingStatus SlsFlexuralStatusNegative { get; }
	EnumCompoundBendingStatus SlsFlexuralStatusPositive { get; }

	RectangularCompoundBendingFlexuralStatusAnalysis SlsNegativeStatusAnalysis { get; }
	RectangularCompoundBendingFlexuralStatusAnalysis SlsPositiveStatusAnalysis { get; }

	EnumCompoundBendingStatus UlsFlexuralStatusNegative { get; }
	EnumCompoundBendingStatus UlsFlexuralStatusPositive { get; }

	RectangularCompoundBendingFlexuralStatusAnalysis UlsNegativeStatusAnalysis { get; }
	RectangularCompoundBendingFlexuralStatusAnalysis UlsPositiveStatusAnalysis { get; }

	void GenerateAnalysisAndStatus();
}
}
