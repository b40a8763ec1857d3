/*
 * Checks bending, shear and axial force together by reusing the CheckBendingShear and
 * CheckBendingAxial results for the same section and load case. When the axial ratio exceeds k1
 * and shear exceeds half of VplRd, the yield strength is reduced by a shear factor rho. The axial
 * and bending resistances are then recomputed from that reduced yield and the area and modulus of
 * the section returned by CopyFrom. The check is shown and needed only when all three forces are
 * nonzero and the axial ratio exceeds k1.
 */
using ScageBusinessLibrary.SheetPile;
using ScageBusinessLibrary.SheetPile.Results;
using System;
using System.Linq;

namespace KernelSteel.SteelSheetPile
{
    public class CheckBendingShearAxial
    {
        public IResultsBendingShearAxial GetResults(DesignSheetSectionEC35 designSheetSectionEC35, ILoads loadCase, IGammaFactors gammaFactors)
        {
            // Area and W for the reduced resistances below come from this object returned by
            // CopyFrom.
            var sheetSectionReduced = designSheetSectionEC35.SheetSection.CopyFrom();

            var checkBendingShear = new CheckBendingShear();
            IResultsBendingShear resultsBendingShear = checkBendingShear.GetResults(designSheetSectionEC35, loadCase);
            var checkBendingAxial = new CheckBendingAxial();
            IResultsBendingAxial resultsBendingAxial = checkBendingAxial.GetResults(designSheetSectionEC35, loadCase);
            // Same k2 as the bending-axial check, chosen by class and sheet pile type.
            double k = checkBendingAxial.GetK2(designSheetSectionEC35);
            double rho = CalculateRho(designSheetSectionEC35, loadCase);
            bool fyReductionNeeded = !resultsBendingAxial.Criterion2 && resultsBendingShear.MReductionNeeded;
            double fyRed = CalculateFyRed(rho, designSheetSectionEC35.Fy);
            bool showThisCheck = resultsBendingAxial.Needed && !resultsBendingAxial.Criterion2 && loadCase.NEd != 0.0 && loadCase.MEdAbs != 0.0 && loadCase.VEdAbs != 0.0;
            // Reduced resistances divide by the Gamma0 passed in gammaFactors and are clamped at
            // 0; mNRdRed is set to 0 when nplRdRed is 0 so no division by zero occurs.
            double nplRdRed = Math.Max(0.0, sheetSectionReduced.Area * fyRed / gammaFactors.Gamma0);
            double mcRdRed = Math.Max(0.0, designSheetSectionEC35.BetaB * sheetSectionReduced.W * fyRed / gammaFactors.Gamma0);
            // e.g. k 1.33, mcRdRed 80 and NEd/nplRdRed 0.25 give min(80, 79.8) = 79.8.
            double mNRdRed = (nplRdRed != 0.0) ? Math.Max(0.0, Math.Min(mcRdRed, k * mcRdRed * (1.0 - loadCase.NEd / nplRdRed))) : 0.0;
            return new ResultsBendingShearAxial
            {
                Rho = rho,
                FyRed = fyRed,
                FyReductionNeeded = fyReductionNeeded,
                K1 = resultsBendingAxial.K1,
                InitialCheckOnN = resultsBendingAxial.Criterion2,
                K2 = resultsBendingAxial.K2,
                MNRdRed = mNRdRed,
                NplRdRed = nplRdRed,
                McRdRed = mcRdRed,
                ShowThisCheck = showThisCheck,
                ShowLine1 = showThisCheck,
                ShowLine2 = !resultsBendingAxial.Criterion2,
                ShowLine3 = fyReductionNeeded,
                ShowLine4 = fyReductionNeeded,
                Needed = showThisCheck,
                Valid = GetValid(showThisCheck, loadCase, fyReductionNeeded, mNRdRed),
                Sf = (loadCase.MEdAbs != 0.0) ? (mNRdRed / loadCase.MEdAbs) : 999.0,
                Uf = GetUf(showThisCheck, loadCase, fyReductionNeeded, mNRdRed, resultsBendingAxial)
            };
        }

        /// <summary>
        /// Because FyRed reads the same field as Fy, vplRd equals the section's VplRd. rho is
        /// capped at 1, so shear at or above VplRd, and also zero shear, gives rho 1 and a reduced
        /// yield of 0.
        /// </summary>
        private double CalculateRho(DesignSheetSectionEC35 designSheetSectionEC35, ILoads loadCase)
        {
            double vplRd = designSheetSectionEC35.ShearArea * designSheetSectionEC35.FyRed / (Math.Sqrt(3.0) * designSheetSectionEC35.Gamma0);
            double rho = Math.Pow(2.0 * loadCase.VEdAbs / vplRd - 1.0, 2.0);
            if (!(rho > 1.0))
            {
                return rho;
            }
            return 1.0;
        }

        /// <summary>
        /// e.g. rho 0.25 on Fy 355 gives 266.25.
        /// </summary>
        private double CalculateFyRed(double rho, double fy)
        {
            return (1.0 - rho) * fy;
        }

        /// <summary>
        /// Passes when the check is not needed or no yield reduction applies; otherwise the moment
        /// must be within mNRdRed.
        /// </summary>
        public bool GetValid(bool needed, ILoads loadCase, bool fyReductionNeeded, double mNRdRed)
        {
            if (!needed)
            {
                return true;
            }
            if (!fyReductionNeeded)
            {
                return true;
            }
            if (loadCase.MEdAbs <= mNRdRed)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Utilization is nonzero only when the check is needed and the yield reduction applies; a
        /// zero reduced resistance then gives 999.
        /// </summary>
        public double GetUf(bool needed, ILoads loadCase, bool fyReductionNeeded, double mNRdRed, IResultsBendingAxial bendingAxial)
        {
            if (needed)
            {
                if (fyReductionNeeded && !bendingAxial.Criterion2)
                {
                    if(mNRdRed == 0)
                    {
                        return 999;
                    }

                    return loadCase.MEdAbs / mNRdRed;
                }
                return 0;
            }
            return 0;
        }
    }
}
