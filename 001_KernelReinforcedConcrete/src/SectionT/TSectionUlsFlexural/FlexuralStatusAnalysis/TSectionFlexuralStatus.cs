/*
 * Holds the ULS and SLS compound-bending status for positive and negative moment, each starting as
 * Nul until the status analyser sets it.
 */
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Wall;

namespace KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralStatusAnalysis
{
    public class TSectionFlexuralStatus : ITSectionFlexuralStatus
    {
        /// <summary>
        /// Nul as the default means "no load" to the code that reads these statuses.
        /// </summary>
        public EnumCompoundBendingStatus UlsPositiveFlexuralStatus { get; set; } = EnumCompoundBendingStatus.Nul;
        public EnumCompoundBendingStatus SlsPositiveFlexuralStatus { get; set; } = EnumCompoundBendingStatus.Nul;
        public EnumCompoundBendingStatus UlsNegativeFlexuralStatus { get; set; } = EnumCompoundBendingStatus.Nul;
        public EnumCompoundBendingStatus SlsNegativeFlexuralStatus { get; set; } = EnumCompoundBendingStatus.Nul;
    }
}
