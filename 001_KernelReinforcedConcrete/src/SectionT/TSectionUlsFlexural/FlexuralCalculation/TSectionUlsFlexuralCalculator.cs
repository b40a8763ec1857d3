/*
 * Computes the resultant force Nc that a T-section's compressed concrete carries at ULS for a
 * given compressed height x, and its moment Mc about the bottom steel level. Each evaluation
 * splits the compressed zone into a uniform block at fcd from the top down to X1 and a polynomial
 * block from X1 to X2. It integrates stress times the flange or web width over each block and then
 * sums the two. GetBoundaryPointsAndLines evaluates four fixed heights and draws lines through the
 * resulting points. Geometry that is not ITSectionGeometry leaves every width and height at zero,
 * so every force is zero.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralCalculation
{
    public class TSectionUlsFlexuralCalculator
    {
        private readonly IDesignTSectionInput _input;
        private readonly IPolygonSectionGeometry _tSection;
        private readonly IConcreteDesign _ulsConcrete;
        public TSectionUlsFlexuralCalculator(IDesignTSectionInput input)
        {
            _input = input;
            _tSection = _input.TSection;
            _ulsConcrete = _input.DesignMaterials.ConcreteDesignUls;
        }

        /// <summary>
        /// O, D, E and F are the concrete states at x = 0, x = H − Dbottom, x = H and x = 50·H.
        /// Lines D, E and F share the slope 1/(H − Dtop − Dbottom): for example, H = 0.6 m with
        /// 0.05 m at top and bottom gives 2 /m. Line OF joins O to F.
        /// </summary>
        public ITSectionBoundaryPointsAndLines GetBoundaryPointsAndLines()
        {
            var result = new TSectionBoundaryPointsAndLines();

            var dTop = _input.DesignParameters.SteelPositionModule1.Dtop;
            var dBottom = _input.DesignParameters.SteelPositionModule1.Dbottom;
            var H = Length.Zero;
            if (_tSection is ITSectionGeometry tSection)
            {
                H = tSection.H;
            }

            result.PointO = GetConcreteEffortsAtBottomSteelLevel(Length.FromMeters(0.0)); // ok pour 0
            result.PointD = GetConcreteEffortsAtBottomSteelLevel(H - _input.DesignParameters.SteelPositionModule1.Dbottom);
            result.PointE = GetConcreteEffortsAtBottomSteelLevel(H); // on suppose qu'on est ok pour E
            result.PointF = GetConcreteEffortsAtBottomSteelLevel(50 * H);

            // variables in m-1
            var invdb = 1 / (H.Meters - dTop.Meters - dBottom.Meters);
            result.LineD = GetLineFromBoundaryPoint(result.PointD, invdb);
            result.LineE = GetLineFromBoundaryPoint(result.PointE, invdb);
            result.LineF = GetLineFromBoundaryPoint(result.PointF, invdb);
            // At x = 0 both blocks are empty, so O is (0, 0); the slope reduces to NcF/McF and the
            // intercept of OF is zero.
            result.LineOF = GetLineFromBoundaryPoint(result.PointO, ( result.PointF.Nc.Meganewtons - result.PointO.Nc.Meganewtons )/ (result.PointF.Mc.MeganewtonMeters - result.PointO.Mc.MeganewtonMeters));


            return result;
        }

        /// <summary>
        /// The intercept is Nc − slope·Mc, which puts refPoint on the line. For example, Nc = 2 MN,
        /// Mc = 0.5 MN·m and a slope of 2.5 /m give an intercept of 0.75 MN.
        /// </summary>
        private Tuple<double, Force> GetLineFromBoundaryPoint(ITSectionUlsFlexuralStatusResults refPoint, double slope)
        {
            return new Tuple<double, Force>(slope, Force.FromMeganewtons(refPoint.Nc.Meganewtons-slope*refPoint.Mc.MeganewtonMeters));
        }

        #region methods

        /// <summary>
        /// this method is base on Chart 3.3 of the Méthode rationelle - Volume 3 - Section flexion simple
        /// it gives the mc and nc effort under bottom layer of steel under values of X(height of the compressed concrete)
        /// </summary>
        /// <param name="x">height of the compressed concrete</param>
        public ITSectionUlsFlexuralStatusResults GetConcreteEffortsAtBottomSteelLevel(Length x)
        {
            var result = new TSectionUlsFlexuralStatusResults();
            var H = Length.Zero;
            if (_tSection is ITSectionGeometry tSection)
            {
                H = tSection.H;
            }
            result.X = x;
            // Block heights are capped at H, while X keeps the raw x that still drives the
            // polynomial strain line. Example: H = 0.5 m and x = 0.7 m give X2 = 0.5 m and X1 ≈
            // 0.214 m.
            result.X1 = 0.42857142857142855 * Length.FromMeters(Math.Min(x.Meters, H.Meters)); // x<H?x:H
            result.X2 = Length.FromMeters(Math.Min(x.Meters, H.Meters));


            GetConcreteRectangularStressBlockEfforts(result.X1, _tSection, _ulsConcrete, out var nc1, out var mc1);
            GetConcreteParabolicStressBlockEfforts(result.X, result.X1, result.X2, _tSection, _ulsConcrete, out var nc2, out var mc2);

            result.Nc1 = nc1;
            result.Nc2 = nc2;
            result.Mc1 = mc1;
            result.Mc2 = mc2;
            result.Nc = result.Nc1 + result.Nc2;
            // Mc1 and Mc2 are moments about the top fibre, so Mc = Nc·(H − Dbottom) − (Mc1 + Mc2)
            // is the moment about the bottom steel. For example, 2 MN acting 0.1 m down with H −
            // Dbottom = 0.55 m gives 0.9 MN·m.
            result.Mc = -(result.Mc1 + result.Mc2 - result.Nc * (H - _input.DesignParameters.SteelPositionModule1.Dbottom));
            return result;
        }



        /// <summary>
        /// Uniform block at fcd from the top down to x1, with moments taken about the top fibre;
        /// metres times MPa times metres gives MN directly. If the block stays inside the flange,
        /// only bt counts. Otherwise the whole flange is used plus a web strip bw·(x1 − ht) centred
        /// at ht + (x1 − ht)/2. fcd uses the ULS situation from this calculator's own input, not an
        /// argument.
        /// </summary>
        public void GetConcreteRectangularStressBlockEfforts(Length x1, IPolygonSectionGeometry sectionGeometry, IConcreteDesign ulsConcrete,
    out Force nc1, out Torque mc1)
        {
            var fcd = ulsConcrete.GetFcd(_input.DesignParameters.UlsSituation);

            var bt = Length.Zero;
            var ht = Length.Zero;
            var bw = Length.Zero;
            if (sectionGeometry is ITSectionGeometry tSection)
            {
                bt = tSection.Bt;
                ht = tSection.Ht;
                bw = tSection.Bw;
            }
            // M
            if (x1 < ht)
            {
                // section rect
                nc1 = Force.FromMeganewtons(bt.Meters * fcd.Megapascals * x1.Meters);
                // Example: bt = 1 m, fcd = 20 MPa and x1 = 0.1 m give 2 MN and 0.1 MN·m.
                mc1 = Torque.FromMeganewtonMeters(bt.Meters * fcd.Megapascals * x1.Meters * (x1.Meters / 2.0));
            }
            else
            {
                // section T
                nc1 = Force.FromMeganewtons(bt.Meters * fcd.Megapascals * ht.Meters + bw.Meters * fcd.Megapascals * (x1.Meters - ht.Meters));
                mc1 = Torque.FromMeganewtonMeters(bt.Meters * fcd.Megapascals * ht.Meters * ( ht.Meters / 2.0) + bw.Meters * fcd.Megapascals * (x1.Meters - ht.Meters) * (ht.Meters + ((x1.Meters - ht.Meters) / 2.0)));
            }
        }

        /// <summary>
        /// Polynomial block between x1 and x2. Here σ/fcd = s − s²/4, where s = lam + alt·y is
        /// linear in the depth y, and k1 + k2·y + k3·y² is that expression expanded. Gy integrates
        /// it from 0 and Hy integrates y times it, so width·fcd times their difference over [x1,
        /// x2] gives the force and its moment about the top fibre. The three branches place the
        /// block in the flange (bt), across the junction at ht, or in the web (bw).
        /// </summary>
        public void GetConcreteParabolicStressBlockEfforts(Length x, Length x1, Length x2, IPolygonSectionGeometry sectionGeometry, IConcreteDesign ulsConcrete,
    out Force nc2, out Torque mc2)
        {
            var fcd = ulsConcrete.GetFcd(_input.DesignParameters.UlsSituation);

            var bt = Length.Zero;
            var ht = Length.Zero;
            var bw = Length.Zero;
            var h = Length.Zero;
            if (sectionGeometry is ITSectionGeometry tSection)
            {
                bt = tSection.Bt;
                ht = tSection.Ht;
                bw = tSection.Bw;
                h = tSection.H;
            }

            // EpsilonC2 expressed in per mille: 0.002 gives k = 2.
            double k = 1000 * ulsConcrete.EpsilonC2;
            // M
            if (x2 < ht)
            {
                // Nc2T only=> Nc2Bt=Nc2 (section rect) and 0 for partial bw
                double altT;
                if (x.Meters != 0)
                {
                    // For x > 0, lam = 7k/4 whatever x is, so s is zero at y = x and equals k at y
                    // = 0.42857·x. Example: k = 2 and x = 0.4 m give alt = −8.75 /m and lam = 3.5.
                    altT = -7 * k / (4 * x.Meters);
                }
                else
                {
                    altT = 0;
                }
                var lamT = -altT * x.Meters;
                var k1T = GetK1(lamT);
                var k2T = GetK2(altT, lamT);
                var k3T = GetK3(altT);
                nc2 = Force.FromMeganewtons(bt.Meters * fcd.Megapascals * (Gy(x2, k1T, k2T, k3T) - Gy(x1, k1T, k2T, k3T)));
                mc2 = Torque.FromMeganewtonMeters(bt.Meters * fcd.Megapascals * (Hy(x2, k1T, k2T, k3T) - Hy(x1, k1T, k2T, k3T)));
            }
            else if (x1 < ht && ht < x2)
            {
                // Nc2=Nc2Bt+Nc2Bw
                double altBt;
                if (x.Meters <= h.Meters)
                {
                    if (x.Meters != 0)
                    {
                        altBt = -7 * k / (4 * x.Meters);
                    }
                    else
                    {
                        altBt = 0;
                    }
                }
                else
                {
                    // Past the full height, s still reaches zero at y = x but equals k at y =
                    // 0.42857·h, the capped X1. For example, k = 2, h = 0.5 m and x = 30 m give
                    // alt ≈ −0.0671 /m.
                    altBt = k / (0.42857142857142855 * h.Meters - x.Meters);
                }
                var lamBt = -altBt * x.Meters;
                var k1Bt = GetK1(lamBt);
                var k2Bt = GetK2(altBt, lamBt);
                var k3Bt = GetK3(altBt);

                nc2 = Force.FromMeganewtons(bt.Meters * fcd.Megapascals * (Gy(ht, k1Bt, k2Bt, k3Bt) - Gy(x1, k1Bt, k2Bt, k3Bt)) + bw.Meters * fcd.Megapascals * (Gy(x2, k1Bt, k2Bt, k3Bt) - Gy(ht, k1Bt, k2Bt, k3Bt)));
                mc2 = Torque.FromMeganewtonMeters(bt.Meters * fcd.Megapascals * (Hy(ht, k1Bt, k2Bt, k3Bt) - Hy(x1, k1Bt, k2Bt, k3Bt)) + bw.Meters * fcd.Megapascals * (Hy(x2, k1Bt, k2Bt, k3Bt) - Hy(ht, k1Bt, k2Bt, k3Bt)));
            }
            else
            {
                double altBw;
                if (x.Meters <= h.Meters)
                {
                    if (x.Meters != 0)
                    {
                        altBw = -7 * k / (4 * x.Meters);
                    }
                    else
                    {
                        altBw = 0;
                    }
                }
                else
                {
                    altBw = k / (0.42857142857142855 * h.Meters - x.Meters);
                }
                // Nc2Bw only
                var lamBw = -altBw * x.Meters;
                var k1Bw = GetK1(lamBw);
                var k2Bw = GetK2(altBw, lamBw);
                var k3Bw = GetK3(altBw);
                nc2 = Force.FromMeganewtons(bw.Meters * fcd.Megapascals * (Gy(x2, k1Bw, k2Bw, k3Bw) - Gy(x1, k1Bw, k2Bw, k3Bw)));
                mc2 = Torque.FromMeganewtonMeters(bw.Meters * fcd.Megapascals * (Hy(x2, k1Bw, k2Bw, k3Bw) - Hy(x1, k1Bw, k2Bw, k3Bw)));
            }
        }

        private double Gy(Length y, double k1, double k2, double k3)
        {
            return k1 * y.Meters + k2 / 2 * Math.Pow(y.Meters, 2) + k3 / 3 * Math.Pow(y.Meters, 3);
        }

        private double Hy(Length y, double k1, double k2, double k3)
        {
            return k1 / 2 * Math.Pow(y.Meters, 2) + k2 / 3.0 * Math.Pow(y.Meters, 3) + k3 / 4.0 * Math.Pow(y.Meters, 4);
        }

        /// <summary>
        /// GetK1, GetK2 and GetK3 expand s − s²/4 for s = b + a·y. For example, a = −8.75 and b =
        /// 3.5 give 0.4375, 6.5625 and −19.14.
        /// </summary>
        private double GetK1(double b)
        {
            return b - Math.Pow(b, 2.0) / 4.0;
        }

        private double GetK2(double a, double b)
        {
            return a - a * b / 2.0;
        }

        private double GetK3(double a)
        {
            return -Math.Pow(a, 2.0) / 4.0;
        }
        #endregion
    }
}
