/*
 * Builds a ScientificReferential snapshot of an already loaded project. For each case it flattens
 * stored phase and envelope results, circular preliminary design results and calculator results
 * read back from the project file into named, unit-tagged, rounded values. Extract walks the case
 * manager and hands each case to ExtractCase, which dispatches on the schema version to
 * ExtractCaseV1. That method runs the phased, preliminary-design and calculator extractors in that
 * order, and each one appends phases to the same ReferentialCase. Every entry of a section's
 * Values dictionary is made by Scalar or Bool. Keys are written either directly or through small
 * helpers that build them as prefix, underscore, quantity and unit. The class keeps no state
 * beyond its two constants, so calls do not depend on one another.
 */
using System;
using System.Collections.Generic;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Validation;

namespace Providers.Files.Validation;

/// <summary>
/// Extracteur scientifique : remplit un ScientificReferential depuis un IScageFile chargé.
/// Le projet est fourni déjà désérialisé — l'extracteur n'a pas à gérer la transition de version.
/// </summary>
public static class ReferentialExtractor
{
    /// <summary>
    /// The only schema version ExtractCase accepts, and the default for both public entry points;
    /// any other targetVersion reaches the NotSupportedException in ExtractCase.
    /// </summary>
    public const int CurrentSchemaVersion = 1;
    /// <summary>
    /// Round uses this as a count of decimal places, not of significant digits: with 3, 12345.6789
    /// is stored as 12345.679 and 0.0004 as 0.
    /// </summary>
    public const int SignificantDigits = 3;

    /// <summary>
    /// Returns one ReferentialCase per case, in the order the case manager enumerates them. A
    /// missing case manager or case list yields a referential with no cases rather than an error.
    /// The version check lives in ExtractCase, so an unsupported targetVersion throws only once a
    /// case exists; with zero cases the referential comes back stamped with that version.
    /// </summary>
    public static ScientificReferential Extract(IScageFile scageFile, int targetVersion = CurrentSchemaVersion)
    {
        if (scageFile == null) throw new ArgumentNullException(nameof(scageFile));

        // SchemaVersion is set before any case is extracted, so it matches the version every case
        // below is built with.
        var referential = new ScientificReferential { SchemaVersion = targetVersion };

        if (scageFile.ProjectCaseManager?.Cases != null)
        {
            foreach (var scageCase in scageFile.ProjectCaseManager.Cases)
            {
                // There is no try/catch here: an exception from any case (a null entry, an
                // unsupported version, or a failing result provider) aborts the whole extraction
                // and no partial referential is returned.
                referential.Cases.Add(ExtractCase(scageFile, scageCase, targetVersion));
            }
        }

        return referential;
    }

    /// <summary>
    /// Public per-case entry point. scageFile may be null, because ExtractCaseV1 reads it only
    /// through null-conditional access; a null file just means no project file path and so no
    /// calculator results.
    /// </summary>
    public static ReferentialCase ExtractCase(IScageFile scageFile, IScageCase scageCase, int targetVersion = CurrentSchemaVersion)
    {
        if (scageCase == null) throw new ArgumentNullException(nameof(scageCase));

        // Only version 1 has an extractor, so this is the single branch that routes to real work.
        if (targetVersion == CurrentSchemaVersion)
            return ExtractCaseV1(scageFile, scageCase);

        throw new NotSupportedException($"Schema v{targetVersion} non supporté pour l'extraction.");
    }

    /// <summary>
    /// Builds one case in three stages, and the call order fixes the order of refCase.Phases.
    /// Phased-project phases come first, then the pile and interaction-diagram preliminary design
    /// phases, then Calculator_Rectangular, Calculator_TSection and Calculator_Circular. Only the
    /// first stage fills refCase.Envelopes.
    /// </summary>
    static ReferentialCase ExtractCaseV1(IScageFile scageFile, IScageCase scageCase)
    {
        var refCase = new ReferentialCase { Name = scageCase.Name };
        var project = scageCase.ScageProject;
        // Without a project the case keeps only its name: it gets no phases, no envelopes and no
        // calculator lookup, even when a project file path is known.
        if (project == null) return refCase;

        // When calculation parameters are missing, the section type defaults to Rectangular and
        // the project type to DetailedDesign. With those defaults, circular pre-design is skipped.
        var sectionType = project.CalculationParameters?.SectionType ?? WallSectionType.Rectangular;
        var projectType = project.CalculationParameters?.ProjectType ?? ProjectType.DetailedDesign;
        // This is null when scageFile, its project infos or the path itself is missing. Stage 3
        // then does nothing, since the calculator providers need a path to read from.
        var projectFilePath = scageFile?.ProjectInfos?.ProjectFilePath;

        // 1) Phasé project results (Module 1 stockés dans Phasage.Phases/Envelopes)
        ExtractPhasedProject(refCase, project);

        // 2) Circular preliminary design results
        if (projectType == ProjectType.PreliminaryDesign
            && sectionType == WallSectionType.Circular
            && project.CircularPreliminaryDesign != null)
        {
            // All three conditions must hold together: a circular preliminary design stored on a
            // rectangular or detailed-design project is ignored.
            ExtractPreliminaryDesign(refCase, project.CircularPreliminaryDesign);
        }

        // 3) SectionResults calculator persisté en fichier .scage
        if (!string.IsNullOrEmpty(projectFilePath))
        {
            // Calculator results are looked up by the case Id, not by its name, so two cases with
            // the same name still read their own results.
            ExtractCalculators(refCase, projectFilePath, scageCase.Id);
        }

        return refCase;
    }

    // ------------------------------------------------------------------
    // Phasé project results
    // ------------------------------------------------------------------

