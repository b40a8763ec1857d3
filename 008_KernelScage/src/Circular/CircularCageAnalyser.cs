/*
 * Builds the design results for a circular cage section: allowed serviceability stresses and crack
 * openings by level, the available longitudinal and transversal steel areas by level, and the
 * minimum and maximum steel areas. GetCircularCageResults is the entry point and fills one
 * CircularCageResults by calling the other methods, which share no state and can run in any order.
 * The longitudinal diagram sums, level by level, the areas of every bar of every cage element
 * after giving all bars the same set of levels. The transversal diagram is a step profile, with
 * each zone's area repeated at its upper and lower level. GetSteelRatioItems separately produces
 * evenly spaced steel ratios between the minimum and maximum bounds.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.SharedCage;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.Generic;
using System.Linq;
using UnitsNet;
using KernelReinforcedConcrete;
using KernelSteel;
using Common;
using ScageBusinessLibrary.Phasage;

namespace KernelScage.Circular
{
    public class CircularCageAnalyser
    {
        public ICircularCageResults GetCircularCageResults(ICircularSectionGeometry circularSection,
            ICircularCage circularCage,
            IWallMaterial wallMaterial,
            List<ISigmaSlsZone> slsStressZones,
            EnumUlsSituation ulsSituation, EnumSlsSituation slsSituation)
        {
            var result = new CircularCageResults();

            result.CircularSection = new CircularSection(circularSection.Diameter);
            result.OffsetLength = Length.FromMeters(0);

            // The bottom level comes from the last cage element, so an empty CageElementItems
            // makes Last() throw InvalidOperationException before any other result is computed.
            result.EnvelopeResult = GetEnvelopeAllowedSlsResults(wallMaterial, slsStressZones, circularCage.CageElementItems.Last().Zbottom, slsSituation);

            result.PracticalSteelSections = GetPracticalSteelSections(circularCage, wallMaterial, ulsSituation);

            // Both longitudinal bounds depend only on the section area, which CircularSection
            // derives from the diameter given above.
            result.MaximalLongitudinalSteelSection = GetMaximalLongitudinalSteelSectionNFP94262(result.CircularSection.Area);

            result.MinimalLongitudinalSteelSection = GetMinimalLonditudinalSteelSectionNFP94262(result.CircularSection.Area);

            result.MinimalTransversalSteelSection = GetMinimalTransversalSteelSection(circularSection, wallMaterial);

            return result;
        }

        public double GetMaximalLongitudinalSteelSectionRatio(Area circularSectionArea,
            EnumSteelRatioType steelRatioType,
            double longitudinalRatioSteelMaxPersonalized)
        {
            double longitudinalRatioSteelMax;
            if (steelRatioType == EnumSteelRatioType.NFP94262)
            {
                // The NFP94262 maximum is always 0.04 times the area, so this ratio is 0.04 for
                // any nonzero area; any other ratio type returns the caller's personalized value
                // unchanged.
                longitudinalRatioSteelMax = GetMaximalLongitudinalSteelSectionNFP94262(circularSectionArea) / circularSectionArea;
            }
            else
            {
                longitudinalRatioSteelMax = longitudinalRatioSteelMaxPersonalized;
            }
            return longitudinalRatioSteelMax;
        }

        public Area GetMaximalLongitudinalSteelSectionNFP94262(Area circularSectionArea)
        {
            var maximalLongitudinalSectionRatio = 0.04;

            return maximalLongitudinalSectionRatio * circularSectionArea;
        }

        public double GetMinimalLonditudinalSteelSectionRatio(Area circularSectionArea,
            EnumSteelRatioType steelRatioType,
            double longitudinalRatioSteelMinPersonalized)
        {
            double longitudinalRatioSteelMin;
            if (steelRatioType == EnumSteelRatioType.NFP94262)
            {
                // For NFP94262 the ratio follows the three area bands of
                // GetMinimalLonditudinalSteelSectionNFP94262, e.g. 0.005 below 0.5 m² and 0.0025
                // from 1 m²; other types return the personalized value as given.
                longitudinalRatioSteelMin = GetMinimalLonditudinalSteelSectionNFP94262(circularSectionArea) / circularSectionArea;
            }
            else
            {
                longitudinalRatioSteelMin = longitudinalRatioSteelMinPersonalized;
            }
            return longitudinalRatioSteelMin;
        }

        public Area GetMinimalLonditudinalSteelSectionNFP94262(Area circularSectionArea)
        {
            Area longitudinalSteelMinimalSection;
            Area circularSectionAreaTemp = circularSectionArea;

            // The bands join without a jump: 0.3 m² gives 0.005 × 0.3 = 0.0015 m², anything from
            // 0.5 up to 1 m² gives a fixed 0.0025 m², and 2 m² gives 0.0025 × 2 = 0.005 m².
            if (circularSectionAreaTemp < Area.FromSquareMeters(0.5))
            {
                longitudinalSteelMinimalSection = 0.005 * circularSectionAreaTemp;
            }
            else if (circularSectionAreaTemp < Area.FromSquareMeters(1))
            {
                longitudinalSteelMinimalSection = Area.FromSquareMeters(0.0025);
            }
            else
            {
                longitudinalSteelMinimalSection = 0.0025 * circularSectionAreaTemp;
            }
            return longitudinalSteelMinimalSection;
        }

        public Area GetMinimalTransversalSteelSection(ICircularSectionGeometry circularSection,
            IWallMaterial wallMaterial)
        {
            double sqrtFckStar = Math.Sqrt(wallMaterial.ConcreteDesignParameters.FckStar.Value.Megapascals);
            double fyk = wallMaterial.Steel.Fyk.Megapascals;

            // Takes the square root of FckStar in megapascals, divides by fyk in megapascals and
            // scales by the diameter in meters, e.g. FckStar 25, fyk 500, diameter 1 m gives 0.08
            // × 5 / 500 × 0.6 × 1 = 0.00048 m².
            return Area.FromSquareMeters(0.08 * sqrtFckStar / fyk * 0.6 * circularSection.Diameter.Meters);
        }

        private IAvailableCircularSteelSectionsDiagrams GetPracticalSteelSections(ICircularCage circularCage,
            IWallMaterial wallMaterial,
            EnumUlsSituation ulsSituation)
        {
            var diagrams = new AvailableCircularSteelSectionsDiagrams()
            {
                LongitudinalDiagram = GetAvailableLongitudinalSteelSection(circularCage, wallMaterial, ulsSituation),
                TransversalDiagram = GetAvailableTransversalSteelSection(circularCage)
            };

            return diagrams;
        }

        private ICircularSteelSectionsDiagram GetAvailableLongitudinalSteelSection(ICircularCage circularCage,
            IWallMaterial wallMaterial, EnumUlsSituation ulsSituation)
        {

            // Accidental and Transient pick their own fctd; every other ULS situation falls
            // through to the seismic value.
            Pressure fctd = ulsSituation switch
            {
                EnumUlsSituation.Accidental => wallMaterial.ConcreteDesignParameters.UlsAccFctd.Value,
                EnumUlsSituation.Transient => wallMaterial.ConcreteDesignParameters.UlsFctd.Value,
                _ => wallMaterial.ConcreteDesignParameters.UlsSeismicFctd.Value,
            };
            Pressure fyk = wallMaterial.Steel.Fyk;
            // Throws if PartialFactors has no entry for this situation.
            double gammaS = wallMaterial.PartialFactors[ulsSituation].GammaS;
            var cageSections = CircularCageHelpers.GetCageLongitudinalAvailableSectionDiagram(circularCage, fctd, fyk, gammaS);

            // Each (level, area) tuple from the helper becomes one set, keeping the helper's
            // descending level order.
            List<ICircularSteelSectionSet> diagram = [];
            foreach (var item in cageSections)
            {
                var set = new CircularSteelSectionSet()
                { Level = item.Item1, Section = item.Item2 };
                diagram.Add(set);
            }

            return new CircularSteelSectionsDiagram() { Diagram = diagram };
        }

        private ICircularSteelSectionsDiagram GetAvailableTransversalSteelSection(ICircularCage circularCage)
        {
            // Unlike the longitudinal diagram, these points are neither sorted nor summed, so
            // their order is the element and zone order of the cage.
            var cageSections = CircularCageHelpers.GetCageTransversalAvailableSectionDiagram(circularCage);

            List<ICircularSteelSectionSet> diagram = [];
            foreach (var item in cageSections)
            {
                var set = new CircularSteelSectionSet()
                { Level = item.Item1, Section = item.Item2 };
                diagram.Add(set);
            }

            return new CircularSteelSectionsDiagram() { Diagram = diagram };
        }

        private ICircularEnvelopeResult GetEnvelopeAllowedSlsResults(IWallMaterial wallMaterial,
            List<ISigmaSlsZone> slsStressZones,
            Length bottomLevel, EnumSlsSituation slsSituation)
        {
            // A single Stresses instance, symmetric about zero, is shared by every validity domain
            // below, so a change to it would show in all levels at once.
            IStresses stress = new Stresses()
            {
                Positive = slsSituation == EnumSlsSituation.Frequent ?
                    wallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedFrequent.Value :
                    wallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedQuasiPermanent.Value,

                Negative = slsSituation == EnumSlsSituation.Frequent ?
                    -wallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedFrequent.Value :
                    -wallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedQuasiPermanent.Value,
            };

            var sectionValidityDomains = new List<ICircularSectionValidityDomain>();

            for (int i = 0; i < slsStressZones.Count; i++)
            {
                var stresszone = slsStressZones[i];

                // Steel stress and crack opening are also symmetric: each zone uses the same value
                // for the positive and negative side.
                var steelStress = new Stresses()
                {
                    Positive = stresszone.SigmaSls,
                    Negative = stresszone.SigmaSls
                };

                var WkMax = new AllowedCrackOpening()
                {
                    Positive = stresszone.WkMax,
                    Negative = stresszone.WkMax
                };

                var item = new CircularSectionValidityDomain()
                {
                    Level = stresszone.Level,
                    ConcreteAllowedStresses = stress,
                    SteelAllowedStresses = steelStress,
                    AllowedCrackOpening = WkMax
                };

                sectionValidityDomains.Add(item);
            }

            // Closes the envelope at the cage bottom by repeating the last zone's steel and crack
            // limits at that level; with an empty zone list Last() throws
            // InvalidOperationException.
            var lastItem = new CircularSectionValidityDomain()
            {
                Level = bottomLevel,
                ConcreteAllowedStresses = stress,
                SteelAllowedStresses = sectionValidityDomains.Last().SteelAllowedStresses,
                AllowedCrackOpening = sectionValidityDomains.Last().AllowedCrackOpening
            };
            sectionValidityDomains.Add(lastItem);

            return new CircularEnvelopeResult() { SectionValidityDomains = sectionValidityDomains };
        }

        public List<double> GetSteelRatioItems(Area circularSectionArea,
            int numberOfValues, EnumSteelRatioType steelRatioMaxType, EnumSteelRatioType steelRatioMinType,
            double longitudinalRatioSteelMaxPersonalized = 0, double longitudinalRatioSteelMinPersonalized = 0)
        {
            double longitudinalRatioSteelMax = GetMaximalLongitudinalSteelSectionRatio(circularSectionArea, steelRatioMaxType, longitudinalRatioSteelMaxPersonalized);
            double longitudinalRatioSteelMin = GetMinimalLonditudinalSteelSectionRatio(circularSectionArea, steelRatioMinType, longitudinalRatioSteelMinPersonalized);

            // Swapping keeps the range ascending when a personalized minimum exceeds the maximum.
            if (longitudinalRatioSteelMax < longitudinalRatioSteelMin)
            {
                double temp = longitudinalRatioSteelMax;
                longitudinalRatioSteelMax = longitudinalRatioSteelMin;
                longitudinalRatioSteelMin = temp;
            }

            // The number of increments needed to reach the end (from the start)
            int numberOfIncrements = numberOfValues;

            // Determine the increment size
            double incrementSize = (numberOfIncrements != 1) ? (longitudinalRatioSteelMax - longitudinalRatioSteelMin) / (numberOfIncrements - 1) : 0;
            // With min 0.005, max 0.04 and 8 values the step is 0.035 / 7 = 0.005, giving 0.005,
            // 0.010, … 0.040 inclusive; one value returns only the minimum, and zero or a negative
            // count returns an empty list.
            List<double> steelRatioItems = [];

            // Generate the numbers in the range
            for (int i = 0; i < numberOfIncrements; i++)
            {
                // Compute the value at position i
                double value = longitudinalRatioSteelMin + (Convert.ToDouble(i) * incrementSize);
                steelRatioItems.Add(value);
            }
            return steelRatioItems;
        }
    }

    /// <summary>
    /// Turns the bars and transversal zones of a cage into (level, area) points that
    /// CircularCageAnalyser wraps into its diagrams.
    /// </summary>
    internal static class CircularCageHelpers
    {
        public static List<Tuple<Length, Area>> GetCageLongitudinalAvailableSectionDiagram(
        ICircularCage cage, Pressure fctd, Pressure fyk, double gammaS)
        {

            // Keyed by each bar's design so that later bars can fill in missing levels on designs
            // already processed.
            var designs = new Dictionary<ICircularLongitudinalBarDesign, Dictionary<Length, Area>>();

            // Calcul des sections pour chaque barre
            foreach (var circularCageElement in cage.CageElementItems)
            {
                foreach (var barItem in circularCageElement.GetLongitudinalBarItems())
                {
                    var design = new CircularLongitudinalBarDesign(barItem, fctd, fyk, gammaS);
                    // Calculate yields the bar's own levels and available areas; the loops below
                    // merge level sets before this bar is stored.
                    var barSections = design.Calculate();

                    var keys = barSections.Keys;
                    // Assurer que chaque barre couvre la même plage de X
                    foreach (var existingDesign in designs)
                    {
                        foreach (var existingSection in existingDesign.Value)
                        {
                            // Levels already present in earlier bars but not in this one are
                            // evaluated on the new design with GetAvailableSection.
                            if (!barSections.ContainsKey(existingSection.Key))
                            {
                                barSections.Add(existingSection.Key, design.GetAvailableSection(existingSection.Key));
                            }
                        }

                        foreach (var key in keys)
                        {
                            // Conversely, levels new with this bar are added to every earlier
                            // design, so after the loop every stored design has the same key set.
                            if (!existingDesign.Value.ContainsKey(key))
                            {
                                existingDesign.Value.Add(key, existingDesign.Key.GetAvailableSection(key));
                            }
                        }
                    }

                    designs.Add(design, barSections);
                }
            }

            Dictionary<Length, Area> globalSections = [];
            foreach (var design in designs)
            {
                foreach (var section in design.Value)
                {
                    // Sums all bars at each level, e.g. two bars giving 0.001 m² and 0.002 m² at
                    // the same level add up to 0.003 m² there.
                    if (globalSections.ContainsKey(section.Key))
                    {
                        globalSections[section.Key] += section.Value;
                    }
                    else
                    {
                        globalSections.Add(section.Key, section.Value);
                    }
                }
            }
            var result = new List<Tuple<Length, Area>>();
            foreach (var item in globalSections)
            {
                result.Add(Tuple.Create(item.Key, item.Value));
            }

            // Sorting by descending level puts the highest level first, since dictionary order is
            // not meaningful.
            result = [.. result.OrderByDescending(n => n.Item1)];
            return result;
        }

        public static List<Tuple<Length, Area>> GetCageTransversalAvailableSectionDiagram(
        ICircularCage cage)
        {
            var result = new List<Tuple<Length, Area>>();

            for (int i = 0; i < cage.CageElementItems.Count; i++)
            {
                var item = cage.CageElementItems[i];
                var transversalItems = item.GetTransversalZoneItems();

                for (int j = 0; j < transversalItems.Count; j++)
                {
                    var transItem = transversalItems[j];
                    var upperLevel = transItem.GetUpperTransversalLevel(); ;

                    var area = transItem.GetTranversalAvailableSection();

                    // Only the last zone of the last element ends at that element's Zbottom; every
                    // other zone ends at its own lower transversal level.
                    var bottomLevel = i == cage.CageElementItems.Count - 1 && j == transversalItems.Count - 1 ? item.Zbottom : transItem.GetLowerTransversalLevel();

                    // Adding the same area at the upper and lower level produces two points per
                    // zone, so the diagram is a constant step over each zone.
                    result.Add(Tuple.Create(upperLevel, area));
                    result.Add(Tuple.Create(bottomLevel, area));
                }
            }
         
            return result;
        }
    }
}
