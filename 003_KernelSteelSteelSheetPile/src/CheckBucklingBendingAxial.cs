/*
 * Checks flexural buckling under combined axial force and bending, using the critical load Ncr,
 * slenderness, Phi and reduction factor Xi from the design section. With a positive Ncr, a ratio
 * NEd/Ncr up to 0.04 lets the section pass without the interaction check. Above that ratio, the
 * interaction sum must not exceed Gamma0/Gamma1. GetValid, GetUf and GetSf give neutral results
 * when buckling is not requested, and GetUf and GetSf also do so for zero NEd. With a nonzero NEd
 * and a non-positive Ncr, GetUf gives 999, GetSf gives 0 and GetValid fails.
 */
using ScageBusinessLibrary.SheetPile;
using ScageBusinessLibrary.SheetPile.Results;
using System;
using System.Linq;

namespace KernelSteel.SteelSheetPile
{
    public class CheckBucklingBendingAxial
    {
        public IResultsBucklingBendingAxial GetResults(DesignSheetSectionEC35 steelSectionEC35, ILoads loadCase, bool bucklingRequested)
        {
            // Without a positive Ncr the quotient is set to 999 so criterion2 fails; e.g. NEd 30
            // against Ncr 1000 gives 0.03, within 0.04.
            double quotientOnN = (steelSectionEC35.Ncr > 0.0) ? (loadCase.NEd / steelSectionEC35.Ncr) : 999.0;
            bool criterion1 = loadCase.NEd <= steelSectionEC35.NplRd;
            bool criterion2 = quotientOnN <= 0.04;
            // Interaction sum: the axial ratio against Xi·NplRd plus 1.15 times the moment ratio,
            // compared with Gamma0/Gamma1; the same sum is kept as criterion3LeftSide for the
            // ratios.
            bool criterion3 = loadCase.NEd / (steelSectionEC35.Xi * steelSectionEC35.NplRd) + 1.15 * loadCase.MEdAbs / steelSectionEC35.McRd <= steelSectionEC35.Gamma0 / steelSectionEC35.Gamma1;

            double criterion3LeftSide = loadCase.NEd / (steelSectionEC35.Xi * steelSectionEC35.NplRd) + 1.15 * loadCase.MEdAbs / steelSectionEC35.McRd;
            // A non-positive Gamma1 gives a right side of 0 here.
            double criterion3RightSide = (steelSectionEC35.Gamma1 > 0.0) ? (steelSectionEC35.Gamma0 / steelSectionEC35.Gamma1) : 0.0;
            bool isNedLessThanNcrRd = loadCase.NEd <= steelSectionEC35.Ncr;
            // The interaction criterion is shown only when buckling is requested, NEd/Ncr exceeds
            // 0.04 and Ncr is positive; the three flags below split it by which of MEd and NEd is
            // nonzero.
            bool showCriterion3 = bucklingRequested && !criterion2 && steelSectionEC35.Ncr > 0.0;
            return new ResultsBucklingBendingAxial
            {
                Ncr = steelSectionEC35.Ncr,
                NcrProduct = 0.04 * steelSectionEC35.Ncr,
                QuotientOnN = quotientOnN,
                IsNedLessThanNcrRd = isNedLessThanNcrRd,
                Needed = loadCase.NEd != 0.0 && bucklingRequested,
                Criterion1 = criterion1,
                Criterion2 = criterion2,
                Criterion3 = criterion3,
                AlphaCte = steelSectionEC35.AlphaCte,
                LambdaBar = steelSectionEC35.Lambda,
                Phi = steelSectionEC35.Phi,
                Xi = steelSectionEC35.Xi,
                ComparisonOnN = (loadCase.NEd < steelSectionEC35.NplRd),
                Criterion3LeftSide = criterion3LeftSide,
                Criterion3RightSide = criterion3RightSide,
                Valid = GetValid(steelSectionEC35, loadCase, criterion2, criterion3, bucklingRequested),
                Uf = GetUf(steelSectionEC35, loadCase, criterion1, criterion2, criterion3LeftSide, criterion3RightSide, bucklingRequested),
                Sf = GetSf(steelSectionEC35, loadCase, criterion1, criterion3LeftSide, criterion3RightSide, bucklingRequested),
                ShowCriterion2 = bucklingRequested,
                ShowCriterion3 = showCriterion3,
                ShowCriterion3NEd = showCriterion3 && loadCase.NEd != 0.0 && loadCase.MEd == 0.0,
                ShowCriterion3MEd = showCriterion3 && loadCase.MEd != 0.0 && loadCase.NEd == 0.0,
                ShowCriterion3Full = showCriterion3 && loadCase.MEd != 0.0 && loadCase.NEd != 0.0
            };
        }

        /// <summary>
        /// Order matters: NEd above NplRd returns the axial ratio first; then, with a positive Ncr,
        /// the interaction ratio left/right applies above 0.04 and the axial ratio applies below
        /// it, e.g. left 0.9 over right 1.0 gives 0.9.
        /// </summary>
        public double GetUf(DesignSheetSectionEC35 steelSectionEC35, ILoads loadCase, bool criterion1, bool criterion2, double criterion3LeftSide, double criterion3RightSide, bool bucklingRequested)
        {
            if (!bucklingRequested || loadCase.NEd == 0.0)
            {
                return 0.0;
            }

            if (!criterion1)
            {
                return (loadCase.NEd / steelSectionEC35.NplRd);
            }

            if (steelSectionEC35.Ncr > 0.0)
            {
                if (!criterion2)
                {
                    return (criterion3LeftSide / criterion3RightSide);
                }
                return (loadCase.NEd / steelSectionEC35.NplRd);
            }

            return 999.0;
        }

        /// <summary>
        /// Mirrors GetUf with reserves instead of ratios, taking the smaller of NplRd/NEd and
        /// right/left above 0.04.
        /// </summary>
        public double GetSf(DesignSheetSectionEC35 steelSectionEC35, ILoads loadCase, bool criterion1, double criterion3LeftSide, double criterion3RightSide, bool bucklingRequested)
        {
            if (!bucklingRequested || loadCase.NEd == 0.0)
            {
                return 999.0;
            }
            if (!criterion1)
            {
                return (steelSectionEC35.NplRd / loadCase.NEd);
            }

            if (steelSectionEC35.Ncr > 0.0)
            {
                if (loadCase.NEd / steelSectionEC35.Ncr <= 0.04)
                {
                    return (steelSectionEC35.NplRd / loadCase.NEd);
                }
                return (Math.Min(steelSectionEC35.NplRd / loadCase.NEd, criterion3RightSide / criterion3LeftSide));
            }

            return 0.0;
        }

        /// <summary>
        /// When buckling is requested with a positive Ncr, passing either criterion2 or criterion3
        /// is enough; without a positive Ncr only a zero NEd passes.
        /// </summary>
        public bool GetValid(DesignSheetSectionEC35 steelSectionEC35, ILoads loadCase, bool criterion2, bool criterion3, bool bucklingRequested)
        {
            if (bucklingRequested)
            {
                if (steelSectionEC35.Ncr > 0.0)
                {
                    if (criterion2)
                    {
                        return true;
                    }
                    if (criterion3)
                    {
                        return true;
                    }
                }
                else if (loadCase.NEd == 0.0)
                {
                    return true;
                }
                return false;
            }
            return true;
        }
    }
}
