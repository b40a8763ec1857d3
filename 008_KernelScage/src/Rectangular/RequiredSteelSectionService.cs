/*
 * Runs the rectangular section design for every level of every shifted phase and stores the
 * required and practical steel on each load-section result. The two public entry points differ
 * only in how the steel at a level is characterized. One uses the fixed steel positions from the
 * module 1 input with no crack opening. The other derives positions and equivalent diameters from
 * the cage bars at that level, reads available sections from level diagrams and requests crack
 * opening. Both go through CalculatorForEachPhaseForEachLevel, which writes results into the given
 * phase list and returns that same list.
 */
using KernelReinforcedConcrete.Rectangular;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.Generic;
using System.Linq;
using UnitsNet;

namespace KernelScage.Rectangular
{
    internal class RequiredSteelSectionService : IRequiredSteelSectionService
    {
        public List<IPhaseResult> GetResultsWithConstantSteelPositions(IModule1RectangularInput inputModule1, List<IPhaseResult> shiftedPhasesItems)
        {
            var constantSteelPositions = new AvailableSteelSections()
            {
                Positions = inputModule1.SteelPosition
            };

            // The lambda ignores the level, so every level of every phase gets the same positions
            // object, and no equivalent diameters or practical sections are set on it.
            return CalculatorForEachPhaseForEachLevel(inputModule1, shiftedPhasesItems, level => constantSteelPositions, false);
        }

        /// <summary>
        /// ULS results give left, right and transverse shear steel per meter. SLS results fill only
        /// the left and right sections, leaving AsTrans as the new SteelSectionsSet holds it.
        /// </summary>
        private ISteelSectionsSet GetRequiredSteelSections(ISectionResults results, EnumSlsUls combination)
        {
            var sections = new SteelSectionsSet();

            if(combination == EnumSlsUls.Uls)
            {
                sections.AsLeft.Section = results.Design.Uls.AsLeft;
                sections.AsRight.Section = results.Design.Uls.AsRight;
                sections.AsTrans.Section = results.Design.Uls.Shear.AsTransPerMeter;
            }
            else
            {
                sections.AsLeft.Section = results.Design.Sls.AsLeft;
                sections.AsRight.Section = results.Design.Sls.AsRight;
            }

            return sections;
        }

        public List<IPhaseResult> GetResultsWithRealSteelPositions(IModule2RectangularInput inputModule2, List<IPhaseResult> shiftedPhasesItems, IAvailableSteelSectionsDiagrams availableSteelSectionsDiagrams)
        {
            // Module 2 characterizes each level separately. The module 1 Dbottom and Dtop are
            // passed as fallbacks for the left and right sides when the cage has no bar on that
            // side at the level.
            return CalculatorForEachPhaseForEachLevel(inputModule2, shiftedPhasesItems, (level) => GetRealSteelPositionAndEquivalentDiameters(level, inputModule2.Cage, inputModule2.SteelPosition.Dbottom, inputModule2.SteelPosition.Dtop, availableSteelSectionsDiagrams), true);
        }

        private IAvailableSteelSections GetRealSteelPositionAndEquivalentDiameters(Length level, IRectangularCage cage, Length dLeftModule1, Length dRightModule1, IAvailableSteelSectionsDiagrams availableSteelSectionsDiagrams)
        {
            GetGeometricalCharacterizationOfExistingSteelSection(level, cage, dLeftModule1, dRightModule1, out ISteelPositions positions, out IEquivalentDiametersSet equivalentDiametersSet);
            var sectionsSet = GetExistingSteelSections(level, availableSteelSectionsDiagrams.LongitudinalDiagramLeft, availableSteelSectionsDiagrams.LongitudinalDiagramRight, availableSteelSectionsDiagrams.TransversalDiagram);

            return new AvailableSteelSections
            {
                Positions = positions,
                EquivalentDiametersSet = equivalentDiametersSet,
                SteelSectionsSet = sectionsSet
            };
        }

