/*
 * Turns a rectangular cage, its wall material and its phases of load results into per-level cage
 * results: reinforcement per phase plus an envelope of allowed ULS and SLS limits. GetResults sets
 * the cage offset and steel depths first, because the shifted phase diagrams read that offset. It
 * then adds the bar-diagram levels to each phase and aligns the levels across phases. Only after
 * that are the required sections filled and the envelope built. The three service fields are
 * created inside GetResults and GetEnvelopeResults, so the private helpers work only after those
 * calls.
 */
using KernelReinforcedConcrete.Rectangular.SlsRectangularFlexural;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace KernelScage.Rectangular;


internal class Module2ServiceCalculator : IModule2ServiceCalculator
{
    /// <summary>
    /// Starts as null and is assigned in GetResults before use; the same holds for the two fields
    /// below, the last one being set in GetEnvelopeResults.
    /// </summary>
    private IBendingMomentDiagramShiftService _shifterDiagramService = null!;
    private IRequiredSteelSectionService _requiredSteelSectionService = null!;
    private IRectangularResistantMomentsService _resistantBendingService = null!;
    /// <summary>
    /// Order matters. The offset written into the cage feeds the shift, the inserted bar levels
    /// must exist before the levels are synchronized, and the envelope reads results filled by the
    /// required-section service.
    /// </summary>
    public IRectangularCageResults GetResults(IModule2RectangularInput input)
    {
        //Calcule l'offset des diagrammes de departs sur la longeur de la cage et assigne les targetSteelPosition dans la cage

        CalculateOffsetAndSetLeftRightSteelPosition(input.Cage, input.WallMaterial.ConcreteDesignParameters, input.OffsetLength, input.SteelPosition.Dbottom, input.SteelPosition.Dtop);

        _shifterDiagramService = new BendingMomentDiagramShiftService();

        //Crée 3 diagrammes de results	 pour chaque phases de départs auquel sont appliqués à chacun, l'offset + ou - la longeur de cage/2 (algo algo)
        var shiftedPhasesItems = _shifterDiagramService.GetShiftedPhasesItems(recalculateShiftedDiagrams:true, input.PhasesItems, input.Cage.CageProperties.Offset);

        //Recupere les niveaux de barres
        var currentAvailableSteelSectionDiagrams = GetAvailableSteelSectionsDiagrams(input.Cage, input.WallMaterial);
        // Without these inserted levels, the later steps would have no loads at the exact levels
        // where the available steel section changes.
        AddBarSpecificLevelsInEachPhase(shiftedPhasesItems, currentAvailableSteelSectionDiagrams);

        //On synchronise les niveaux entre les phases
        //chaque result dans chaque phase doit avoir le meme nombre de niveau de calcul
        LoadsSectionResultsHelpers.SynchronizeLoadsSectionListLevels(shiftedPhasesItems);

        //Calcule les sections theoriques necessaires pour chaque position theorique des barres en hauts et en bas pour chaque résultat des phases exeptrées de la phase d'enveloppe
        _requiredSteelSectionService = new RequiredSteelSectionService();
        // The envelope's ULS shear (VRds) comes from the results filled here, so this call must
        // come before GetEnvelopeResults.
        var shiftedPhasesWithResultsFilled = _requiredSteelSectionService.GetResultsWithRealSteelPositions(input, shiftedPhasesItems, currentAvailableSteelSectionDiagrams);

        //Crée le blocDiagramme
        var enveloppeResults = GetEnvelopeResults(input, shiftedPhasesWithResultsFilled);

        return new RectangularCageResults
        {
            OffsetLength = input.Cage.CageProperties.Offset,
            PhaseResults = shiftedPhasesWithResultsFilled,
            PracticalSteelSections = currentAvailableSteelSectionDiagrams,
            EnvelopeResults = enveloppeResults,

        };

    }

    /// <summary>
    /// Uses only the first phase's RefEnvelope and levels. Synchronization gives every phase the
    /// same levels, so phase 0 stands for all of them. An empty phase list fails at the indexer.
    /// </summary>
    private IEnvelopeResults GetEnvelopeResults(IModule2RectangularInput input, List<IPhaseResult> shiftedPhasesWithResultsFilled)
    {
        var results = new EnvelopeResults();
        var refEnvelope = shiftedPhasesWithResultsFilled[0].Phase.RefEnvelope;
        var designMaterials = DesignMaterialsProvider.GetDesignMaterials(input.WallMaterial, refEnvelope.UlsSituation, refEnvelope.SlsSituation);

        // Must be set before the loop, since GetResistantBendingMoments calls this field.
        _resistantBendingService = new RectangularResistantMomentsService();

        // Adds one SectionValidityDomain per level of phase 0, in that phase's level order.
        foreach (var currentLoadsResults in shiftedPhasesWithResultsFilled[0].LoadResults)
        {

            var uls = GetUlsSectionValidityDomain(refEnvelope, designMaterials, input.RectangularSection, currentLoadsResults);
            var sls = GetSlsSectionValidityDomain(refEnvelope, designMaterials, input.RectangularSection, currentLoadsResults, refEnvelope.SlsSituation);

            var sectionValidityLevel = new SectionValidityDomain()
            {
                Level = currentLoadsResults.Loads.Level,
                Uls = uls,
                Sls = sls
            };
            results.SectionValidityDomain.Add(sectionValidityLevel);
        }

        return results;
    }