    static void ExtractPhasedProject(ReferentialCase refCase, IScageProject project)
    {
        // Only a null Phasage counts as nothing to extract; Phases and Envelopes themselves are
        // read without null checks. Phases with no sections and envelopes with no phases are
        // dropped, so positions in refCase.Phases do not follow source positions. The fallback
        // names and ReferentialEnvelope.Index keep the source index instead.
        if (project.Phasage == null) return;

        for (int p = 0; p < project.Phasage.Phases.Count; p++)
        {
            var phase = project.Phasage.Phases[p];
            // The fallback name uses the zero-based source index: the third unnamed phase becomes
            // "Phase 2" even if earlier phases were dropped.
            var refPhase = new ReferentialPhase { Name = phase.Name ?? $"Phase {p}" };

            if (phase.PhaseResult?.LoadResults != null)
            {
                foreach (var lsr in phase.PhaseResult.LoadResults)
                    refPhase.Sections.Add(ExtractRectangularSection(lsr));
            }

            // Rectangular and circular load results of the same phase go into one
            // ReferentialPhase, rectangular sections first. Both blocks run when both result sets
            // are present.
            if (phase.CircularPhaseResult?.LoadResults != null)
            {
                foreach (var clsr in phase.CircularPhaseResult.LoadResults)
                    refPhase.Sections.Add(ExtractCircularSection(clsr));
            }

            if (refPhase.Sections.Count > 0)
                refCase.Phases.Add(refPhase);
        }

        for (int e = 0; e < project.Phasage.Envelopes.Count; e++)
        {
            var env = project.Phasage.Envelopes[e];
            // Index is the position in Phasage.Envelopes and is kept even when earlier envelopes
            // are dropped. For example, if envelope 0 has no results, the first stored envelope
            // carries Index 1.
            var refEnv = new ReferentialEnvelope { Index = e, Name = env.Name ?? $"Envelope {e}" };

            // Module2Results may be null. Each of its phase results is converted with the
            // rectangular extractor only.
            if (env.Module2Results != null)
            {
                for (int i = 0; i < env.Module2Results.Count; i++)
                {
                    var phaseResult = env.Module2Results[i];
                    // Module 2 phases are named after the phase the result refers to, falling back
                    // to the position within Module2Results.
                    var refPhase = new ReferentialPhase { Name = phaseResult.Phase?.Name ?? $"Phase {i}" };

                    if (phaseResult.LoadResults != null)
                    {
                        foreach (var lsr in phaseResult.LoadResults)
                            refPhase.Sections.Add(ExtractRectangularSection(lsr));
                    }

                    if (refPhase.Sections.Count > 0)
                        refEnv.Phases.Add(refPhase);
                }
            }

            if (env.CircularResults != null)
            {
                // Cage-level results become a pseudo-phase named CircularCageResults that always
                // holds one section, so an envelope with circular results always passes the check
                // below.
                refEnv.Phases.Add(ExtractCircularCageAggregates(env.CircularResults));
            }

            if (refEnv.Phases.Count > 0)
                refCase.Envelopes.Add(refEnv);
        }
    }

    static ReferentialSection ExtractRectangularSection(ILoadsSectionResults lsr)
    {
        // LevelMeters is NaN when the section has no loads; Round leaves NaN unchanged, so it
        // reaches the referential as NaN.
        var section = new ReferentialSection
        {
            LevelMeters = Round(lsr.Loads?.Level.Meters ?? double.NaN),
        };

        // Keys look like LoadsUls_MPos_kNm. A null torsor adds no keys for that limit state.
        AddTorsor(section.Values, "LoadsUls", lsr.Loads?.Uls);
        AddTorsor(section.Values, "LoadsSls", lsr.Loads?.Sls);

        // Crack widths are recorded only when a crack check was requested: the kernel leaves the
        // crack results null otherwise, and the Wk keys are then absent rather than zero.
        if (lsr.Results.SlsCheck.CrackResults != null)
        {
            section.Values["SlsCrackResults_Pos_Wk"] = Scalar(lsr.Results.SlsCheck.CrackResults.Positive.Wk.Millimeters, "mm");
            section.Values["SlsCrackResults_Neg_Wk"] = Scalar(lsr.Results.SlsCheck.CrackResults.Negative.Wk.Millimeters, "mm");
        }

        // Each steel set contributes up to three keys (AsLeft, AsRight, AsTrans). Members that are
        // null are left out instead of being written as zero.
        AddSteelSet(section.Values, "RequiredSteelUls", lsr.RequiredSteelSectionsUls);
        AddSteelSet(section.Values, "RequiredSteelSls", lsr.RequiredSteelSectionsSls);
        AddSteelSet(section.Values, "PracticalSteel", lsr.PracticalSteelSections);

        // Validity flags are read from lsr.Results without a null check and stored as 1 or 0.
        section.Values["IsUlsValid"] = Bool(lsr.Results.IsUlsValid);
        section.Values["IsSlsValid"] = Bool(lsr.Results.IsSlsValid);

        return section;
    }

