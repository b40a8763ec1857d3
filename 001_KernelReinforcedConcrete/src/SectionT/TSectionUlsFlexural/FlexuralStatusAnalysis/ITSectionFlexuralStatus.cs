/*
 * Settable compound bending statuses of a T section for SLS and ULS, each for negative and
 * positive bending.
 */
using ScageBusinessLibrary.Wall;

namespace KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralStatusAnalysis {
public interface ITSectionFlexuralStatus
{
	EnumCompoundBendingStatus SlsNegativeFlexuralStatus { get; set; }
	EnumCompoundBendingStatus SlsPositiveFlexuralStatus { get; set; }
	EnumCompoundBendingStatus UlsNegativeFlexuralStatus { get; set; }
	EnumCompoundBendingStatus UlsPositiveFlexuralStatus { get; set; }
}
}