        /// <summary>
        /// Splits the cage bars at the level by side, with anything not Left counted as right. For
        /// each side it computes the effective depth as the area-weighted mean of the bar depths,
        /// and the equivalent diameter as the sum of d² over the sum of d.
        /// </summary>
        private void GetGeometricalCharacterizationOfExistingSteelSection(Length level, IRectangularCage cage, Length dLeftModule1, Length dRightModule1, out ISteelPositions positions, out IEquivalentDiametersSet equivalentDiametersSet)
        {
            double momentLeft = 0;
            double areaLeft = 0;
            double momentRight = 0;
            double areaRight = 0;

            double dyLeftMet = 0;
            double dyRightMet = 0;

            double nLeft = 0;
            double sdyLeft = 0;
            double nRight = 0;
            double sdyRight = 0;

            var steelBars = cage.GetLongitudinalBarAt(level);

            double coating = cage.GetCoating().Meters;

            foreach (var steelArmatureItem in steelBars)
            {
                double nominalAsItem = steelArmatureItem.BarType.NominalSection.SquareMeters;

                foreach (var singleBarItem in steelArmatureItem.BarItems)
                {
                    double dMeters = 0;

                    if (steelArmatureItem.Side == EnumSide.Left)
                    {
                        var relativeDistanceFromSteelEdgeToAxisMeters = steelArmatureItem.ParentRectangularCageElement.GetDistanceFromSteelEdgeToCenterOfBar(singleBarItem.BarGroupPosition, singleBarItem.PositionInGroup, steelArmatureItem.Side, singleBarItem.BedNumber, level).Meters;
                        // Depth of the bar axis is the coating plus the offset of the bar centre
                        // from the steel edge, taken from the bar's cage element for its group
                        // position, place in group, side, bed and level.
                        dMeters = coating + relativeDistanceFromSteelEdgeToAxisMeters;

                        momentLeft += steelArmatureItem.BarType.NominalSection.SquareMeters * dMeters;

                        areaLeft += nominalAsItem;

                        // These sums run once per bar, so each armature group weighs its bar
                        // count in the equivalent diameter.
                        nLeft += Math.Pow(steelArmatureItem.BarType.NominalDiameter.Meters, 2);
                        sdyLeft += steelArmatureItem.BarType.NominalDiameter.Meters;
                    }
                    else
                    {
                        var relativeDistanceFromSteelEdgeToAxisMeters = steelArmatureItem.ParentRectangularCageElement.GetDistanceFromSteelEdgeToCenterOfBar(singleBarItem.BarGroupPosition, singleBarItem.PositionInGroup, steelArmatureItem.Side, singleBarItem.BedNumber, level).Meters;

                        dMeters = coating + relativeDistanceFromSteelEdgeToAxisMeters;

                        momentRight += steelArmatureItem.BarType.NominalSection.SquareMeters * dMeters;

                        areaRight += nominalAsItem;

                        nRight += Math.Pow(steelArmatureItem.BarType.NominalDiameter.Meters, 2);

                        sdyRight += steelArmatureItem.BarType.NominalDiameter.Meters;
                    }
                }
            }

            // Example: two 16 mm bars and one 20 mm bar on a side give (0.000256·2 + 0.0004) /
            // 0.052 ≈ 0.0175 m, while a side with no bars gets zero.
            dyLeftMet = sdyLeft == 0 ? Length.Zero.Meters : (nLeft / sdyLeft);
            dyRightMet = sdyRight == 0 ? Length.Zero.Meters : (nRight /sdyRight);

            // Effective depth is the centroid of the bar areas, so two bars of equal area at 0.05
            // m and 0.07 m give 0.06 m. With no bars on a side, the module 1 value is used
            // instead.
            var dLeft = Length.FromMeters(areaLeft > 0 ? (momentLeft / areaLeft) : dLeftModule1.Meters);
            var dRight = Length.FromMeters(areaRight > 0 ? momentRight / areaRight : dRightModule1.Meters);

            // Left maps to Dbottom and right maps to Dtop.
            positions = new SteelPositions()
            {
                Dbottom = dLeft,
                Dtop = dRight
            };

            equivalentDiametersSet = new EquivalentDiametersSet()
            {
                Left = Length.FromMeters(dyLeftMet),
                Right = Length.FromMeters(dyRightMet)
            };
        }

