/*
 * Checks web shear buckling: the web ratio C/Tw/Epsilon decides whether the check applies, and
 * only then is VEdAbs compared with the section's VbRd for validity and utilization.
 */
using ScageBusinessLibrary.SheetPile;
using ScageBusinessLibrary.SheetPile.Results;

namespace KernelSteel.SteelSheetPile
{
    public class CheckWebShearBuckling
    {
        public IResultsWebShearBuckling GetResults(DesignSheetSectionEC35 steelSectionEC35, ILoads loadCase)
        {
            // e.g. C 300, Tw 10 and Epsilon 1 give 30, which is not above 72, so Uf is 0 and the
            // check passes; Epsilon is the reduced value for a section read as class 4.
            double firstQuotient = steelSectionEC35.C / steelSectionEC35.Tw / steelSectionEC35.Epsilon;
            bool firstComparaison = !(firstQuotient <= 72.0);
            bool needed = loadCase.VEdAbs != 0.0;
            bool comparisonOnV = loadCase.VEdAbs <= steelSectionEC35.VbRd;
            // Valid fails only when shear is present, the ratio exceeds 72 and VEdAbs exceeds
            // VbRd; Sf is reported from VbRd whenever shear is nonzero.
            return new ResultsWebShearBuckling
            {
                ComparisonOnV = comparisonOnV,
                FirstQuotient = firstQuotient,
                FirstComparaison = firstComparaison,
                LambdaBar = steelSectionEC35.LambdaBarre,
                Fbv = steelSectionEC35.Fvb,
                VbRd = steelSectionEC35.VbRd,
                ShowComparaisonOnV = firstComparaison,
                ShowRestOfCheck = firstComparaison,
                Needed = needed,
                Valid = (!needed || !firstComparaison) || comparisonOnV,
                Sf = (loadCase.VEdAbs != 0.0) ? (steelSectionEC35.VbRd / loadCase.VEdAbs) : 999.0,
                Uf = (firstComparaison ? (loadCase.VEdAbs / steelSectionEC35.VbRd) : 0.0)
            };
        }
    }
}