    /// <summary>
    /// ExtractCircularCalculator reuses this method for calculator results. Load torsors and
    /// combined results share the Uls and Sls prefixes but use different suffixes, so keys such as
    /// Uls_N_kN and Uls_IsValid never overwrite one another.
    /// </summary>
    static ReferentialSection ExtractCircularSection(ICircularLoadSectionResult clsr)
    {
        var section = new ReferentialSection
        {
            LevelMeters = Round(clsr.Loads?.Level.Meters ?? double.NaN),
        };

        AddTorsorCircular(section.Values, "Uls", clsr.Loads?.UlsTorsor);
        AddTorsorCircular(section.Values, "Sls", clsr.Loads?.SlsTorsor);

        AddCircularResults(section.Values, "Uls", clsr.UlsCircularResults);
        AddCircularResults(section.Values, "Sls", clsr.SlsCircularResults);

        // The crack width is recorded only when the SLS results report that crack side results
        // exist; otherwise the key is absent.
        if (clsr.SlsCircularResults.IsThereSlsCrackSideResults)
        {
            section.Values["SlsCrackSideResults_Wk"] = Scalar(clsr.SlsCircularResults.SlsCrackSideResults.Wk.Millimeters, "mm");
        }

        // Regular and inversed flexion results are stored under their own prefixes. Any of them
        // may be null, and AddCircularResults then writes nothing for it.
        AddCircularResults(section.Values, "UlsRegular", clsr.UlsCircularResultsRegularFlexion);
        AddCircularResults(section.Values, "UlsInversed", clsr.UlsCircularResultsInversedFlexion);
        AddCircularResults(section.Values, "SlsRegular", clsr.SlsCircularResultsRegularFlexion);
        AddCircularResults(section.Values, "SlsInversed", clsr.SlsCircularResultsInversedFlexion);

        // The seven shear keys are written only when ULS shear results exist. CotTheta is
        // dimensionless and carries an empty unit string.
        if (clsr.UlsCircularResults?.UlsShearResults != null)
        {
            section.Values["UlsShearResults_CotTheta"] = Scalar(clsr.UlsCircularResults.UlsShearResults.CotTheta, "");
            section.Values["UlsShearResults_VRdc_kN"] = Scalar(clsr.UlsCircularResults.UlsShearResults.VRdc.Kilonewtons, "kN");
            section.Values["UlsShearResults_VRdMax_kN"] = Scalar(clsr.UlsCircularResults.UlsShearResults.VRdMax.Kilonewtons, "kN");
            section.Values["UlsShearResults_VEd_kN"] = Scalar(clsr.UlsCircularResults.UlsShearResults.VEd.Kilonewtons, "kN");
            section.Values["UlsShearResults_AsTransMin_cm2"] = Scalar(clsr.UlsCircularResults.UlsShearResults.AsTransMin.SquareCentimeters, "cm2");
            section.Values["UlsShearResults_AsTransNeeded_cm2"] = Scalar(clsr.UlsCircularResults.UlsShearResults.AsTransNeeded.SquareCentimeters, "cm2");
            section.Values["UlsShearResults_AsTransAvailable_cm2"] = Scalar(clsr.UlsCircularResults.UlsShearResults.AsTransAvailable.SquareCentimeters, "cm2");
        }

        // ULS Interaction Diagram - Positive segments
        if (clsr.UlsCircularResults.UlsInteractionDiagram.UlsPositiveInteractionDiagram.Count > 0
            && clsr.UlsCircularResults.UlsInteractionDiagram.UlsPositiveInteractionDiagram[0].Points.Count > 0)
        {
            // Only the first and last point of each segment are stored, keyed by zero-based
            // segment index, e.g. UlsInteractionDiagram_Positive_Seg0_First_N. The condition above
            // checks that the list is non-empty and that segment 0 has points. A one-point segment
            // gives equal First and Last values.
            for (int segIdx = 0; segIdx < clsr.UlsCircularResults.UlsInteractionDiagram.UlsPositiveInteractionDiagram.Count; segIdx++)
            {
                var segment = clsr.UlsCircularResults.UlsInteractionDiagram.UlsPositiveInteractionDiagram[segIdx];

                // Add first point
                section.Values[$"UlsInteractionDiagram_Positive_Seg{segIdx}_First_N"] = Scalar(segment.Points[0].N.Kilonewtons, "kN");
                section.Values[$"UlsInteractionDiagram_Positive_Seg{segIdx}_First_M"] = Scalar(segment.Points[0].M.KilonewtonMeters, "kNm");

                // Add last point
                section.Values[$"UlsInteractionDiagram_Positive_Seg{segIdx}_Last_N"] = Scalar(segment.Points[segment.Points.Count - 1].N.Kilonewtons, "kN");
                section.Values[$"UlsInteractionDiagram_Positive_Seg{segIdx}_Last_M"] = Scalar(segment.Points[segment.Points.Count - 1].M.KilonewtonMeters, "kNm");
            }
        }

        // ULS Interaction Diagram - Negative segments
        if (clsr.UlsCircularResults.UlsInteractionDiagram.UlsNegativeInteractionDiagram.Count > 0
            && clsr.UlsCircularResults.UlsInteractionDiagram.UlsNegativeInteractionDiagram[0].Points.Count > 0)
        {
            // This uses the same first/last scheme as the positive diagram, under the Negative key
            // family.
            for (int segIdx = 0; segIdx < clsr.UlsCircularResults.UlsInteractionDiagram.UlsNegativeInteractionDiagram.Count; segIdx++)
            {
                var segment = clsr.UlsCircularResults.UlsInteractionDiagram.UlsNegativeInteractionDiagram[segIdx];

                // Add first point
                section.Values[$"UlsInteractionDiagram_Negative_Seg{segIdx}_First_N"] = Scalar(segment.Points[0].N.Kilonewtons, "kN");
                section.Values[$"UlsInteractionDiagram_Negative_Seg{segIdx}_First_M"] = Scalar(segment.Points[0].M.KilonewtonMeters, "kNm");

                // Add last point
                section.Values[$"UlsInteractionDiagram_Negative_Seg{segIdx}_Last_N"] = Scalar(segment.Points[segment.Points.Count - 1].N.Kilonewtons, "kN");
                section.Values[$"UlsInteractionDiagram_Negative_Seg{segIdx}_Last_M"] = Scalar(segment.Points[segment.Points.Count - 1].M.KilonewtonMeters, "kNm");
            }
        }

        // ULS Interaction Diagram - Positive Diagram Interaction Only Concrete
        if (clsr.UlsCircularResults.UlsInteractionDiagram.UlsPositiveDiagramInteractionOnlyConcrete.Count > 0
            && clsr.UlsCircularResults.UlsInteractionDiagram.UlsPositiveDiagramInteractionOnlyConcrete[0].Points.Count > 0)
        {
            // Concrete-only diagrams follow the same scheme. Their key families
            // PositiveOnlyConcrete and NegativeOnlyConcrete keep them apart from the reinforced
            // diagrams.
            for (int segIdx = 0; segIdx < clsr.UlsCircularResults.UlsInteractionDiagram.UlsPositiveDiagramInteractionOnlyConcrete.Count; segIdx++)
            {
                var segment = clsr.UlsCircularResults.UlsInteractionDiagram.UlsPositiveDiagramInteractionOnlyConcrete[segIdx];

                // Add first point
                section.Values[$"UlsInteractionDiagram_PositiveOnlyConcrete_Seg{segIdx}_First_N"] = Scalar(segment.Points[0].N.Kilonewtons, "kN");
                section.Values[$"UlsInteractionDiagram_PositiveOnlyConcrete_Seg{segIdx}_First_M"] = Scalar(segment.Points[0].M.KilonewtonMeters, "kNm");

                // Add last point
                section.Values[$"UlsInteractionDiagram_PositiveOnlyConcrete_Seg{segIdx}_Last_N"] = Scalar(segment.Points[segment.Points.Count - 1].N.Kilonewtons, "kN");
                section.Values[$"UlsInteractionDiagram_PositiveOnlyConcrete_Seg{segIdx}_Last_M"] = Scalar(segment.Points[segment.Points.Count - 1].M.KilonewtonMeters, "kNm");
            }
        }

        // ULS Interaction Diagram - Negative Diagram Interaction Only Concrete
        if (clsr.UlsCircularResults.UlsInteractionDiagram.UlsNegativeDiagramInteractionOnlyConcrete.Count > 0
            && clsr.UlsCircularResults.UlsInteractionDiagram.UlsNegativeDiagramInteractionOnlyConcrete[0].Points.Count > 0)
        {
            for (int segIdx = 0; segIdx < clsr.UlsCircularResults.UlsInteractionDiagram.UlsNegativeDiagramInteractionOnlyConcrete.Count; segIdx++)
            {
                var segment = clsr.UlsCircularResults.UlsInteractionDiagram.UlsNegativeDiagramInteractionOnlyConcrete[segIdx];

                // Add first point
                section.Values[$"UlsInteractionDiagram_NegativeOnlyConcrete_Seg{segIdx}_First_N"] = Scalar(segment.Points[0].N.Kilonewtons, "kN");
                section.Values[$"UlsInteractionDiagram_NegativeOnlyConcrete_Seg{segIdx}_First_M"] = Scalar(segment.Points[0].M.KilonewtonMeters, "kNm");

                // Add last point
                section.Values[$"UlsInteractionDiagram_NegativeOnlyConcrete_Seg{segIdx}_Last_N"] = Scalar(segment.Points[segment.Points.Count - 1].N.Kilonewtons, "kN");
                section.Values[$"UlsInteractionDiagram_NegativeOnlyConcrete_Seg{segIdx}_Last_M"] = Scalar(segment.Points[segment.Points.Count - 1].M.KilonewtonMeters, "kNm");
            }
        }

        // SLS Interaction Diagram - Positive
        if (clsr.SlsCircularResults.SlsInteractionDiagram.SlsPositiveInteractionDiagram.Points.Count > 0)
        {
            // SLS diagrams are single point lists rather than segment lists, and every point is
            // stored. A diagram of n points therefore gives 2n keys, named Point_0 through
            // Point_{n-1}.
            for (int i = 0; i < clsr.SlsCircularResults.SlsInteractionDiagram.SlsPositiveInteractionDiagram.Points.Count; i++)
            {
                section.Values[$"SlsInteractionDiagram_Positive_Point_{i}_N"] = Scalar(clsr.SlsCircularResults.SlsInteractionDiagram.SlsPositiveInteractionDiagram.Points[i].N.Kilonewtons, "kN");
                section.Values[$"SlsInteractionDiagram_Positive_Point_{i}_M"] = Scalar(clsr.SlsCircularResults.SlsInteractionDiagram.SlsPositiveInteractionDiagram.Points[i].M.KilonewtonMeters, "kNm");
            }
        }

        // SLS Interaction Diagram - Negative
        if (clsr.SlsCircularResults.SlsInteractionDiagram.SlsNegativeInteractionDiagram.Points.Count > 0)
        {
            for (int i = 0; i < clsr.SlsCircularResults.SlsInteractionDiagram.SlsNegativeInteractionDiagram.Points.Count; i++)
            {
                section.Values[$"SlsInteractionDiagram_Negative_Point_{i}_N"] = Scalar(clsr.SlsCircularResults.SlsInteractionDiagram.SlsNegativeInteractionDiagram.Points[i].N.Kilonewtons, "kN");
                section.Values[$"SlsInteractionDiagram_Negative_Point_{i}_M"] = Scalar(clsr.SlsCircularResults.SlsInteractionDiagram.SlsNegativeInteractionDiagram.Points[i].M.KilonewtonMeters, "kNm");
            }
        }

        return section;
    }