        /// <summary>
        /// Reads the left, right and transverse available-section diagrams at the same level
        /// through GetValueAt.
        /// </summary>
        private ISteelSectionsSet GetExistingSteelSections(Length level,
            List<Tuple<Length, Area>> leftLongitudunalDiagram, List<Tuple<Length, Area>> rightLongitudinalDiagram, List<Tuple<Length, Area>> transversalDiagram)
        {
            var practicalSteelSection = new SteelSectionsSet
            {
                AsLeft = new SteelSection()
                {
                    Section = GetValueAt(level, leftLongitudunalDiagram)
                },

                AsRight = new SteelSection()
                {
                    Section = GetValueAt(level, rightLongitudinalDiagram)
                },

                AsTrans = new SteelSection()
                {
                    Section = GetValueAt(level, transversalDiagram)
                }
            };

            return practicalSteelSection;
        }

        /// <summary>
        /// Reads a level-to-area diagram: an exact level match returns its value, otherwise linear
        /// interpolation is used. A level outside the diagram has no steel (zero; UnitsNet 5 takes no NaN).
        /// </summary>
        private static Area GetValueAt(Length level, List<Tuple<Length, Area>> diagram)
        {
            // The exact match compares doubles in meters, so only a level stored identically in
            // the diagram takes this path.
            if (diagram.Any(n => n.Item1.Meters == level.Meters))
            {
                return diagram.Find(n => n.Item1.Meters == level.Meters).Item2;
            }

            // FindFirst picks the first entry lying below the level, and the entry before it is
            // taken as the upper bound, which brackets the level when entries run from highest to
            // lowest. Example: entries (0 m, 10 cm²) and (-2 m, 20 cm²) at level -1 m give first =
            // index 1 and before = index 0. The scale is (-1 − 0)/(-2 − 0) = 0.5, so the result is
            // 15 cm².
            var first = diagram.FindFirst(n => level.Meters > n.Item1.Meters);

            if (first == null)
            {
                return Area.Zero;
            }

            int indexBefore = diagram.IndexOf(first);

            // When the very first entry already lies below the level, no entry above brackets it,
            // so zero is returned.
            if (indexBefore == 0) //First element
            {
                return Area.Zero;
            }

            var before = diagram[indexBefore - 1];

            double scale = (level.Meters - before.Item1.Meters) / (first.Item1.Meters - before.Item1.Meters);

            return before.Item2 + (first.Item2 - before.Item2) * scale;
        }

