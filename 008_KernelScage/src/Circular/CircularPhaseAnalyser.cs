/*
 * Builds per-phase, per-load-section results for a circular wall section: load envelopes are
 * produced from the phases first, and, when asked, reinforced-concrete ULS and SLS results are
 * then added into those same result objects. The public entry stores its input in the Input
 * property, which the level helpers read for the cage, the SLS zones, the SLS situation and the
 * wall material, so it must be assigned before they run. Load sections are processed in parallel.
 * For each section, the reinforcement present at its level and its SLS limits are worked out once
 * and reused for every phase.
 */
using KernelReinforcedConcrete.Circular;
using KernelScage.Shared;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnitsNet;

namespace KernelScage.Circular;
public class CircularPhaseAnalyser
{
    /// <summary>
    /// Read by GetAvailableCircularReinforcement and GetSlsValidityDomainAtLevel from inside the
    /// parallel loop; it holds the input of the latest call on this instance.
    /// </summary>
    private IModule1CircularInput Input { get; set; }

    public List<ICircularPhaseResult> GetCircularPhaseResults(IModule1CircularInput inputData)
    {
        // Must come first: the helpers called below read Input rather than taking these values as
        // arguments.
        Input = inputData;

        /// Calcul des résultats sans prise en compte du ferraillage
        var res = GetCircularPhaseResultItemsOnlyWithLoadSection(Input.PhasesItems,
                                                               Input.RecalculateShiftedDiagrams,
                                                               Input.OffsetLength,
                                                               Input.MaxCalculationStep,
                                                               Input.PersonnalizedLevels);

        // When false, the returned list holds only what the envelope step produced, and the ULS
        // and SLS circular results are not written.
        if(Input.DoReinforcedConcreteCalculation)
            CalculateReinforcedConcreteResults( res,
                                                Input.CircularSection,
                                                Input.WallMaterial,
                                                Input.UlsSituation,
                                                Input.SlsSituation);
        
        return res;
    }

    private List<ICircularPhaseResult> GetCircularPhaseResultItemsOnlyWithLoadSection(List<IPhase> phasesItems,
                                                                                      bool recalculateShiftedDiagrams,
                                                                                      Length offsetLength,
                                                                                      Length maxCalculationStep,
                                                                                      List<Length> personnalizedLevels )
    {
        var envelopeGenerator = new EnvelopeGenerator(phasesItems,
                                                      recalculateShiftedDiagrams,
                                                      offsetLength,
                                                      maxCalculationStep,
                                                      personnalizedLevels);
        // The reinforced-concrete step indexes this list by phase and then by load-section
        // position, so the position of each load section is what ties phases together.
        var res = envelopeGenerator.GetCircularPhaseResults();

        return res;
    }

