/*
 * Sizes the bottom reinforcement of a partially compressed T-section at ULS, and the top
 * reinforcement when needed. GetResults moves the load to the bottom steel level and compares its
 * moment with the concrete moments at two reference heights, xAb and xr, each evaluated by
 * TSectionUlsFlexuralCalculator. Up to the first, only bottom steel is designed, with its strain
 * fixed; up to the second, only bottom steel again, with the top concrete strain fixed. Beyond the
 * second, the point-R concrete state is kept and a top and bottom steel couple takes the excess
 * moment. The first two cases find the compressed height with the stepped search in GetXFromM and
 * ResearchTargetMc.
 */
using KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralCalculation;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Uls;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralReinforcementCalculator
{
    public class TSectionPartiallyCompressedSteelSectionCalculator : AbstractTSectionSteelSectionCalculator
    {
        #region methods




        public ISectionDesignResultsUlsFlexural GetResults(IDesignTSectionInput input)
        {
            var totalH = Length.Zero;
            if (input.TSection is ITSectionGeometry tSection)
            {
                totalH = tSection.H;
            }

            var dtop = input.DesignParameters.SteelPositionModule1.Dtop;
            var dbottom = input.DesignParameters.SteelPositionModule1.Dbottom;
            // steelArmLevel is the effective depth d = H − dbottom, about which every moment here
            // is taken. compositeSectionArmLeverSteelLevel is the distance between the two steel
            // layers.
            var steelArmLevel = totalH - dbottom;
            var compositeSectionArmLeverSteelLevel = totalH - dbottom - dtop;

            var concrete = input.DesignMaterials.ConcreteDesignUls;
            var steel = input.DesignMaterials.SteelDesignUls;

            // giving height of compressed concrete on the top of the beam T at Xab (pivot A-B)
            // at this level we have the torseur of effort exerted by concrete
            Length xAb =
                Length.FromMeters(concrete.EpsilonCu2 / (concrete.EpsilonCu2 + steel.EpsilonUd) * Math.Round(steelArmLevel.Meters, 3)     );

            // xAb is where a straight line from EpsilonCu2 at the top to −EpsilonUd at depth d
            // crosses zero, with d first rounded to the millimetre. For example, 0.0035 and 0.045
            // with d = 0.5 m give about 0.0361 m.
            var tSectionCalculator = new TSectionUlsFlexuralCalculator(input);
            var concreteResistantStateAbPointB = tSectionCalculator.GetConcreteEffortsAtBottomSteelLevel(xAb);
            var torseurBottomSteelLevelMcBab = concreteResistantStateAbPointB.Mc;

            // giving height of compressed concrete on the top of the beam T at Xr (pivot B)
            // at this level we have the torseur of effort exerted by concrete
            Length xr =
                Length.FromMeters(concrete.EpsilonCu2 / (concrete.EpsilonCu2 + steel.EpsilonE) * Math.Round(steelArmLevel.Meters,3));
            // xr uses EpsilonE in place of EpsilonUd, so it lies deeper whenever EpsilonE is the
            // smaller strain.
            var concreteResistantStatePointR = tSectionCalculator.GetConcreteEffortsAtBottomSteelLevel(xr);
            Torque mR = concreteResistantStatePointR.Mc;

            var torseurSbUls = input.DesignParameters.LoadSection.Uls;
            Force torseurBottomSteelLevelAxialLoad = torseurSbUls.N;
            // MPos is moved to the bottom steel level by adding
            // N·(DistanceBetweenCgdAndBottomLevel − dbottom). For example, 0.3 MN·m, 0.5 MN, 0.3 m
            // and 0.05 m give 0.425 MN·m.
            Torque torseurBottomSteelLevelBending = torseurSbUls.MPos + torseurSbUls.N * (input.DistanceBetweenCgdAndBottomLevel - dbottom);



            // A moment exactly on a boundary selects the lower case.
            if (torseurBottomSteelLevelBending <= torseurBottomSteelLevelMcBab)
            {
                // Mb<=MAB
                Area steelBottomAreaUlsAb;
                var calcMbLessThanMab = GetReinforcementPartiallyCompressedMLessThanMAB(input, torseurBottomSteelLevelAxialLoad,
                        torseurBottomSteelLevelBending, steelArmLevel, input.TSection, steel, out steelBottomAreaUlsAb);
                return calcMbLessThanMab;
            }
            else if (torseurBottomSteelLevelBending <= mR)
            {
                //MAB<Mb<=MR
                Area steelBottomAreaUlsAbr;
                var calc = GetReinforcementPartiallyCompressedMLessThanMr(input, torseurBottomSteelLevelAxialLoad, torseurBottomSteelLevelBending,
                        steelArmLevel,
                        input.TSection, concrete, steel,
                        out steelBottomAreaUlsAbr);

                return calc;
            }
            else
            {
                // Mb>MR
                Area steelBottomAreaUlsAbr;
                Area steelTopAreaUlsAbr;
                // Arguments are matched by position: the callee's d receives H − dbottom, its d2
                // receives dtop, and its steelArmLevel receives the distance between the layers.
                var calcMbGreaterThanMr = GetReinforcementPartiallyCompressedMGreaterThanMr(input, torseurBottomSteelLevelAxialLoad,
                    torseurBottomSteelLevelBending, steelArmLevel, dtop, compositeSectionArmLeverSteelLevel, concrete, steel,
                        concreteResistantStatePointR, out steelBottomAreaUlsAbr, out steelTopAreaUlsAbr);

                return calcMbGreaterThanMr;
            }
        }

        /// <summary>
        /// Keeps the concrete at point R and carries the extra moment Mb − MR with a steel couple
        /// of lever arm d − d2; the bottom steel also balances Nc − N. Example: Mb = 0.6 MN·m, MR =
        /// 0.5 MN·m, d = 0.5 m, d2 = 0.05 m and σ = 435 MPa give a couple force of 0.222 MN and a
        /// top area of about 5.1 cm². With Nc = 2 MN and N = 0.5 MN, the bottom area is (1.5 +
        /// 0.222)/435 ≈ 39.6 cm².
        /// </summary>
        private ISectionDesignResultsUlsFlexural GetReinforcementPartiallyCompressedMGreaterThanMr(IDesignTSectionInput input,
            Force torseurBottomSteelLevelAxialLoad, Torque torseurBottomSteelLevelBending,
            Length d, Length d2, Length steelArmLevel, IConcreteDesign concrete, ISteelDesign steel, ITSectionUlsFlexuralStatusResults concreteResistantStatePointR,
            out Area steelBottomArea, out Area steelTopArea)
        {
            Length x = concreteResistantStatePointR.X;
            Force nc = concreteResistantStatePointR.Nc;
            Torque mc = concreteResistantStatePointR.Mc;

            Length xFirstTry = x;

            double epsilonTop = GetStrainFromDiagramAtPositionFromTop(d2, x, concrete.EpsilonCu2);
            double epsilonBottom = GetStrainFromDiagramAtPositionFromTop(d, x, concrete.EpsilonCu2);
            // Sigma receives the magnitudes of the strains at depths d2 and d, so their signs
            // survive only in the stored strains.
            var sigmaTop = steel.Sigma(Math.Abs(epsilonTop));
            var sigmaBottom = steel.Sigma(Math.Abs(epsilonBottom));
            steelTopArea = Area.FromSquareMeters((torseurBottomSteelLevelBending.MeganewtonMeters - mc.MeganewtonMeters) / (d.Meters - d2.Meters) / sigmaTop.Megapascals);
            steelBottomArea = Area.FromSquareMeters((nc.Meganewtons - torseurBottomSteelLevelAxialLoad.Meganewtons + (torseurBottomSteelLevelBending.MeganewtonMeters - mc.MeganewtonMeters) / (d.Meters - d2.Meters)) / sigmaBottom.Megapascals);
            // The bottom area is negative when N exceeds Nc plus the couple force (Mb − MR)/(d −
            // d2).
            if (steelBottomArea.SquareMeters < 0)
            {
                // axial focre too close to the top steel level : there is no more lower steel

                // we compute again the neutral axis
                var h = Length.Zero;
                if (input.TSection is ITSectionGeometry tSection)
                {
                    h = tSection.H;
                }
                Force nc2;
                Torque mc2;
                // Recomputes the compressed height for a section without bottom steel, passing
                // Length.Zero and 0.05·h. nc2 is the concrete force that the top steel then
                // complements.
                xFirstTry = GetCompressedHeightIfThereIsNoBottomSteelSection(input, steelArmLevel, torseurBottomSteelLevelAxialLoad, torseurBottomSteelLevelBending, Length.Zero, 0.05 * h, out nc2, out mc2);

                // NoCompressedHeight is the marker for no solution; in that case the areas computed
                // first are returned unchanged.
                if (!Equals(xFirstTry, NoCompressedHeight))
                {
                    // else, it means the load exerted is not enough to compress the mid-section of the beam for the soluce to exist :
                    // the default result is ok


                    epsilonTop = GetStrainFromDiagramAtPositionFromTop(d2, xFirstTry, concrete.EpsilonCu2);
                    sigmaTop = steel.Sigma(Math.Abs(epsilonTop));
                    // Without bottom steel, the top area is (N − nc2)/σtop, and the bottom strain,
                    // stress and area are all set to zero.
                    steelTopArea = Area.FromSquareMeters((torseurBottomSteelLevelAxialLoad.Meganewtons - nc2.Meganewtons) / sigmaTop.Megapascals);
                    epsilonBottom = 0.0;
                    sigmaBottom = Pressure.Zero;
                    steelBottomArea = Area.Zero;

                }
            }

            // MR and Zc report point R's concrete state even when the no-bottom-steel search has
            // replaced x. Zc = Mc/Nc is the distance from the bottom steel to the concrete
            // resultant.
            var calc = new UlsDesignSectionFlexuralResults()
            {
                CompoundBendingStatus = EnumCompoundBendingStatus.MBtmCompressedTopWithSmallLoad,
                Pivot = EnumPivot.B,
                CompressedConcreteHeightReal = xFirstTry,
                MR = mc,
                Zc = mc / nc,
                As2Needed = true,
                AsTop = steelTopArea,
                AsBottom = steelBottomArea,
                As2Uls = steelTopArea,
                As1Uls = steelBottomArea,
                EpsilonTop = concrete.EpsilonCu2,
                EpsilonConcreteMax = concrete.EpsilonCu2,
                EpsilonS2 = epsilonTop,
                EpsilonS1 = -epsilonBottom,
                EpsilonBottom = -epsilonBottom,
                EpsilonConcreteMin = 0.0,
                SigmaAs2 = sigmaTop,
                SigmaAs1 = sigmaBottom,
            };
            return calc;
        }

        /// <summary>
        /// Pivot A case: the bottom steel strain is fixed at −EpsilonUd, x is searched so that the
        /// concrete moment about the steel matches Mb, and the steel balances Nc − N. Example: Nc =
        /// 1.2 MN, N = 0.2 MN and σ = 435 MPa give 1/435 ≈ 2.30·10⁻³ m², or 23 cm².
        /// </summary>
        private ISectionDesignResultsUlsFlexural GetReinforcementPartiallyCompressedMLessThanMAB(IDesignTSectionInput input, Force torseurBottomSteelLevelAxialLoad, Torque torseurBottomSteelLevelBending,
             Length d, IPolygonSectionGeometry section, ISteelDesign steel, out Area steelBottomArea)
        {


            // On cherche la hauteur comprimée
            // c'est la seule inconnue

            Length x = GetXFromM(input, torseurBottomSteelLevelBending, section, out var nc, out Torque mc);

            var epsilonBottom = -steel.EpsilonUd;
            // The top concrete strain follows from the fixed steel strain and x, and is stored as
            // EpsilonTop.
            var epsilonAtBottomSteelLevel = GetStrainFromDiagramAtPositionFromBottomSteel(d, x, epsilonBottom);
            var sigmaBottom = steel.Sigma(Math.Abs(epsilonBottom));
            steelBottomArea = Area.FromSquareMeters((nc.Meganewtons - torseurBottomSteelLevelAxialLoad.Meganewtons) / sigmaBottom.Megapascals);

            var calc = new UlsDesignSectionFlexuralResults()
            {
                CompoundBendingStatus = EnumCompoundBendingStatus.MBtmCompressedTopWithSmallLoad,
                Pivot = EnumPivot.A,
                CompressedConcreteHeightReal = x,
                Zc = mc / nc,
                As2Needed = false,
                AsTop = Area.Zero,
                AsBottom = steelBottomArea,
                As2Uls = Area.Zero,
                As1Uls = steelBottomArea,
                EpsilonTop = epsilonAtBottomSteelLevel,
                EpsilonConcreteMax = epsilonAtBottomSteelLevel,
                EpsilonS2 = 0.0,
                EpsilonS1 = -epsilonBottom,
                EpsilonBottom = -epsilonBottom,
                EpsilonConcreteMin = 0.0,
                SigmaAs2 = Pressure.Zero,
                SigmaAs1 = sigmaBottom,
            };
            return calc;
        }

        /// <summary>
        /// Pivot B case: x is found the same way, but the top concrete strain is held at EpsilonCu2
        /// and the bottom steel strain is read at depth d for that x.
        /// </summary>
        private ISectionDesignResultsUlsFlexural GetReinforcementPartiallyCompressedMLessThanMr(IDesignTSectionInput input, Force torseurBottomSteelLevelAxialLoad, Torque torseurBottomSteelLevelBending,
            Length d, IPolygonSectionGeometry section, IConcreteDesign concrete, ISteelDesign steel, out Area steelBottomArea)
        {
            Length x = GetXFromM(input, torseurBottomSteelLevelBending, section, out var nc, out Torque mc);
            double epsilonBottom = GetStrainFromDiagramAtPositionFromTop(d, x, input.DesignMaterials.ConcreteDesignUls.EpsilonCu2);

            var sigmaBottom = steel.Sigma(Math.Abs(epsilonBottom));
            steelBottomArea = Area.FromSquareMeters((nc.Meganewtons - torseurBottomSteelLevelAxialLoad.Meganewtons) / sigmaBottom.Megapascals);

            var calc = new UlsDesignSectionFlexuralResults()
            {
                CompoundBendingStatus = EnumCompoundBendingStatus.MBtmCompressedTopWithSmallLoad,
                Pivot = EnumPivot.B,
                CompressedConcreteHeightReal = x,
                Zc = mc / nc,
                As2Needed = false,
                AsTop = Area.Zero,
                AsBottom = steelBottomArea,
                As2Uls = Area.Zero,
                As1Uls = steelBottomArea,
                EpsilonTop = concrete.EpsilonCu2,
                EpsilonConcreteMax = concrete.EpsilonCu2,
                EpsilonS2 = 0.0,
                EpsilonS1 = -epsilonBottom,
                EpsilonBottom = -epsilonBottom,
                EpsilonConcreteMin = 0.0,
                SigmaAs2 = Pressure.Zero,
                SigmaAs1 = sigmaBottom,
            };
            return calc;
        }








        /// <summary>
        /// Finds x whose Mc lies within 0.001 MN·m of the target through repeated forward scans.
        /// Each scan starts at the last x known to be below the target, and the step is halved
        /// whenever a scan overshoots. Example: H = 0.6 m starts with 0.03 m steps; if Mc first
        /// exceeds the target at 0.12 m, the next scan restarts at 0.09 m with 0.015 m steps. After
        /// 100 scans without success, it returns the last start with Nc and Mc set to zero.
        /// </summary>
        private Length GetXFromM(IDesignTSectionInput input, Torque targetTorseurBendingAtBottomSteelLevel, IPolygonSectionGeometry sectionGeometry, out Force nc, out Torque mc)
        {
            var totalHeight = Length.Zero;
            if (sectionGeometry is ITSectionGeometry tSection)
            {
                totalHeight = tSection.H;
            }
            // on va incrementer x en commençant par 0
            // on va s'arreter quand on va depasser la cible pour la premiere fois


            Length x = Length.FromMeters(0.0);
            Length xStep = totalHeight / 20.0;
            Length xReached = Length.Zero;

            for (int i = 0; i < 100; i++)
            {
                x = ResearchTargetMc(targetTorseurBendingAtBottomSteelLevel, x, xStep, input, out xReached, out var ncReached, out var mcReached);
                if (Math.Abs(targetTorseurBendingAtBottomSteelLevel.MeganewtonMeters - mcReached.MeganewtonMeters) < 0.001)
                {
                    nc = ncReached;
                    mc = mcReached;
                    return xReached;
                }
                // If the scan ended without passing the target, the step is kept and the next scan
                // resumes from the scan's second-to-last point.
                if (targetTorseurBendingAtBottomSteelLevel < mcReached)
                {
                    // sinon c'est qu'on a pris un pas trop grand pour atteindre la consigne
                    xStep /= 2.0;
                }
            }

            nc = Force.Zero;
            mc = Torque.Zero;
            return x;
        }

        /// <summary>
        /// Evaluates up to 100 points xStart + i·xStep and stops at the first whose Mc exceeds the
        /// target. The out values describe that point, or the last one evaluated. The return value
        /// is the point before it, or xStart when the first point already exceeds the target.
        /// </summary>
        private Length ResearchTargetMc(Torque targetTorseurBendingAtBottomSteelLevel, Length xStart, Length xStep,
            IDesignTSectionInput input, out Length xReached, out Force ncReached, out Torque mcReached)
        {
            Length xInterm = xStart;

            Length x = xStart;
            Force nc = Force.FromMeganewtons(0.0);
            Torque mc = Torque.FromMeganewtonMeters(0.0);

            var tSectionCalculator = new TSectionUlsFlexuralCalculator(input);

            // On augmente x pas à pas pour trouver la valeur x telle que M=targetTorseurBendingAtBottomSteelLevel
            for (int i = 0; i < 100; i++)
            {
                if (i > 0)
                {
                    xInterm = x;
                }
                x = xStart + i * xStep;
                var effortFind = tSectionCalculator.GetConcreteEffortsAtBottomSteelLevel(x);
                nc = effortFind.Nc;
                mc = effortFind.Mc;

                if (mc > targetTorseurBendingAtBottomSteelLevel)
                {
                    break;
                }
            }

            xReached = x;
            ncReached = nc;
            mcReached = mc;

            return xInterm;
        }


        #endregion
    }
}
