/*
 * Checks combined bending and axial force. GetResults takes the factors k1 and k2 from GetK1 and
 * GetK2, which depend on class and sheet pile type, reduces the moment resistance for the axial
 * ratio, and evaluates three criteria that feed the pass flag and utilization. The axial ratio
 * NEd/NplRd is compared with k1, and only when it exceeds k1 does the reduced moment resistance
 * enter the check, which ShowComparisonOnM signals.
 */
using ScageBusinessLibrary.SheetPile;
using ScageBusinessLibrary.SheetPile.Results;
using System;
using System.Linq;

namespace KernelSteel.SteelSheetPile
{
    public class CheckBendingAxial
    {
        public IResultsBendingAxial GetResults(DesignSheetSectionEC35 steelSectionEC35, ILoads loadCase)
        {
            double k1 = GetK1(steelSectionEC35);
            double k2 = GetK2(steelSectionEC35);

            // Reduced moment resistance is clamped to [0, McRd]; e.g. k2 1.33, McRd 100 and
            // NEd/NplRd 0.5 give min(100, 66.5) = 66.5, and NEd above NplRd gives 0.
            double mNRd = Math.Max(0.0, Math.Min(steelSectionEC35.McRd, k2 * steelSectionEC35.McRd * (1.0 - loadCase.NEd / steelSectionEC35.NplRd)));
            bool criterion1 = loadCase.NEd <= steelSectionEC35.NplRd;
            bool criterion2 = loadCase.NEd / steelSectionEC35.NplRd <= k1;
            bool criterion3 = loadCase.MEdAbs <= mNRd;
            // Valid needs criterion1 plus either a small axial ratio or a moment within mNRd; Sf
            // is the smaller of the axial and moment reserves only when both forces are nonzero,
            // and 999 otherwise.
            return new ResultsBendingAxial
            {
                MNRd = mNRd,
                K1 = k1,
                K2 = k2,
                NplRd = steelSectionEC35.NplRd,
                K1NplRd = GetK1NplRd(steelSectionEC35, k1),
                Criterion1 = criterion1,
                Criterion2 = criterion2,
                Criterion3 = criterion3,
                ShowComparisonOnM = !criterion2,
                Needed = loadCase.NEd != 0.0,
                Valid = (criterion1 && criterion2) || (criterion1 && criterion3),
                Sf = (loadCase.NEd != 0.0 && loadCase.MEdAbs != 0.0) ? Math.Min(steelSectionEC35.NplRd / loadCase.NEd, mNRd / loadCase.MEdAbs) : 999.0,
                Uf = GetUf(steelSectionEC35, loadCase, mNRd, criterion1, criterion2)
            };
        }

        /// <summary>
        /// Chooses the governing ratio: 0 with no loads, the larger of the axial and moment ratios
        /// when the axial ratio exceeds k1, the axial ratio alone when it is within k1, and 999
        /// when NEd exceeds NplRd.
        /// </summary>
        public double GetUf(DesignSheetSectionEC35 steelSectionEC35, ILoads loadCase, double mNRd, bool criterion1, bool criterion2)
        {
            if (loadCase.NEd == 0 && loadCase.MEdAbs == 0)
            {
                return 0;
            }
            if (criterion1 && !criterion2)
            {
                return Math.Max(loadCase.NEd / steelSectionEC35.NplRd, loadCase.MEdAbs / mNRd);
            }
            if (criterion1)
            {
                return (loadCase.NEd / steelSectionEC35.NplRd);
            }
            return 999;
        }

        /// <summary>
        /// Class 1 or 2 sections that are not formed get 0.25; formed class 1 or 2 sections and
        /// every other class get 0.1.
        /// </summary>
        public double GetK1(DesignSheetSectionEC35 steelSectionEC35)
        {
            if (steelSectionEC35.Class == 1 || steelSectionEC35.Class == 2)
            {
                if (steelSectionEC35.Type == SheetPileType.Formed)
                {
                    return 0.1;
                }
                return 0.25;
            }
            return 0.1;
        }

        /// <summary>
        /// Same branches as GetK1: 1.33 for class 1 or 2 sections that are not formed, 1.11 for
        /// formed ones, 1.0 for other classes.
        /// </summary>
        public double GetK2(DesignSheetSectionEC35 steelSectionEC35)
        {
            if (steelSectionEC35.Class == 1 || steelSectionEC35.Class == 2)
            {
                if (steelSectionEC35.Type == SheetPileType.Formed)
                {
                    return 1.11;
                }
                return 1.33;
            }
            return 1.0;
        }

        /// <summary>
        /// Axial limit up to which the moment check is skipped, e.g. k1 0.1 on NplRd 2000 gives
        /// 200.
        /// </summary>
        public double GetK1NplRd(DesignSheetSectionEC35 steelSectionEC35, double k1)
        {
            return k1 * steelSectionEC35.NplRd;
        }
    }
}
