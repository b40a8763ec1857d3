/*
 * Refreshes every phase's loads from its phase source. It builds one provider per source and
 * computes a multiplicator per source. It then clears and refills each phase's rectangular or
 * circular load sections, depending on the project's section type. Krea data is clamped to the
 * import level range and ordered so that Z decreases from first to last. Error messages from all
 * sources are merged into one string without repeats. Afterwards every envelope gets a default SLS
 * sigma line, and only when no error was collected are all phases resampled onto common levels.
 */
using System.Collections.Generic;
using System.Linq;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using SydeNo.Localisation;

namespace Providers
{
    public static class LoadsResultsService
    {
        public static void LoadsResults(IScageProject project, out string error)
        {
            // Starting from an empty string lets messages be appended with +=, and an empty result
            // signals success.
            error = "";
            var loadsInfoProviders = PhasageInfosProvider.GetProviders(project.Phasage.PhaseSources);
            // With no providers the method returns straight away. This skips the envelope and
            // uniformisation steps and leaves error empty.
            if (loadsInfoProviders == null || loadsInfoProviders.Count == 0)
            {
                return;
            }

            foreach (var loadInfosProvider in loadsInfoProviders)
            {
                // GetProvider yields null for a source it cannot read or that failed; such entries
                // are skipped, and their phases keep their current loads.
                if (loadInfosProvider?.PhaseSource != null)
                {
                    var multiplicator = project.GetMultiplicator(loadInfosProvider.PhaseSource, out bool multError);
                    // A zero multiplicator with an error flag means the width or spacing is
                    // unusable, so this source's phases keep their previous loads.
                    if (multError && multiplicator.Meters == 0)
                    {
                        // The hint depends on the section type: cage width for rectangular
                        // sections, pile spacing for the others.
                        if (project.CalculationParameters.SectionType == WallSectionType.Rectangular)
                        {
                            error += LocalizationProvider.Get("CheckCageWidth");
                        }
                        else
                        {
                            error += LocalizationProvider.Get("CheckPileSpacing");
                        }
                    }
                    else
                    {
                        foreach (var phase in loadInfosProvider.PhaseSource.PhasesRef)
                        {
                            // Both lists are cleared, so a phase holds only data for the current
                            // section type. If the provider returns nothing, the phase stays
                            // empty.
                            phase.LoadsSection.Clear();
                            phase.CircularLoadsSection.Clear();
                            if (loadInfosProvider is not null)
                            {
                                string errorMessage;
                                ScageBusinessLibrary.Phasage.EnumLimitState limitstate;
                                if (project.CalculationParameters.SectionType == WallSectionType.Rectangular)
                                {
                                    var stepsByLayer = loadInfosProvider.GetResults(phase, multiplicator, out errorMessage, out limitstate).ToList();
                                    // Example: two sources returning the same message add it once,
                                    // and different messages are joined by newlines. Contains is a
                                    // substring test, so a message already found inside the
                                    // collected text is also dropped.
                                    if (!string.IsNullOrEmpty(errorMessage) && !error.Contains(errorMessage))
                                    {
                                        if (!string.IsNullOrEmpty(error))
                                            error += System.Environment.NewLine;
                                        error += errorMessage;
                                    }
                                    // Clamping runs before the order check, so the reversal test
                                    // sees only the kept sections.
                                    stepsByLayer = ClampToKreaImportRange(loadInfosProvider.PhaseSource, project.Phasage, stepsByLayer).ToList();

                                    if (stepsByLayer.Count > 0)
                                    {
                                        // Example: Z values -10, -5, 0 are reversed to 0, -5, -10,
                                        // while 0, -5, -10 stay as they are.
                                        if (stepsByLayer[0].GetZ() < stepsByLayer[stepsByLayer.Count - 1].GetZ()) stepsByLayer.Reverse();
                                        phase.LoadsSection = stepsByLayer;
                                        phase.FillAvailableBendingModes(false);
                                    }
                                }
                                else
                                {
                                    // Unlike the rectangular path, the circular read also receives
                                    // the project's maximum calculation step.
                                    var stepsByLayer = loadInfosProvider.GetCircularResults(phase, multiplicator, project.Phasage.PhasageParameters.MaxCalculationStep, out errorMessage, out limitstate).ToList();
                                    if (!string.IsNullOrEmpty(errorMessage) && !error.Contains(errorMessage))
                                    {
                                        if (!string.IsNullOrEmpty(error))
                                            error += System.Environment.NewLine;
                                        error += errorMessage;
                                    }
                                    stepsByLayer = ClampToKreaImportRange(loadInfosProvider.PhaseSource, project.Phasage, stepsByLayer).ToList();

                                    if (stepsByLayer.Count > 0)
                                    {
                                        if (stepsByLayer[0].GetZ() < stepsByLayer[stepsByLayer.Count - 1].GetZ()) stepsByLayer.Reverse();
                                        phase.CircularLoadsSection = stepsByLayer;
                                        phase.FillAvailableBendingModes(true);
                                    }
                                }
                                // Only a combined SLS/ULS result leaves the phase's limit state
                                // editable. A single state from the provider, such as Uls, locks
                                // the phase and is copied onto it.
                                phase.IsLimitStateLocked = limitstate != ScageBusinessLibrary.Phasage.EnumLimitState.Sls_Uls;
                                if (phase.IsLimitStateLocked) phase.LimitState = limitstate;
                            }
                        }
                    }
                }
            }

            // This runs even when errors were collected above.
            foreach(var env in project.Phasage.Envelopes)
            {
                project.AddSlsSigmaLineWithDefaultValue(env);
            }

            // SetUniformPhases can itself set error from the uniformisation service.
            if (string.IsNullOrEmpty(error))
            {
                SetUniformPhases(project, out error);
            }
        }

