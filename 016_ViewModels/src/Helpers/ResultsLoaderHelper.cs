/*
 * Reads stored calculation results for the current case from providers keyed by the project file
 * path and case id, attaches them to the project model, and reports success as a bool.
 * LoadProjectResults picks a loader from the section and project type. Circular preliminary design
 * loads pile and interaction-diagram results. Rectangular loads module 1 results per envelope and
 * then cage results. Other circular projects validate the cage and then load circular module 1
 * results. Envelope and cage HasChanged flags are cleared once their results are attached. The
 * calculator methods return raw result lists and leave the model alone. Exceptions are logged and
 * turned into false or null.
 */
using System;
using System.Collections.Generic;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.SharedCage;
using CommonServiceLocator;
using Providers.Files.Results;
using Providers.Validation.ModelValidation.CircularCage;
using ScageBusinessLibrary.CalcParameters;
using SydeNo.Logging;

namespace ViewModels.Helpers;

public static class ResultsLoaderHelper
{
    /// <summary>
    /// Loads the project results (calculation module) for the current case.
    /// Dispatches to the appropriate module loader based on project type.
    /// </summary>
    public static bool LoadProjectResults(IScageFile scageFile)
    {
        // Returns false without logging when the file, the case manager or the current case is
        // null. A null ProjectInfos is not rejected here; it leaves projectFilePath null for the
        // providers.
        if (scageFile?.ProjectCaseManager?.CurrentCase == null)
            return false;

        var currentCase = scageFile.ProjectCaseManager.CurrentCase;
        var project = currentCase.ScageProject;
        var projectFilePath = scageFile.ProjectInfos?.ProjectFilePath;
        var changed = false;

        try
        {
            // The preliminary-design test must come before the plain circular branch, or
            // preliminary projects would load circular module 1 results. Any other section type
            // matches no branch and returns false.
            if (project.CalculationParameters.SectionType == WallSectionType.Circular &&
                project.CalculationParameters.ProjectType == ProjectType.PreliminaryDesign)
            {
                // Because changed starts false, each |= just yields the chosen loader's result.
                changed |= LoadCircularPreliminaryDesignResults(currentCase, projectFilePath);
            }
            else if (project.CalculationParameters.SectionType == WallSectionType.Rectangular)
            {
                changed |= LoadRectangularProjectResults(currentCase, projectFilePath);
            }
            else if (project.CalculationParameters.SectionType == WallSectionType.Circular)
            {
                changed |= LoadCircularProjectResults(currentCase, projectFilePath, scageFile.ProjectInfos);
            }
        }
        catch (Exception e)
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Error(e.Message);
            return false;
        }

