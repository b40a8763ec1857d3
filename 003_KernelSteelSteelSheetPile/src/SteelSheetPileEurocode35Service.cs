/*
 * Runs the full sheet pile design check for one load case. It builds one DesignSheetSectionEC35,
 * where the class-4 yield reduction happens once, passes it to six checks, and folds their results
 * into one summary. The section passes only if all six checks pass; its utilization is the largest
 * of the six and its safety factor the smallest. A 999 utilization marker from any check therefore
 * outweighs ordinary ratios, while 999 safety factors from unloaded checks are passed over by the
 * minimum.
 */
using ScageBusinessLibrary.SheetPile;
using System;
using System.Linq;

namespace KernelSteel.SteelSheetPile
{
    public class SteelSheetPileEurocode35Service
    {
        public ISteelSheetPileResults GetResults(ISheetSection sheetSection, IBetaFactors betaFactors, IGammaFactors gammaFactors, ILoads loadCase, bool bucklingRequested)
        {
            // Constructing this runs ReduceFy, so every check below sees the same reduced yield
            // and class.
            var d = new DesignSheetSectionEC35(sheetSection, betaFactors, gammaFactors);

            var checkBending = new CheckBending();
            var resultsBending = checkBending.GetResults(d, loadCase);

            var checkBendingShear = new CheckBendingShear();
            var resultsBendingShear = checkBendingShear.GetResults(d, loadCase);

            // This check builds its own CheckBendingShear and CheckBendingAxial results
            // internally, separate from the ones computed here.
            var checkBendingShearAxial = new CheckBendingShearAxial();
            var resultsBendingShearAxial = checkBendingShearAxial.GetResults(d, loadCase, gammaFactors);

            var checkWebShearBuckling = new CheckWebShearBuckling();
            var resultsWebShearBuckling = checkWebShearBuckling.GetResults(d, loadCase);

            var checkBucklingBendingAxial = new CheckBucklingBendingAxial();
            var resultsBucklingBendingAxial = checkBucklingBendingAxial.GetResults(d, loadCase, bucklingRequested);

            var checkBendingAxial = new CheckBendingAxial();
            var resultsBendingAxial = checkBendingAxial.GetResults(d, loadCase);

            // Needed is true when any of NEd, MEdAbs or VEdAbs is nonzero; IsFyReductionNeeded and
            // FyRed are read from d after its reduction.
            return new SteelSheetPileResults
            {
                LoadCase = loadCase,
                DesignSheetSectionEC35 = d,
                IsBucklingRequested = bucklingRequested,
                IsFyReductionNeeded = d.FyReductionNeeded,
                FyRed = d.FyRed,
                ResultsBending = resultsBending,
                ResultsBendingShear = resultsBendingShear,
                ResultsWebShearBuckling = resultsWebShearBuckling,
                ResultsBucklingBendingAxial = resultsBucklingBendingAxial,
                ResultsBendingAxial = resultsBendingAxial,
                ResultsBendingShearAxial = resultsBendingShearAxial,
                Needed = loadCase.NEd != 0.0 || loadCase.MEdAbs != 0.0 || loadCase.VEdAbs != 0.0,
                Valid = resultsBending.Valid && resultsBendingShear.Valid && resultsWebShearBuckling.Valid && resultsBucklingBendingAxial.Valid && resultsBendingAxial.Valid && resultsBendingShearAxial.Valid,
                Uf = Math.Max(resultsBending.Uf, Math.Max(resultsBendingShear.Uf, Math.Max(resultsWebShearBuckling.Uf, Math.Max(resultsBucklingBendingAxial.Uf, Math.Max(resultsBendingAxial.Uf, resultsBendingShearAxial.Uf)))))
                ,
                Sf = Math.Min(resultsBending.Sf, Math.Min(resultsBendingShear.Sf, Math.Min(resultsWebShearBuckling.Sf, Math.Min(resultsBucklingBendingAxial.Sf, Math.Min(resultsBendingAxial.Sf, resultsBendingShearAxial.Sf)))))
            };
        }
    }
}