    private void CalculateReinforcedConcreteResults(List<ICircularPhaseResult> res, 
                                                    ICircularSectionGeometry circularSection,
                                                    IWallMaterial wallMaterial,
                                                    EnumUlsSituation ulsSituation, 
                                                    EnumSlsSituation slsSituation)
    {
        var reinforceConcreteService
                    = new CircularService(circularSection,
                                          wallMaterial.Concrete,
                                          wallMaterial.Steel);

        // The loop count comes from the first phase, and the same index is read in every phase, so
        // each phase must have at least that many load sections in matching order; an empty list
        // fails at res[0]. Each iteration writes only the entries at its own index.
        Parallel.For(0, res[0].LoadResults.Count, loadSectionIndex => 
        {
            var loadSection = res[0].LoadResults[loadSectionIndex];
            // The level is taken from the first phase and used for all phases at this index.
            var loadSectionLevel = loadSection.Loads.Level;
            // Transient picks UlsFctd, Accidental picks UlsAccFctd, and any other ULS situation
            // falls through to the seismic value.
            var fctd = ulsSituation == EnumUlsSituation.Transient ?
                wallMaterial.ConcreteDesignParameters.UlsFctd.Value :
                    ulsSituation == EnumUlsSituation.Accidental ?
                    wallMaterial.ConcreteDesignParameters.UlsAccFctd.Value :
                    wallMaterial.ConcreteDesignParameters.UlsSeismicFctd.Value;
            var fyk = wallMaterial.Steel.Fyk;
            // GammaS is looked up by the ULS situation, while AlphaE below is looked up by the SLS
            // situation.
            var gammaS = wallMaterial.PartialFactors[ulsSituation].GammaS;
            // Both values depend only on the level and the material, not on the phase, so they are
            // computed once here and shared by the inner loop.
            var availableCircularReinforcement = GetAvailableCircularReinforcement(loadSection.Loads.Level,
                                                                                   fctd,
                                                                                   fyk,
                                                                                   gammaS);
            var slsValidityDomain = GetSlsValidityDomainAtLevel(loadSectionLevel);
            
            for (var rcResultIndex = 0; rcResultIndex < res.Count; rcResultIndex++)
            {
                var rcPhaseResult = res[rcResultIndex];
                var rcLoadSectionResult = rcPhaseResult.LoadResults[loadSectionIndex];

                // These four flags are fixed for every call made from this analyser.
                var isBlurred = true;
                var isSearchingStrengthDesign = false;
                var isReBarPenalized = false;
                var isRealIterations = false;
                var result = reinforceConcreteService.GetResults(ulsSituation,
                                                                 slsSituation,
                                                                 rcPhaseResult.BendingMode,
                                                                 rcLoadSectionResult.Loads.UlsTorsor,
                                                                 rcLoadSectionResult.Loads.SlsTorsor,                                 
                                                                 wallMaterial.ConcreteDesignParameters,
                                                                 wallMaterial.PartialFactors[slsSituation].AlphaE,
                                                                 gammaS,
                                                                 availableCircularReinforcement,
                                                                 slsValidityDomain.SteelAllowedStresses.Positive,
                                                                 slsValidityDomain.AllowedCrackOpening.Positive,
                                                                 isBlurred,
                                                                 isSearchingStrengthDesign,
                                                                 isReBarPenalized,
                                                                 isRealIterations );

                // Overwrites whatever circular results the entry already held.
                rcLoadSectionResult.UlsCircularResults = result.UlsCircularResults;
                rcLoadSectionResult.SlsCircularResults = result.SlsCircularResults;
            }

        });
    }

    /// <summary>
    /// Collects the longitudinal bars whose span covers the level, with a list of section ratios
    /// for each one; AvailableSectionRatio[i] belongs to CircularLongitudinalBars[i] because both
    /// lists are appended together. It also collects the transversal zones that contain the level.
    /// </summary>
    private IAvailableCircularReinforcement GetAvailableCircularReinforcement(Length level,                                                                              
                                                                              Pressure fctd,
                                                                              Pressure fyk,
                                                                              double gammaS)
    {
        // The lists start empty, so a level with no bars or zones yields empty lists rather than
        // unset ones.
        var availableCircularReinforcement = new AvailableCircularReinforcement();
        availableCircularReinforcement.AvailableCircularLongitudinalReinforcement = new AvailableCircularLongitudinalReinforcement()
        {
            CircularLongitudinalBars = new List<ICircularLongitudinalBar>(),
            AvailableSectionRatio = new List<List<double>>(),
        };
        availableCircularReinforcement.CircularTransversalZone = new List<ICircularTransversalZone> ();
        
        for (int iCircularElement = 0; iCircularElement < Input.CircularCage.CageElementItems.Count ; iCircularElement++)
        {
            var circularElement = Input.CircularCage.CageElementItems[iCircularElement];
            /// longitudinal
            var circularLongitudinalBarItems = circularElement.GetLongitudinalBarItems();
            for ( int no=0 ; no < circularLongitudinalBarItems.Count ; no++ )
            {
                var circularLongitudinalBar = circularLongitudinalBarItems[no];
                // Both ends are inclusive, so when one bar's bottom equals another bar's top and
                // the level is exactly there, both bars are added.
                if(circularLongitudinalBar.Zbottom<=level && level <= circularLongitudinalBar.Ztop)
                {
                    availableCircularReinforcement.AvailableCircularLongitudinalReinforcement.CircularLongitudinalBars.Add(circularLongitudinalBar);

                    var availableSectionRatio = GetAvailableSectionRatio( level,
                                                                          circularLongitudinalBar,
                                                                          fctd,
                                                                          fyk,
                                                                          gammaS );
                    availableCircularReinforcement.AvailableCircularLongitudinalReinforcement.AvailableSectionRatio.Add( availableSectionRatio );
                }
            }

            /// transversal
            var circularTransversalZones = circularElement.GetTransversalZoneItems();
            for ( int nt=0 ; nt < circularTransversalZones.Count ; nt++ )
            {
                var circularTransversalZone = circularTransversalZones[nt];

                // Only the last zone of the last cage element is treated as the last zone. Its
                // bottom is the parent element's Zbottom and its range is closed at both ends;
                // every other zone runs from GetLowerTransversalLevel, with that bottom excluded
                // and the top included. For example, with a last zone from -6 m to -3 m, a level
                // of -6 m still finds it, while an upper zone ending at -3 m does not take -6 m.
                var isLastZone = iCircularElement == Input.CircularCage.CageElementItems.Count-1 && nt == circularTransversalZones.Count-1;
                var ztop = circularTransversalZone.Ztop;
                var zbottom = ! isLastZone ? circularTransversalZone.GetLowerTransversalLevel() :  circularTransversalZone.ParentCageElement.Zbottom;
                if (( ! isLastZone && zbottom<level && level <= ztop ) || (isLastZone && zbottom<=level && level <= ztop))
                {
                    availableCircularReinforcement.CircularTransversalZone.Add(circularTransversalZone);
                    // Stops at the first matching zone of this element, so at most one zone per
                    // cage element is added; zones from different elements can still both be
                    // added.
                    break;
                }
            }
        }

        return availableCircularReinforcement;
    }
    /// <summary>
    /// Returns one ratio per bar type in the group, in BarItems order, from a design object built
    /// once for the whole group.
    /// </summary>
    private List<double> GetAvailableSectionRatio(Length level,
                                                  ICircularLongitudinalBar longitudinalBarGroup,                                                 
                                                  Pressure fctd,
                                                  Pressure fyk,
                                                  double gammaS)
    {
        var availableSectionRatio = new List<double>();

        var circularLongitudinalBarDesign = new CircularLongitudinalBarDesign(longitudinalBarGroup,                                                                              
                                                                              fctd,
                                                                              fyk,
                                                                              gammaS
                                                                              );
        foreach (var barType in longitudinalBarGroup.BarItems)
        {
            var ratio = circularLongitudinalBarDesign.RatioAvailableSection(level, barType);
            availableSectionRatio.Add(ratio);
        }

        return availableSectionRatio;
    }

