/*
 * Holds the landmarks of a T-section concrete interaction diagram: concrete states at four
 * compressed heights and four straight lines drawn through them.
 */
using UnitsNet;

namespace KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralCalculation
{
    public class TSectionBoundaryPointsAndLines : ITSectionBoundaryPointsAndLines
    {
        #region properties implementing ITSectionBoundaryPointsAndLines

        public ITSectionUlsFlexuralStatusResults PointO { get; set; }
        public ITSectionUlsFlexuralStatusResults PointD { get; set; }
        public ITSectionUlsFlexuralStatusResults PointE { get; set; }
        public ITSectionUlsFlexuralStatusResults PointF { get; set; }
        /// <summary>
        /// Item1 is the slope in 1/m and Item2 the intercept, so each line reads N = Item2 +
        /// Item1·M in MN and MN·m.
        /// </summary>
        public Tuple<double, Force> LineD { get; set; }
        public Tuple<double, Force> LineE { get; set; }
        public Tuple<double, Force> LineF { get; set; }
        public Tuple<double, Force> LineOF { get; set; }

        #endregion




    }
}