    /// <summary>
    /// Flattens envelope-level circular cage results into one section whose LevelMeters is NaN, so
    /// the section is tied to no level. The two practical steel diagrams store every point as a
    /// level in metres and a steel section in cm2, indexed from 0.
    /// </summary>
    static ReferentialPhase ExtractCircularCageAggregates(ICircularCageResults cageResults)
    {
        var refPhase = new ReferentialPhase { Name = "CircularCageResults" };
        var section = new ReferentialSection { LevelMeters = double.NaN };

        // Scalar rounds each value to three decimals; for example, an offset of 12.34567 cm is
        // stored as 12.346.
        section.Values["MinimalLongitudinalSteelSection_cm2"] = Scalar(cageResults.MinimalLongitudinalSteelSection.SquareCentimeters, "cm2");
        section.Values["MaximalLongitudinalSteelSection_cm2"] = Scalar(cageResults.MaximalLongitudinalSteelSection.SquareCentimeters, "cm2");
        section.Values["MinimalTransversalSteelSection_cm2"] = Scalar(cageResults.MinimalTransversalSteelSection.SquareCentimeters, "cm2");
        section.Values["OffsetLength_cm"] = Scalar(cageResults.OffsetLength.Centimeters, "cm");

        // Transversal diagram
        for (int i = 0; i < cageResults.PracticalSteelSections.TransversalDiagram.Diagram.Count; i++)
        {
            var ss = cageResults.PracticalSteelSections.TransversalDiagram.Diagram[i];
            section.Values[$"PracticalSteelTransversal_Diagram_Point_{i}_Level_m"] = Scalar(ss.Level.Meters, "m");
            section.Values[$"PracticalSteelTransversal_Diagram_Point_{i}_Section_cm2"] = Scalar(ss.Section.SquareCentimeters, "cm2");
        }

        // Longitudinal diagram
        for (int i = 0; i < cageResults.PracticalSteelSections.LongitudinalDiagram.Diagram.Count; i++)
        {
            var ss = cageResults.PracticalSteelSections.LongitudinalDiagram.Diagram[i];
            section.Values[$"PracticalSteelLongitudinal_Diagram_Point_{i}_Level_m"] = Scalar(ss.Level.Meters, "m");
            section.Values[$"PracticalSteelLongitudinal_Diagram_Point_{i}_Section_cm2"] = Scalar(ss.Section.SquareCentimeters, "cm2");
        }

        refPhase.Sections.Add(section);
        return refPhase;
    }