        /// <summary>
        /// Only Krea sources are clamped; others come back unchanged. The top and bottom import
        /// levels are converted to metres.
        /// </summary>
        private static IList<ScageBusinessLibrary.Loads.ILoadsSection> ClampToKreaImportRange(ScageBusinessLibrary.Phasage.IPhaseSource phaseSource, ScageBusinessLibrary.Phasage.IPhasage phasage, IList<ScageBusinessLibrary.Loads.ILoadsSection> loads)
        {
            if (phaseSource == null || phaseSource.PhaseSourceType != ScageBusinessLibrary.Phasage.EnumPhaseSourceType.Krea)
            {
                return loads;
            }

            return ScageBusinessLibrary.Loads.LoadsSectionsHelpers.ClampToLevelRange(
                loads,
                ToNullableMeters(phasage.PhasageParameters.KreaImportZTop),
                ToNullableMeters(phasage.PhasageParameters.KreaImportZBottom));
        }

        /// <summary>
        /// Circular counterpart of the overload above, with the same rules.
        /// </summary>
        private static IList<ScageBusinessLibrary.Loads.ICircularLoadsSection> ClampToKreaImportRange(ScageBusinessLibrary.Phasage.IPhaseSource phaseSource, ScageBusinessLibrary.Phasage.IPhasage phasage, IList<ScageBusinessLibrary.Loads.ICircularLoadsSection> loads)
        {
            if (phaseSource == null || phaseSource.PhaseSourceType != ScageBusinessLibrary.Phasage.EnumPhaseSourceType.Krea)
            {
                return loads;
            }

            return ScageBusinessLibrary.Loads.LoadsSectionsHelpers.ClampToLevelRange(
                loads,
                ToNullableMeters(phasage.PhasageParameters.KreaImportZTop),
                ToNullableMeters(phasage.PhasageParameters.KreaImportZBottom));
        }

        /// <summary>
        /// A level not set (null) means no bound on that side of the clamp.
        /// </summary>
        private static double? ToNullableMeters(UnitsNet.Length? length)
        {
            return length?.Meters;
        }

        /// <summary>
        /// The service returns one aligned list per phase in the order of Phases, and each result
        /// is written back by index. An empty result leaves every phase unchanged.
        /// </summary>
        private static void SetUniformPhases(IScageProject project, out string error)
        {
            if (project.CalculationParameters.SectionType == WallSectionType.Circular)
            {
                List<IList<ScageBusinessLibrary.Loads.ICircularLoadsSection>> alignedArrays =
                    new UniformPhaseService.CircularUniformPhaseService().GetUniformDiagrams(project.Phasage.Phases.Select(x => x.CircularLoadsSection).ToList(),
                                                                project.Phasage.PhasageParameters.MaxCalculationStep, out error);

                if (alignedArrays.Count == 0)
                    return;

                for (int i = 0; i < project.Phasage.Phases.Count; i++)
                {
                    project.Phasage.Phases[i].CircularLoadsSection = alignedArrays[i].ToList();
                }
            }
            else
            {

                List<IList<ScageBusinessLibrary.Loads.ILoadsSection>> alignedArrays =
                    new UniformPhaseService.RectangularUniformPhaseService().GetUniformDiagrams(project.Phasage.Phases.Select(x => x.LoadsSection).ToList(),
                                                                project.Phasage.PhasageParameters.MaxCalculationStep, out error);

                if (alignedArrays.Count == 0)
                    return;

                for (int i = 0; i < project.Phasage.Phases.Count; i++)
                {
                    project.Phasage.Phases[i].LoadsSection = alignedArrays[i].ToList();
                }
            }
        }
    }
}
