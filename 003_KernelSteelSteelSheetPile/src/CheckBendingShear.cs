/*
 * Checks bending combined with shear. GetResults derives the shear interaction factor rho and
 * computes the shear-reduced moment resistance in GetMvRd. It decides whether that reduction
 * applies by comparing VEdAbs with half of VplRd. GetValid and GetUf then combine the shear
 * comparison with the moment comparison only when the reduction applies.
 */
using ScageBusinessLibrary.SheetPile;
using ScageBusinessLibrary.SheetPile.Results;
using System;
using System.Linq;

namespace KernelSteel.SteelSheetPile
{
    public class CheckBendingShear
    {
        public IResultsBendingShear GetResults(DesignSheetSectionEC35 steelSectionEC35, ILoads loadCase)
        {
            // Falls back to the elastic modulus when Wpl is zero.
            double wplUsed = (steelSectionEC35.Wpl != 0) ? steelSectionEC35.Wpl : steelSectionEC35.Wel;
            // rho = (2·VEd/VplRd − 1)²; e.g. VEd at 0.75·VplRd gives 0.25 and exactly half gives
            // 0. It is not clamped here and affects validity and utilization only through mvRd,
            // when the reduction applies.
            double rho = Math.Pow(2 * loadCase.VEdAbs / steelSectionEC35.VplRd - 1, 2);
            double mvRd = GetMvRd(steelSectionEC35, wplUsed, rho);
            double halfVplRd = 0.5 * steelSectionEC35.VplRd;
            // The reduction applies only when shear exceeds half the plastic shear resistance; a
            // shear of exactly half does not trigger it.
            bool mReductionNeeded = !(loadCase.VEdAbs <= halfVplRd);
            bool comparisonOnM = loadCase.MEdAbs <= mvRd;
            bool comparisonOnV = loadCase.VEdAbs <= steelSectionEC35.VplRd;
            bool needed = loadCase.VEdAbs != 0.0;
            return new ResultsBendingShear
            {
                HalfVplRd = halfVplRd,
                MvRd = mvRd,
                Rho = rho,
                VplRd = steelSectionEC35.VplRd,
                Av = steelSectionEC35.ShearArea,
                ComparisonOnM = comparisonOnM,
                ComparisonOnV = comparisonOnV,
                MReductionNeeded = mReductionNeeded,
                ShowComparisonOnM = mReductionNeeded,
                Needed = needed,
                Valid = GetValid(comparisonOnM, comparisonOnV, mReductionNeeded),
                Sf = (loadCase.VEdAbs != 0.0) ? (steelSectionEC35.VplRd / loadCase.VEdAbs) : 999.0,
                Uf = GetUf(steelSectionEC35, loadCase, needed, mvRd, mReductionNeeded)
            };
        }

        /// <summary>
        /// Subtracts a rho-weighted shear term from BetaB·W·Bd, scales by Fy/Gamma0, divides by Bd
        /// and clamps to [0, McRd]; Alpha is taken in degrees and converted to radians for
        /// Math.Sin.
        /// </summary>
        public double GetMvRd(DesignSheetSectionEC35 steelSectionEC35, double wplUsed, double rho)
        {
            return Math.Max(0.0, Math.Min(steelSectionEC35.McRd, 
                ((steelSectionEC35.BetaB * wplUsed * steelSectionEC35.Bd - 
                rho * Math.Pow(steelSectionEC35.ShearArea * steelSectionEC35.Bd, 2) / 
                (8 * steelSectionEC35.Tw * Math.Sin(steelSectionEC35.Alpha * Math.PI / 180.0))) 
                * steelSectionEC35.Fy / steelSectionEC35.Gamma0 / steelSectionEC35.Bd)));
        }

        /// <summary>
        /// Shear above VplRd fails outright; otherwise the moment comparison counts only when the
        /// reduction applies.
        /// </summary>
        public bool GetValid(bool comparisonOnM, bool comparisonOnV, bool mReductionNeeded)
        {
            if (!comparisonOnV)
            {
                return false;
            }
            if (!mReductionNeeded)
            {
                return true;
            }
            if (comparisonOnM)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// With the reduction, utilization is the larger of the shear and moment ratios, and a
        /// non-positive mvRd gives the marker 10; without it only the shear ratio counts, and zero
        /// shear gives 0.
        /// </summary>
        public double GetUf(DesignSheetSectionEC35 steelSectionEC35, ILoads loadCase, bool needed, double mvRd, bool mReductionNeeded)
        {
            if (mReductionNeeded)
            {
                if (!(mvRd > 0.0))
                {
                    return 10.0;
                }
                return Math.Max(loadCase.VEdAbs / steelSectionEC35.VplRd, loadCase.MEdAbs / mvRd);
            }
            if (needed)
            {
                return loadCase.VEdAbs / steelSectionEC35.VplRd;
            }
            return 0.0;
        }
    }
}