    /// <summary>
    /// Zones are read in list order, and each one reaches down to the level of the next; the last
    /// one has no lower bound. If no zone matches, for example when the level is above the first
    /// zone's level or the list is empty, the domain is returned as newly constructed, and the
    /// caller still reads its steel stresses and crack opening.
    /// </summary>
    private ICircularSectionValidityDomain GetSlsValidityDomainAtLevel(Length level)
    {
        var validityDomain = new CircularSectionValidityDomain();
        for (int iStep = 0; iStep < Input.SigmaSlsZones.Count; iStep++)
        {
            var sigmaSlsZone = Input.SigmaSlsZones[iStep];
            var ztop = sigmaSlsZone.Level;
            var zbottom = iStep + 1 < Input.SigmaSlsZones.Count ? Input.SigmaSlsZones[iStep+1].Level : Length.FromMeters(double.MinValue);

            // For example, zones at levels 0 m and -5 m give (-5, 0] for the first and (-inf, -5]
            // for the second. A level of -5 m falls in the second zone. The bottom is compared in
            // metres: the sentinel would overflow in a level's feet.
            if (level.Meters > zbottom.Meters && level <= ztop)
            {
                validityDomain.Level = sigmaSlsZone.Level;
                // Frequent selects the frequent concrete limit and any other SLS situation selects
                // the quasi-permanent one; the same value is used for both signs.
                validityDomain.ConcreteAllowedStresses = new Stresses()
                {
                    Positive = Input.SlsSituation== EnumSlsSituation.Frequent ?
                               Input.WallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedFrequent.Value :
                               Input.WallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedQuasiPermanent.Value,
                    Negative = Input.SlsSituation == EnumSlsSituation.Frequent ?
                               Input.WallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedFrequent.Value :
                               Input.WallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedQuasiPermanent.Value,
                };
                // Steel stress and crack-opening limits come from the matched zone and are the
                // same for both signs; the caller passes on only the positive values.
                validityDomain.SteelAllowedStresses = new Stresses()
                {
                    Positive = sigmaSlsZone.SigmaSls,
                    Negative = sigmaSlsZone.SigmaSls,
                };
                validityDomain.AllowedCrackOpening = new AllowedCrackOpening()
                {
                    Positive = sigmaSlsZone.WkMax,
                    Negative = sigmaSlsZone.WkMax,
                };
                // The first matching zone wins, so lower zones are not checked.
                break;
            }
        }
        return validityDomain;
    }
}