    // ------------------------------------------------------------------
    // Preliminary design results
    // ------------------------------------------------------------------

    static void ExtractPreliminaryDesign(ReferentialCase refCase, ICircularPreliminaryDesign cpd)
    {
        // Pile preliminary design
        var pileDesign = cpd.PilePreliminaryDesignResults;
        // Pile results become the PreliminaryDesign_Piles phase. A null or empty item list adds no
        // phase.
        if (pileDesign?.PileAnalysisResultItems != null && pileDesign.PileAnalysisResultItems.Count > 0)
        {
            var refPhase = new ReferentialPhase { Name = "PreliminaryDesign_Piles" };
            for (int i = 0; i < pileDesign.PileAnalysisResultItems.Count; i++)
            {
                var result = pileDesign.PileAnalysisResultItems[i];
                if (result != null)
                {
                    // Null items are skipped but still consume an index, so items [a, null, b]
                    // give sections at levels 0 and 2.
                    var section = new ReferentialSection { LevelMeters = i }; // Use index as level for storage
                    section.Values["IsThereASolution"] = Bool(result.IsThereASolution);
                    section.Values["MinimumDiameter_m"] = Scalar(result.MinimumDiameter.Meters, "m");
                    // The ratio is multiplied by 100 before rounding to match the % unit; for
                    // example, 0.0125 becomes 1.25.
                    section.Values["LongitudinalSteelRatio"] = Scalar(result.LongitudinalMinimumSteelRatio * 100, "%");
                    section.Values["LongitudinalSteelSection_cm2"] = Scalar(result.LongitudinalMinimumSteelSection.SquareCentimeters, "cm2");
                    section.Values["TransversalSteelSection_cm2"] = Scalar(result.TransversalSteelSection.SquareCentimeters, "cm2");
                    refPhase.Sections.Add(section);
                }
            }
            if (refPhase.Sections.Count > 0)
                refCase.Phases.Add(refPhase);
        }

        // Interaction Diagram preliminary design
        var idResults = cpd.InteractionDiagramGeneratorPreliminaryDesignResults;
        // Interaction diagram results produce one section per (diameter, steel ratio) pair, all
        // inside a single PreliminaryDesign_InteractionDiagram phase.
        if (idResults?.DiameterAnalysisResultItems != null && idResults.DiameterAnalysisResultItems.Count > 0)
        {
            var refPhase = new ReferentialPhase { Name = "PreliminaryDesign_InteractionDiagram" };

            foreach (var diameterResult in idResults.DiameterAnalysisResultItems)
            {
                // Null diameter results are skipped. The SteelRatioAnalysisResults of a non-null
                // one is enumerated without a null check.
                if (diameterResult == null) continue;

                // For each steel ratio in the diameter result
                foreach (var steelRatioResult in diameterResult.SteelRatioAnalysisResults)
                {
                    // LevelMeters holds the rounded diameter, so every steel ratio of one diameter
                    // yields a section at the same level; the SteelRatio value tells them apart.
                    var section = new ReferentialSection { LevelMeters = Round(diameterResult.Diameter.Meters) };
                    // The steel ratio is stored as the result holds it, with no scaling, under
                    // unit %.
                    section.Values["SteelRatio"] = Scalar(steelRatioResult.SteelRatio, "%");

                    // SLS Frequent Interaction Diagram (indexed by segment count)
                    for (int segIdx = 0; segIdx < steelRatioResult.SlsFrequentInteractionDiagram.Count; segIdx++)
                    {
                        var segment = steelRatioResult.SlsFrequentInteractionDiagram[segIdx];
                        // Empty segments add no keys but still advance segIdx, so the remaining
                        // keys keep their source segment index.
                        if (segment.Points.Count > 0)
                        {
                            for (int pointIdx = 0; pointIdx < segment.Points.Count; pointIdx++)
                            {
                                // SLS diagrams store every point, and the keys combine segment and
                                // point index, e.g.
                                // SlsFrequentInteractionDiagram_Seg1_Point0_N_kN.
                                section.Values[$"SlsFrequentInteractionDiagram_Seg{segIdx}_Point{pointIdx}_N_kN"] = Scalar(segment.Points[pointIdx].N.Kilonewtons, "kN");
                                section.Values[$"SlsFrequentInteractionDiagram_Seg{segIdx}_Point{pointIdx}_M_kNm"] = Scalar(segment.Points[pointIdx].M.KilonewtonMeters, "kNm");
                            }
                        }
                    }

                    // SLS Quasi Permanent Interaction Diagram (indexed by segment count)
                    for (int segIdx = 0; segIdx < steelRatioResult.SlsQuasiPermanentInteractionDiagram.Count; segIdx++)
                    {
                        var segment = steelRatioResult.SlsQuasiPermanentInteractionDiagram[segIdx];
                        if (segment.Points.Count > 0)
                        {
                            for (int pointIdx = 0; pointIdx < segment.Points.Count; pointIdx++)
                            {
                                section.Values[$"SlsQuasiPermanentInteractionDiagram_Seg{segIdx}_Point{pointIdx}_N_kN"] = Scalar(segment.Points[pointIdx].N.Kilonewtons, "kN");
                                section.Values[$"SlsQuasiPermanentInteractionDiagram_Seg{segIdx}_Point{pointIdx}_M_kNm"] = Scalar(segment.Points[pointIdx].M.KilonewtonMeters, "kNm");
                            }
                        }
                    }

                    // ULS Transient Interaction Diagram (indexed by segment count)
                    for (int segIdx = 0; segIdx < steelRatioResult.UlsTransientInteractionDiagram.Count; segIdx++)
                    {
                        var segment = steelRatioResult.UlsTransientInteractionDiagram[segIdx];
                        if (segment.Points.Count > 0)
                        {
                            // ULS diagrams keep only the first and last point of each segment, as
                            // in ExtractCircularSection, but here the keys carry unit suffixes.
                            section.Values[$"UlsTransientInteractionDiagram_Seg{segIdx}_First_N_kN"] = Scalar(segment.Points[0].N.Kilonewtons, "kN");
                            section.Values[$"UlsTransientInteractionDiagram_Seg{segIdx}_First_M_kNm"] = Scalar(segment.Points[0].M.KilonewtonMeters, "kNm");
                            section.Values[$"UlsTransientInteractionDiagram_Seg{segIdx}_Last_N_kN"] = Scalar(segment.Points[segment.Points.Count - 1].N.Kilonewtons, "kN");
                            section.Values[$"UlsTransientInteractionDiagram_Seg{segIdx}_Last_M_kNm"] = Scalar(segment.Points[segment.Points.Count - 1].M.KilonewtonMeters, "kNm");
                        }
                    }

                    // ULS Accidental Interaction Diagram (indexed by segment count)
                    for (int segIdx = 0; segIdx < steelRatioResult.UlsAccidentalInteractionDiagram.Count; segIdx++)
                    {
                        var segment = steelRatioResult.UlsAccidentalInteractionDiagram[segIdx];
                        if (segment.Points.Count > 0)
                        {
                            section.Values[$"UlsAccidentalInteractionDiagram_Seg{segIdx}_First_N_kN"] = Scalar(segment.Points[0].N.Kilonewtons, "kN");
                            section.Values[$"UlsAccidentalInteractionDiagram_Seg{segIdx}_First_M_kNm"] = Scalar(segment.Points[0].M.KilonewtonMeters, "kNm");
                            section.Values[$"UlsAccidentalInteractionDiagram_Seg{segIdx}_Last_N_kN"] = Scalar(segment.Points[segment.Points.Count - 1].N.Kilonewtons, "kN");
                            section.Values[$"UlsAccidentalInteractionDiagram_Seg{segIdx}_Last_M_kNm"] = Scalar(segment.Points[segment.Points.Count - 1].M.KilonewtonMeters, "kNm");
                        }
                    }

                    // ULS Seismic Interaction Diagram (indexed by segment count)
                    for (int segIdx = 0; segIdx < steelRatioResult.UlsSeismicInteractionDiagram.Count; segIdx++)
                    {
                        var segment = steelRatioResult.UlsSeismicInteractionDiagram[segIdx];
                        if (segment.Points.Count > 0)
                        {
                            section.Values[$"UlsSeismicInteractionDiagram_Seg{segIdx}_First_N_kN"] = Scalar(segment.Points[0].N.Kilonewtons, "kN");
                            section.Values[$"UlsSeismicInteractionDiagram_Seg{segIdx}_First_M_kNm"] = Scalar(segment.Points[0].M.KilonewtonMeters, "kNm");
                            section.Values[$"UlsSeismicInteractionDiagram_Seg{segIdx}_Last_N_kN"] = Scalar(segment.Points[segment.Points.Count - 1].N.Kilonewtons, "kN");
                            section.Values[$"UlsSeismicInteractionDiagram_Seg{segIdx}_Last_M_kNm"] = Scalar(segment.Points[segment.Points.Count - 1].M.KilonewtonMeters, "kNm");
                        }
                    }

                    // The section is added even when every diagram is empty, in which case it
                    // holds only SteelRatio.
                    refPhase.Sections.Add(section);
                }
            }

            if (refPhase.Sections.Count > 0)
                refCase.Phases.Add(refPhase);
        }
    }