    private ISectionValidityDomainUls GetUlsSectionValidityDomain(IEnvelope refEnvelope, IDesignMaterials designMaterials, IRectangularSectionGeometry rectangularSection, ILoadsSectionResults currentLoadsResults)
    {
        var resistantBending = GetResistantBendingMoments(EnumSlsUls.Uls, refEnvelope, designMaterials, rectangularSection, currentLoadsResults.Loads.Level, currentLoadsResults.PracticalSteelSections, currentLoadsResults.SteelPositions);

        // Read as already computed, not recalculated here.
        var resistantShear = currentLoadsResults.Results.Design.Uls.Shear.VRds;

        return new SectionValidityDomainUls
        {
            ResistantBending = resistantBending,
            ResistantShear = resistantShear,
        };
    }

    /// <summary>
    /// One builder serves both ULS and SLS; only the combination argument differs. The SLS steel
    /// stress limits for both sides at this level come from the envelope in either case.
    /// </summary>
    private IResistantBending GetResistantBendingMoments(EnumSlsUls combination, IEnvelope refEnvelope, IDesignMaterials designMaterials, IRectangularSectionGeometry rectangularSection, Length level, ISteelSectionsSet practicalSteelSections, ISteelPositions steelPositions)
    {
        var input = new ResistantMomentsRectangularSectionInput()
        {
            Combination = combination,
            UlsSituation = refEnvelope.UlsSituation,
            SlsSituation = refEnvelope.SlsSituation,
            DesignMaterials = designMaterials,
            RectangularSectionGeometry = rectangularSection,
            SteelPosition = steelPositions,
            SteelSectionsSet = practicalSteelSections,
            SlsSteelStressLeft = refEnvelope.GetSigmaSls(WallSectionType.Rectangular, level, EnumSide.Left),
            SlsSteelStressRight = refEnvelope.GetSigmaSls(WallSectionType.Rectangular, level, EnumSide.Right),
        };

        return _resistantBendingService.GetResistantBendingMoments(input);
    }

    private ISectionValidityDomainSls GetSlsSectionValidityDomain(IEnvelope refEnvelope, IDesignMaterials designMaterials, IRectangularSectionGeometry rectangularSection, ILoadsSectionResults currentLoadsResults, EnumSlsSituation slsSituation)
    {
        var resistantBending = GetResistantBendingMoments(EnumSlsUls.Sls, refEnvelope, designMaterials, rectangularSection, currentLoadsResults.Loads.Level, currentLoadsResults.PracticalSteelSections, currentLoadsResults.SteelPositions);

        // Only Frequent picks the frequent limit. Any other SLS situation falls back to the
        // quasi-permanent limit, which is then used for both bending signs.
        var allowedConcreteStress = slsSituation == EnumSlsSituation.Frequent ? designMaterials.ConcreteDesignSls.SlsSigmaMaxAllowedFrequent : designMaterials.ConcreteDesignSls.SlsSigmaMaxAllowedQuasiPermanent;

        // Left-side values fill the negative slots and right-side values fill the positive slots,
        // both for steel stress and for crack opening.
        var currentSteelNegativeStress = refEnvelope.GetSigmaSls(WallSectionType.Rectangular, currentLoadsResults.Loads.Level, EnumSide.Left);
        var currentSteelPositiveStress = refEnvelope.GetSigmaSls(WallSectionType.Rectangular, currentLoadsResults.Loads.Level, EnumSide.Right);

        var allowedNegativeCrackOpening = refEnvelope.GetWkMax(WallSectionType.Rectangular, currentLoadsResults.Loads.Level, EnumSide.Left);
        var allowedPositiveCrackOpening = refEnvelope.GetWkMax(WallSectionType.Rectangular, currentLoadsResults.Loads.Level, EnumSide.Right);

        return new SectionValidityDomainSls
        {
            ResistantBending = resistantBending,
            ConcreteAllowedStresses = new Stresses
            {
                Negative = allowedConcreteStress,
                Positive = allowedConcreteStress,
            },
            SteelAllowedStresses = new Stresses
            {
                Negative = currentSteelNegativeStress,
                Positive = currentSteelPositiveStress,
            },
            AllowedCrackOpening = new AllowedCrackOpening
            {
                Negative = allowedNegativeCrackOpening,
                Positive = allowedPositiveCrackOpening,
            },
        };
    }