        return changed;
    }

    /// <summary>
    /// Loads all calculation results for the current case, including all phases, envelopes and module results.
    /// </summary>
    public static bool LoadAllResults(IScageFile scageFile)
    {
        // Runs exactly the same dispatch as LoadProjectResults.
        return LoadProjectResults(scageFile);
    }

    /// <summary>
    /// Loads only the module 1 (rectangular) calculation results.
    /// </summary>
    public static bool LoadResultsModule1(IScageCase currentCase, string? projectFilePath)
    {
        return LoadModule1RectangularResults(currentCase, projectFilePath);
    }

    /// <summary>
    /// Loads only the module 2 (cage) calculation results.
    /// </summary>
    public static bool LoadResultsModule2(IScageCase currentCase, string? projectFilePath)
    {
        return LoadRectangularCageResults(currentCase, projectFilePath);
    }

    private static bool LoadRectangularProjectResults(IScageCase currentCase, string projectFilePath)
    {
        var changed = LoadModule1RectangularResults(currentCase, projectFilePath);
        var changedCage = LoadRectangularCageResults(currentCase, projectFilePath);
        // Both loaders always run, even when module 1 fails. The result is true only when both
        // succeed: module 1 true and cage false gives false.
        return changed && changedCage;
    }

    private static bool LoadCircularProjectResults(IScageCase currentCase, string projectFilePath, IProjectInfos? projectInfos)
    {
        return LoadModule1CircularResults(currentCase, projectFilePath, projectInfos);
    }

    private static bool LoadModule1RectangularResults(IScageCase currentCase, string projectFilePath)
    {
        // A null logger only suppresses the diagnostic messages; loading continues.
        var logger = SafeLogger();
        try
        {
            var provider = new Module1RectangularFileResultProvider(projectFilePath, currentCase.Id);
            var project = currentCase.ScageProject;

            for (var envIdx = 0; envIdx < project.Phasage.Envelopes.Count; envIdx++)
            {
                var envelope = project.Phasage.Envelopes[envIdx];
                // Results are requested by the envelope's Number, not by its index in the list.
                var envelopeResults = provider.GetResults(envelope.Number);
                var phasesForEnv = project.Phasage.GetPhasesForEnvelope(envelope);

                if (logger != null)
                {
                    logger.Info($"[LoadModule1RectangularResults] case={currentCase.Id}, env#{envelope.Number}, " +
                                $"phases={phasesForEnv.Count}, envelopeResults={envelopeResults?.Count.ToString() ?? "NULL"}");
                }

                // A null result list for any envelope stops the loop and returns false. Envelopes
                // processed before it keep their attached results and cleared flags.
                if (envelopeResults == null) return false;

                // Phases and results are paired by position, and the shorter list bounds the loop.
                // With 3 phases and 2 results, only the first two phases are linked; the third
                // keeps its previous PhaseResult.
                for (var i = 0; i < phasesForEnv.Count && i < envelopeResults.Count; i++)
                {
                    var phase = phasesForEnv[i];
                    var result = envelopeResults[i];
                    // The link is set both ways, from result to phase and from phase to result.
                    result.Phase = phase;
                    phase.PhaseResult = result;
                }

                envelope.HasChanged = false;
            }
            return true;
        }
        catch (Exception ex)
        {
            logger?.Error($"[LoadModule1RectangularResults] FAILED: {ex}");
            return false;
        }
    }

    /// <summary>
    /// Callers treat a null return as "no logging" and carry on without a logger.
    /// </summary>
    private static ILoggerService? SafeLogger()
    {
        try
        {
            return ServiceLocator.Current.GetInstance<ILoggerService>();
        }
        catch (Exception e)
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Error(e.Message);
            return null;
        }
    }

    private static bool LoadRectangularCageResults(IScageCase currentCase, string projectFilePath)
    {
        try
        {
            var provider = new RectangularCageFileResultProvider(projectFilePath, currentCase.Id);
            // Cage results are read as a single set for the case, with null passed instead of an
            // envelope number.
            var cageResults = provider.GetResults(null);
            var project = currentCase.ScageProject;

            if (cageResults != null)
            {
                var envelopeCageResults = new Dictionary<IEnvelope, List<IPhaseResult>>();
                // Cage phase results follow the order of all project phases, not the phases of one
                // envelope. Pairing stops at the shorter list, and null entries are skipped.
                for (var i = 0; i < project.Phasage.Phases.Count && i < cageResults.PhaseResults.Count; i++)
                {
                    var phase = project.Phasage.Phases[i];
                    var result = cageResults.PhaseResults[i];
                    if (result != null)
                    {
                        result.Phase = phase;
                        // A phase without a reference envelope still gets its result linked, but
                        // that result is grouped under no envelope.
                        if (phase.RefEnvelope != null)
                        {
                            if (!envelopeCageResults.TryGetValue(phase.RefEnvelope, out var phaseResults))
                            {
                                phaseResults = new List<IPhaseResult>();
                                envelopeCageResults[phase.RefEnvelope] = phaseResults;
                            }

                            phaseResults.Add(result);
                            // The flag is cleared on every envelope that receives at least one
                            // cage result.
                            phase.RefEnvelope.HasChanged = false;
                        }
                    }
                }

                // Module2Results is replaced on every envelope, so an envelope with no grouped
                // result gets an empty list rather than keeping its old one.
                foreach (var envelope in project.Phasage.Envelopes)
                {
                    envelope.Module2Results = envelopeCageResults.TryGetValue(envelope, out var phaseResults)
                        ? phaseResults
                        : new List<IPhaseResult>();
                }

                // The cage offset is copied from the loaded results before those results are
                // stored on the cage.
                project.Cage.CageProperties.Offset = cageResults.OffsetLength;
                project.Cage.CageResults = cageResults;
                project.Cage.HasChanged = false;

                return true;
            }
        }
        catch (Exception e)
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Error(e.Message);
        }

        // Reached when the provider returns null or any step throws. After a throw part way
        // through, some phases and envelopes may already be updated.
        return false;
    }

    private static bool LoadModule1CircularResults(IScageCase currentCase, string projectFilePath,
        IProjectInfos? projectInfos)
    {
        var logger = SafeLogger();
        try
        {
            var project = currentCase.ScageProject;

            bool getCageResult;
            // A validation exception is logged and counted as a failed validation instead of
            // aborting the load.
            try
            {
                getCageResult = new ValidatableCircularCage(project.CircularCage, project, projectInfos).Validate();
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.Error("[LoadModule1CircularResults] Cage validation failed, fallback getCageResult=false: " + ex.Message);
                }
                getCageResult = false;
            }

            if (logger != null)
            {
                logger.Info($"[LoadModule1CircularResults] case={currentCase.Id}, getCageResult={getCageResult}");
            }

            // The cage validation outcome is passed to the provider along with the file path and
            // case id.
            var provider = new Module1CircularFileResultProvider(projectFilePath, currentCase.Id, getCageResult);

            for (var envIdx = 0; envIdx < project.Phasage.Envelopes.Count; envIdx++)
            {
                var envelope = project.Phasage.Envelopes[envIdx];
                var circularResults = provider.GetResults(envelope.Number);
                var phasesForEnv = project.Phasage.GetPhasesForEnvelope(envelope);

                // A null result for any envelope returns false. Envelopes processed before it stay
                // updated.
                if (circularResults == null)
                    return false;

                envelope.CircularResults = circularResults.CircularCageResults;

                // Pairing is by position and bounded by the shorter list, as in the rectangular
                // loader. Here the result gets no link back to its phase.
                for (var i = 0; i < phasesForEnv.Count && i < circularResults.CircularPhaseResults.Count; i++)
                {
                    var phase = phasesForEnv[i];
                    var result = circularResults.CircularPhaseResults[i];
                    phase.CircularPhaseResult = result;
                }

                envelope.HasChanged = false;
            }

            return true;
        }
        catch (Exception e)
        {
            if (logger != null) logger.Error(e.Message);
            return false;
        }
    }

    /// <summary>
    /// Loads pile results and interaction-diagram results independently, and returns true if at
    /// least one was found. A null from a provider leaves the existing value on the model
    /// unchanged.
    /// </summary>
    private static bool LoadCircularPreliminaryDesignResults(IScageCase currentCase, string projectFilePath)
    {
        try
        {
            var project = currentCase.ScageProject;
            var changed = false;

            var pileResults = new CircularPrelimDesignFileResultProvider(projectFilePath, currentCase.Id).GetResults(null);
            if (pileResults != null)
            {
                project.CircularPreliminaryDesign.PilePreliminaryDesignResults = pileResults;
                changed = true;
            }

            var diagResults = new CircularInteractionDiagramFileResultProvider(projectFilePath, currentCase.Id).GetResults(null);
            if (diagResults != null)
            {
                project.CircularPreliminaryDesign.InteractionDiagramGeneratorPreliminaryDesignResults = diagResults;
                changed = true;
            }

            return changed;
        }
        catch (Exception e)
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Error(e.Message);
        }

        return false;
    }

    /// <summary>
    /// Returns the rectangular calculator results for the current case without changing the model.
    /// It returns null on any exception, including one caused by a null ProjectInfos or a null
    /// current case.
    /// </summary>
    public static List<ISectionResults>? LoadCalculatorRectangularResults(IScageFile scageFile)
    {
        try
        {
            var provider = new RectangularFileResultProvider(scageFile.ProjectInfos.ProjectFilePath, scageFile.ProjectCaseManager.CurrentCase.Id);
            return provider.GetResults(null);
        }
        catch (Exception e)
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Error(e.Message);
            return null;
        }
    }

    /// <summary>
    /// Same pattern as the rectangular calculator loader, using the circular provider and its
    /// result type.
    /// </summary>
    public static List<ICircularLoadSectionResult>? LoadCalculatorCircularResults(IScageFile scageFile)
    {
        try
        {
            var provider = new CircularFileResultProvider(scageFile.ProjectInfos.ProjectFilePath, scageFile.ProjectCaseManager.CurrentCase.Id);
            return provider.GetResults(null);
        }
        catch (Exception e)
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Error(e.Message);
            return null;
        }
    }

    /// <summary>
    /// Same pattern again, using the T-section provider; it returns the same list type as the
    /// rectangular loader.
    /// </summary>
    public static List<ISectionResults>? LoadCalculatorTSectionResults(IScageFile scageFile)
    {
        try
        {
            var provider = new TSectionFileResultProvider(scageFile.ProjectInfos.ProjectFilePath, scageFile.ProjectCaseManager.CurrentCase.Id);
            return provider.GetResults(null);
        }
        catch (Exception e)
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Error(e.Message);
            return null;
        }
    }
}