    // ------------------------------------------------------------------
    // Calculators (rectangular, T, circular)
    // ------------------------------------------------------------------

    static void ExtractCalculators(ReferentialCase refCase, string projectFilePath, Guid caseId)
    {
        // Extract rectangular section results
        ExtractSectionResultsCalculator(refCase, "Calculator_Rectangular",
            () => new Files.Results.RectangularFileResultProvider(projectFilePath, caseId));

        // Extract T-section results
        ExtractSectionResultsCalculator(refCase, "Calculator_TSection",
            () => new Files.Results.TSectionFileResultProvider(projectFilePath, caseId));

        // Extract circular section results
        ExtractCircularCalculator(refCase, projectFilePath, caseId);
    }

    /// <summary>
    /// ExtractCalculators passes factories rather than providers, so each provider is created and
    /// disposed inside this method by the using declaration, including on the early returns.
    /// Results are read only after HasResults reports that some exist. A null or empty list adds no
    /// phase.
    /// </summary>
    static void ExtractSectionResultsCalculator(ReferentialCase refCase, string phaseName,
        Func<Files.Results.ScageFileResultProvider<List<ScageBusinessLibrary.Results.Design.ISectionResults>>> providerFactory)
    {
        using var provider = providerFactory();
        if (!provider.HasResults())
            return;

        var results = provider.GetResults();
        if (results == null || results.Count == 0)
            return;

        var refPhase = new ReferentialPhase { Name = phaseName };
        for (int i = 0; i < results.Count; i++)
        {
            // A null entry still yields a section, with no values, because AddSectionResultsValues
            // returns early on null.
            var section = new ReferentialSection { LevelMeters = i }; // Use index as level
            AddSectionResultsValues(section.Values, string.Empty, results[i]);
            refPhase.Sections.Add(section);
        }
        // This is always true once results is non-empty, because every entry adds a section.
        if (refPhase.Sections.Count > 0)
            refCase.Phases.Add(refPhase);
    }