    /// <summary>
    /// Inserts each level of the transversal and the two longitudinal bar diagrams into every
    /// phase, with loads linearly interpolated between the two neighbouring entries. Levels already
    /// present within tolerance are skipped. If no entry lies below the level, or the first entry
    /// already does, nothing is added.
    /// </summary>
    private void AddBarSpecificLevelsInEachPhase(List<IPhaseResult> phasesResults, IAvailableSteelSectionsDiagrams availableSteelSection)
    {
        //ajouter les niveaux des diagrammes de barres aux resultats dans chaque phase
        foreach (var phaseResult in phasesResults)
        {
            foreach (var modifiedLevelTuple in availableSteelSection.TransversalDiagram)
            {
                LoadsSectionResultsHelpers.InsertLevel(modifiedLevelTuple.Item1, phaseResult);
            }
            foreach (var modifiedLevelTuple in availableSteelSection.LongitudinalDiagramLeft)
            {
                LoadsSectionResultsHelpers.InsertLevel(modifiedLevelTuple.Item1, phaseResult);
            }
            foreach (var modifiedLevelTuple in availableSteelSection.LongitudinalDiagramRight)
            {
                LoadsSectionResultsHelpers.InsertLevel(modifiedLevelTuple.Item1, phaseResult);
            }
        }
    }

    private IAvailableSteelSectionsDiagrams GetAvailableSteelSectionsDiagrams(IRectangularCage cage, IWallMaterial wallMaterial)
    {
        var currentAvailableSteelSectionDiagrams = CageHelpers.GetCageTransversalAvailableSectionDiagram(cage);

        var uls_fctd = wallMaterial.ConcreteDesignParameters.UlsFctd;
        var steelFyk = wallMaterial.Steel.Fyk;
        // The transient-situation steel partial factor is used for both longitudinal sides.
        var steelGammaS = wallMaterial.PartialFactors[EnumUlsSituation.Transient].GammaS;

        var availableLongitudinalSteelSectionLeftDiagram = CageHelpers.GetCageLongitudinalAvailableSectionDiagram(cage, EnumSide.Left, uls_fctd.Value, steelFyk, steelGammaS);
        var availableLongitudinalSteelSectionRightDiagram = CageHelpers.GetCageLongitudinalAvailableSectionDiagram(cage, EnumSide.Right, uls_fctd.Value, steelFyk, steelGammaS);

        return new AvailableSteelSectionsDiagrams
        {
            LongitudinalDiagramLeft = availableLongitudinalSteelSectionLeftDiagram,
            LongitudinalDiagramRight = availableLongitudinalSteelSectionRightDiagram,
            TransversalDiagram = currentAvailableSteelSectionDiagrams
        };
    }

    /// <summary>
    /// Writes offset, Dtop and DBottom into cage.CageProperties, which GetResults later reads for
    /// the shift and the result.
    /// </summary>
    private void CalculateOffsetAndSetLeftRightSteelPosition(IRectangularCage cage, IConcreteDesignParameters concreteDesignParameters, Length offsetModule1, Length dbottomModule1, Length dtopModule1)
    {
        //module2 only: link to module1
        // The cage of this version has no module-1 link nor phase list (nothing sets or reads them), so
        // this line of another version stays out:
        // ((List<ScageBusinessLibrary.Phasage.IPhase>)cage.PhaseItems).Add((ScageBusinessLibrary.Phasage.IPhase)cage.Module1.Phase);

        cage.CalculateOffsetLength(concreteDesignParameters.CotgTheta, out Length offset, out Length dBottom, out Length dTop);

        // If either computed depth exceeds the cage inner thickness, all three values revert to
        // the inputs given by the caller. For example, with an inner thickness of 0.50 m and a
        // computed dBottom of 0.55 m, the input offset, Dbottom and Dtop are used instead.
        if (dBottom.Meters > cage.GetInnerThickness().Meters || dTop.Meters > cage.GetInnerThickness().Meters)
        {
            offset = offsetModule1;
            dBottom = dbottomModule1;
            dTop = dtopModule1;
        }

        cage.CageProperties.Offset = offset;
        cage.CageProperties.Dtop = dTop;
        cage.CageProperties.DBottom = dBottom;
    }
}
