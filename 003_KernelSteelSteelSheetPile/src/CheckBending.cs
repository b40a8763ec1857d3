/*
 * Checks bending resistance against the absolute design moment, scaling McRd by RhoP and returning
 * the need flag, pass flag, safety factor and utilization in one result; GetUf turns the same
 * moment and resistance into a utilization ratio.
 */
using ScageBusinessLibrary.SheetPile;
using ScageBusinessLibrary.SheetPile.Results;

namespace KernelSteel.SteelSheetPile
{
    public class CheckBending
    {
        public IResultsBending GetResults(DesignSheetSectionEC35 steelSectionEC35, ILoads loadCase)
        {
            // RhoP is 1.0 for every section that is not formed, so only formed sections have their
            // bending resistance scaled down here.
            double mcRd = steelSectionEC35.RhoP * steelSectionEC35.McRd;
            return new ResultsBending
            {
                Wused = steelSectionEC35.W,
                Needed = loadCase.MEdAbs != 0.0,
                McRd = mcRd,
                Valid = loadCase.MEdAbs <= mcRd,
                Sf = (loadCase.MEdAbs != 0.0) ? (mcRd / loadCase.MEdAbs) : 999.0,
                Uf = GetUf(loadCase, mcRd)
            };
        }

        /// <summary>
        /// Utilization is MEdAbs over mcRd, e.g. 50 against 100 gives 0.5; zero moment gives 0, and
        /// a zero resistance under load gives the marker 999 rather than dividing by zero.
        /// </summary>
        public double GetUf(ILoads loadCase, double mcRd)
        {
            if (loadCase.MEdAbs == 0)
            {
                return 0;
            }
            else if(loadCase.MEdAbs != 0 && mcRd == 0)
            {
                return 999;
            }
            else
            {
                return (loadCase.MEdAbs / mcRd);
            }
        }
    }
}