    /// <summary>
    /// Writes the design values of one calculator result. p is the prefix plus an underscore, or
    /// empty when the prefix is empty; prefix "T" would turn IsUlsValid into T_IsUlsValid.
    /// </summary>
    static void AddSectionResultsValues(Dictionary<string, ReferentialValue> values, string prefix, ScageBusinessLibrary.Results.Design.ISectionResults results)
    {
        if (results == null) return;

        string p = string.IsNullOrEmpty(prefix) ? string.Empty : prefix + "_";

        values[p + "IsUlsValid"] = Bool(results.IsUlsValid);
        values[p + "IsSlsValid"] = Bool(results.IsSlsValid);

        // SLS Design values
        if (results.Design?.Sls != null)
        {
            // SLS values exist only when Design and its Sls part are present. The reinforcement
            // areas are written for every calculation side.
            values[p + "Sls_AsLeft_cm2"] = Scalar(results.Design.Sls.AsLeft.SquareCentimeters, "cm2");
            values[p + "Sls_AsRight_cm2"] = Scalar(results.Design.Sls.AsRight.SquareCentimeters, "cm2");

            // Bending Side Negative or Composed
            if (results.Design.Sls.CalculationSide == ScageBusinessLibrary.Results.Design.Shared.EnumCalculationSide.Negative ||
                results.Design.Sls.CalculationSide == ScageBusinessLibrary.Results.Design.Shared.EnumCalculationSide.Both)
            {
                // CalculationSide picks which stress sets are written. Negative gives the NegFlex
                // keys, Positive gives the PosFlex keys, and Both gives both. A side that was not
                // calculated leaves its keys absent.
                values[p + "Sls_NegFlex_SigmaC_Max_MPa"] = Scalar(results.Design.Sls.NegativeFlexural.SigmaConcreteMax.Megapascals, "MPa");
                values[p + "Sls_NegFlex_SigmaC_Min_MPa"] = Scalar(results.Design.Sls.NegativeFlexural.SigmaConcreteMin.Megapascals, "MPa");
                values[p + "Sls_NegFlex_SigmaS1_MPa"] = Scalar(results.Design.Sls.NegativeFlexural.SigmaS1.Megapascals, "MPa");
                values[p + "Sls_NegFlex_SigmaS2_MPa"] = Scalar(results.Design.Sls.NegativeFlexural.SigmaS2.Megapascals, "MPa");
            }

            // Bending Side Positive or Composed
            if (results.Design.Sls.CalculationSide == ScageBusinessLibrary.Results.Design.Shared.EnumCalculationSide.Positive ||
                results.Design.Sls.CalculationSide == ScageBusinessLibrary.Results.Design.Shared.EnumCalculationSide.Both)
            {
                values[p + "Sls_PosFlex_SigmaC_Max_MPa"] = Scalar(results.Design.Sls.PositiveFlexural.SigmaConcreteMax.Megapascals, "MPa");
                values[p + "Sls_PosFlex_SigmaC_Min_MPa"] = Scalar(results.Design.Sls.PositiveFlexural.SigmaConcreteMin.Megapascals, "MPa");
                values[p + "Sls_PosFlex_SigmaS1_MPa"] = Scalar(results.Design.Sls.PositiveFlexural.SigmaS1.Megapascals, "MPa");
                values[p + "Sls_PosFlex_SigmaS2_MPa"] = Scalar(results.Design.Sls.PositiveFlexural.SigmaS2.Megapascals, "MPa");
            }
        }

        // ULS Design values
        if (results.Design?.Uls != null)
        {
            // ULS values require Design.Uls. Unlike SLS, both flexural sides are always written,
            // whatever the calculation side.
            values[p + "Uls_AsLeft_cm2"] = Scalar(results.Design.Uls.AsLeft.SquareCentimeters, "cm2");
            values[p + "Uls_AsRight_cm2"] = Scalar(results.Design.Uls.AsRight.SquareCentimeters, "cm2");

            // Bending Negative Side - stores all epsilon/compound bending status data
            values[p + "Uls_NegativeFlexural_CompoundBendingStatus"] = Scalar((int)results.Design.Uls.NegativeFlexural.CompoundBendingStatus, "");
            // Strains are stored without a unit and rounded to three decimals like every other
            // scalar. The bending status written just before is stored as its integer enum value,
            // so renumbering that enum changes the referential.
            values[p + "Uls_NegativeFlexural_EpsilonConcreteMax"] = Scalar(results.Design.Uls.NegativeFlexural.EpsilonConcreteMax, "");
            values[p + "Uls_NegativeFlexural_EpsilonConcreteMin"] = Scalar(results.Design.Uls.NegativeFlexural.EpsilonConcreteMin, "");
            values[p + "Uls_NegativeFlexural_EpsilonS1"] = Scalar(results.Design.Uls.NegativeFlexural.EpsilonS1, "");
            values[p + "Uls_NegativeFlexural_EpsilonS2"] = Scalar(results.Design.Uls.NegativeFlexural.EpsilonS2, "");

            // Bending Positive Side - stores all epsilon/compound bending status data
            values[p + "Uls_PositiveFlexural_CompoundBendingStatus"] = Scalar((int)results.Design.Uls.PositiveFlexural.CompoundBendingStatus, "");
            values[p + "Uls_PositiveFlexural_EpsilonConcreteMax"] = Scalar(results.Design.Uls.PositiveFlexural.EpsilonConcreteMax, "");
            values[p + "Uls_PositiveFlexural_EpsilonConcreteMin"] = Scalar(results.Design.Uls.PositiveFlexural.EpsilonConcreteMin, "");
            values[p + "Uls_PositiveFlexural_EpsilonS1"] = Scalar(results.Design.Uls.PositiveFlexural.EpsilonS1, "");
            values[p + "Uls_PositiveFlexural_EpsilonS2"] = Scalar(results.Design.Uls.PositiveFlexural.EpsilonS2, "");

            // Shear values
            values["UlsShearResults_CotTheta"] = Scalar(results.Design.Uls.Shear.CotTheta, "");
            // Shear keys are built without p, so they stay the same for any prefix. Their
            // spellings (Ved, AstransMin, Astrans) differ from the circular shear keys (VEd,
            // AsTransMin), so the two families do not share keys.
            values["UlsShearResults_VRdc_kN"] = Scalar(results.Design.Uls.Shear.VRdc.Kilonewtons, "kN");
            values["UlsShearResults_VRdMax_kN"] = Scalar(results.Design.Uls.Shear.VRdMax.Kilonewtons, "kN");
            values["UlsShearResults_Ved_kN"] = Scalar(results.Design.Uls.Shear.Ved.Kilonewtons, "kN");
            values["UlsShearResults_AstransMin_cm2"] = Scalar(results.Design.Uls.Shear.AstransMin.SquareCentimeters, "cm2");
            values["UlsShearResults_Astrans_cm2"] = Scalar(results.Design.Uls.Shear.Astrans.SquareCentimeters, "cm2");
            values["UlsShearResults_AsTransPerMeter_cm2"] = Scalar(results.Design.Uls.Shear.AsTransPerMeter.SquareCentimeters, "cm2");
            values["UlsShearResults_Asl_cm2"] = Scalar(results.Design.Uls.Shear.Asl.SquareCentimeters, "cm2");
        }
    }