        private List<IPhaseResult> CalculatorForEachPhaseForEachLevel(IModuleInput input, List<IPhaseResult> shiftedPhasesItems, 
            Func<Length, IAvailableSteelSections> availableSteelSectionsCharacterization, bool crackOpeningRequested)
        {
            var phases = shiftedPhasesItems;
            RectangularDesignService calculator = new RectangularDesignService();

            for (int i = 0; i < shiftedPhasesItems.Count; i++)
            {
                var actualShiftedPhaseItem = phases[i];
                var designMaterials = ScageBusinessLibrary.CalcParameters.DesignMaterialsProvider.GetDesignMaterials(input.WallMaterial, phases[i].Phase.RefEnvelope.UlsSituation, phases[i].Phase.RefEnvelope.SlsSituation);

                // The design input is built once per phase, and its DesignParameters are then
                // mutated for each level. The SLS stresses set here use the level of
                // LoadResults[0], so each phase needs at least one load result. They are
                // overwritten inside the loop before every calculation.
                var designInput = new DesignRectangularSectionInput()
                {
                    DesignParameters = new SectionCalculationParameters(phases[i].Phase.BendingMode, null, phases[i].Phase.RefEnvelope.UlsSituation, phases[i].Phase.RefEnvelope.SlsSituation, phases[i].Phase.LimitState,
                            phases[i].Phase.RefEnvelope.GetSigmaSls(ScageBusinessLibrary.CalcParameters.WallSectionType.Rectangular, actualShiftedPhaseItem.LoadResults[0].Loads.Level, EnumSide.Left),
                            phases[i].Phase.RefEnvelope.GetSigmaSls(ScageBusinessLibrary.CalcParameters.WallSectionType.Rectangular, actualShiftedPhaseItem.LoadResults[0].Loads.Level, EnumSide.Right),
                            null),

                    SectionGeometry = input.RectangularSection,
                    DesignMaterials = designMaterials,
                    PartialFactorsGetter = input.WallMaterial.PartialFactors,
                    MuLuGraphicsRequested = false,
                    DistanceBetweenCdgAndMiddleLevel = Length.Zero,
                    DistanceBetweenCgdAndBottomLevel = input.RectangularSection.Thickness / 2
                };

                foreach (var itemLoadSectionResults in actualShiftedPhaseItem.LoadResults)
                {
                    // The characterization is fetched per level, so module 2 recomputes bar
                    // geometry and diagram values at each level.
                    var sectionCharacterization = availableSteelSectionsCharacterization(itemLoadSectionResults.Loads.Level);

                    designInput.DesignParameters.LoadSection = GetLoadSection(phases[i].Phase.BendingMode, itemLoadSectionResults.Loads);
                    designInput.DesignParameters.SteelPositionModule1 = sectionCharacterization.Positions;
                    designInput.DesignParameters.PracticalSteelSectionsSet = sectionCharacterization.SteelSectionsSet;

                    designInput.DesignParameters.CrackOpeningInputParameters = GetCrackOpeningInputParameters(crackOpeningRequested, sectionCharacterization);

                    designInput.DesignParameters.SlsSigmaLeft = phases[i].Phase.RefEnvelope.GetSigmaSls(ScageBusinessLibrary.CalcParameters.WallSectionType.Rectangular, itemLoadSectionResults.Loads.Level, EnumSide.Left);
                    designInput.DesignParameters.SlsSigmaRight = phases[i].Phase.RefEnvelope.GetSigmaSls(ScageBusinessLibrary.CalcParameters.WallSectionType.Rectangular, itemLoadSectionResults.Loads.Level, EnumSide.Right);

                    // Results, required ULS and SLS sections, practical sections, steel positions
                    // and equivalent diameters are written into the existing load-section result,
                    // so the returned list is the input list updated in place.
                    itemLoadSectionResults.Results = calculator.Calculate(designInput);

                    itemLoadSectionResults.RequiredSteelSectionsUls = GetRequiredSteelSections(itemLoadSectionResults.Results, EnumSlsUls.Uls);
                    itemLoadSectionResults.RequiredSteelSectionsSls = GetRequiredSteelSections(itemLoadSectionResults.Results, EnumSlsUls.Sls);

                    itemLoadSectionResults.PracticalSteelSections = sectionCharacterization.SteelSectionsSet;

                    // New SteelPositions and EquivalentDiametersSet objects are stored, so the
                    // result does not hold the characterization's own instances. In module 1 those
                    // instances would otherwise be one object shared by all levels.
                    itemLoadSectionResults.SteelPositions = new SteelPositions()
                    {
                        Dbottom = designInput.DesignParameters.SteelPositionModule1.Dbottom,
                        Dtop = designInput.DesignParameters.SteelPositionModule1.Dtop
                    };

                    itemLoadSectionResults.EquivalentDiametersSet = new EquivalentDiametersSet()
                    {
                        Left = sectionCharacterization.EquivalentDiametersSet.Left,
                        Right = sectionCharacterization.EquivalentDiametersSet.Right
                    };
                }
            }

            return phases;
        }

        /// <summary>
        /// In simple bending, all ULS and SLS normal forces (N, NPos, NNeg) are zeroed on the
        /// object returned by Copy, so axial force is left out of the design. Otherwise the loads
        /// pass through as copied.
        /// </summary>
        private ILoadsSection GetLoadSection(EnumBendingMode bendingMode, ILoadsSection loads)
        {
            var result = loads.Copy();

            if (bendingMode == EnumBendingMode.Simple)
            {
                result.Uls.N = Force.Zero;
                result.Uls.NPos = Force.Zero;
                result.Uls.NNeg = Force.Zero;

                result.Sls.N = Force.Zero;
                result.Sls.NPos = Force.Zero;
                result.Sls.NNeg = Force.Zero;
            }

            return result;
        }

        /// <summary>
        /// When crack opening is not requested, no equivalent diameters are passed. Otherwise the
        /// left and right diameters are copied into a new set.
        /// </summary>
        private ICrackOpeningInputParameters GetCrackOpeningInputParameters(bool crackOpeningRequested, IAvailableSteelSections sectionCharacterization)
        {
            if (!crackOpeningRequested)
            {
                return new CrackOpeningInputParameters()
                {
                    CrackOpeningRequested = false,
                };
            }

            return new CrackOpeningInputParameters()
            {
                CrackOpeningRequested = true,
                EquivalentDiametersSet = new EquivalentDiametersSet()
                {
                    Left = sectionCharacterization.EquivalentDiametersSet.Left,
                    Right = sectionCharacterization.EquivalentDiametersSet.Right
                }
            };
        }
    }
}