    /// <summary>
    /// Converts each circular calculator result with ExtractCircularSection, the same routine used
    /// for phased circular results, so both share one key layout.
    /// </summary>
    static void ExtractCircularCalculator(ReferentialCase refCase, string projectFilePath, Guid caseId)
    {
        // The provider is disposed when the method returns, on every path.
        using var provider = new Files.Results.CircularFileResultProvider(projectFilePath, caseId);
        if (!provider.HasResults())
            return;

        var circularResults = provider.GetResults();
        if (circularResults == null || circularResults.Count == 0)
            return;

        var refPhase = new ReferentialPhase { Name = "Calculator_Circular" };
        for (int i = 0; i < circularResults.Count; i++)
        {
            var section = ExtractCircularSection(circularResults[i]);
            // A result without loads leaves LevelMeters as NaN, and the list position replaces it;
            // for example, the third result gets level 2.
            if (double.IsNaN(section.LevelMeters))
                section.LevelMeters = i;
            refPhase.Sections.Add(section);
        }
        // The phase is added without a check because the early returns above already guarantee at
        // least one section.
        refCase.Phases.Add(refPhase);
    }

    // ------------------------------------------------------------------
    // Torsor helpers
    // ------------------------------------------------------------------

    static void AddTorsorCircular(Dictionary<string, ReferentialValue> values, string prefix, ICircularTorsor torsor)
    {
        // Circular torsors carry moments about two axes and shears in two directions, giving keys
        // such as Sls_MyNeg_kNm. A null torsor adds nothing.
        if (torsor == null) return;
        values[prefix + "_MxPos_kNm"] = Scalar(torsor.MxPos.KilonewtonMeters, "kNm");
        values[prefix + "_MxNeg_kNm"] = Scalar(torsor.MxNeg.KilonewtonMeters, "kNm");
        values[prefix + "_MyPos_kNm"] = Scalar(torsor.MyPos.KilonewtonMeters, "kNm");
        values[prefix + "_MyNeg_kNm"] = Scalar(torsor.MyNeg.KilonewtonMeters, "kNm");
        values[prefix + "_Vx_kN"] = Scalar(torsor.Vx.Kilonewtons, "kN");
        values[prefix + "_Vy_kN"] = Scalar(torsor.Vy.Kilonewtons, "kN");
        values[prefix + "_N_kN"] = Scalar(torsor.N.Kilonewtons, "kN");
        values[prefix + "_NPos_kN"] = Scalar(torsor.NPos.Kilonewtons, "kN");
        values[prefix + "_NNeg_kN"] = Scalar(torsor.NNeg.Kilonewtons, "kN");
    }

    /// <summary>
    /// A rectangular torsor has one moment axis with positive and negative extremes. The prefixes
    /// LoadsUls and LoadsSls give keys such as LoadsSls_VPos_kN.
    /// </summary>
    static void AddTorsor(Dictionary<string, ReferentialValue> values, string prefix, ITorsor torsor)
    {
        if (torsor == null) return;
        values[prefix + "_MPos_kNm"] = Scalar(torsor.MPos.KilonewtonMeters, "kNm");
        values[prefix + "_MNeg_kNm"] = Scalar(torsor.MNeg.KilonewtonMeters, "kNm");
        values[prefix + "_V_kN"] = Scalar(torsor.V.Kilonewtons, "kN");
        values[prefix + "_VPos_kN"] = Scalar(torsor.VPos.Kilonewtons, "kN");
        values[prefix + "_VNeg_kN"] = Scalar(torsor.VNeg.Kilonewtons, "kN");
        values[prefix + "_N_kN"] = Scalar(torsor.N.Kilonewtons, "kN");
        values[prefix + "_NPos_kN"] = Scalar(torsor.NPos.Kilonewtons, "kN");
        values[prefix + "_NNeg_kN"] = Scalar(torsor.NNeg.Kilonewtons, "kN");
    }

    /// <summary>
    /// Each bar group is optional, and only its Section area is read, in cm2.
    /// </summary>
    static void AddSteelSet(Dictionary<string, ReferentialValue> values, string prefix, ISteelSectionsSet set)
    {
        if (set == null) return;
        if (set.AsLeft != null)
            values[prefix + "_AsLeft_cm2"] = Scalar(set.AsLeft.Section.SquareCentimeters, "cm2");
        if (set.AsRight != null)
            values[prefix + "_AsRight_cm2"] = Scalar(set.AsRight.Section.SquareCentimeters, "cm2");
        if (set.AsTrans != null)
            values[prefix + "_AsTrans_cm2"] = Scalar(set.AsTrans.Section.SquareCentimeters, "cm2");
    }

    /// <summary>
    /// Stores the allowable bending, the bending strength mobilisation rate (unit -) and the
    /// validity flag for one circular result set.
    /// </summary>
    static void AddCircularResults(Dictionary<string, ReferentialValue> values, string prefix, ICircularResults results)
    {
        if (results == null) return;
        values[prefix + "_AllowableBending_kNm"] = Scalar(results.AllowableBending.KilonewtonMeters, "kNm");
        values[prefix + "_MobilizationRate"] = Scalar(results.MobilizationRateOfBendingStrength, "-");
        values[prefix + "_IsValid"] = Bool(results.IsValid);
    }

    /// <summary>
    /// Every numeric entry passes through Round. The unit string is stored as given, with an empty
    /// string for dimensionless values and "-" for the mobilisation rate.
    /// </summary>
    static ReferentialValue Scalar(double value, string unit) =>
        new ReferentialValue { Value = Round(value), Unit = unit };

    /// <summary>
    /// Booleans become 1 or 0 with unit bool and are not rounded.
    /// </summary>
    static ReferentialValue Bool(bool value) =>
        new ReferentialValue { Value = value ? 1 : 0, Unit = "bool" };

    /// <summary>
    /// Rounds half away from zero at the third decimal. For example, -2.3456 scales to -2345.6,
    /// rounds to -2346 and ends as -2.346.
    /// </summary>
    static double Round(double value)
    {
        // Zero, NaN and infinities are returned unchanged, so a NaN level stays NaN.
        if (value == 0 || double.IsNaN(value) || double.IsInfinity(value))
            return value;
        // scale is 1000 while SignificantDigits is 3.
        double scale = Math.Pow(10, SignificantDigits);
        return Math.Round(value * scale, MidpointRounding.AwayFromZero) / scale;
    }
}
