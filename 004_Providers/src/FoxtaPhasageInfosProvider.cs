/*
 * Adapts a Foxta phase source to the phasage provider interface. ExtractPhases replaces the
 * source's phase list with one phase built from the source number. GetCircularResults reads
 * circular loads through a FoxtaProject built on that same source, and reports any failure through
 * the error text rather than by throwing.
 */
using System;
using System.Collections.Generic;
using CommonServiceLocator;
using ScageBusinessLibrary.GenericProviders;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using SydeNo.Localisation;
using UnitsNet;

namespace Providers
{
    public class FoxtaPhasageInfosProvider : IPhasagesInfosProvider
    {
        public FoxtaPhasageInfosProvider(IPhaseSource phaseSource)
        {
            PhaseSource = phaseSource;
        }

        #region IPhaseProvider Members

        public IPhaseSource PhaseSource { get; set; }

        public bool IsDoubleWall => false;

        public IList<IPhase> ExtractPhases(IPhasage phasage, out bool isDepth)
        {
            isDepth = false;
            // Clearing first keeps PhasesRef at exactly one phase, so repeated calls do not pile
            // up duplicates.
            PhaseSource.PhasesRef.Clear();
            var phase = ServiceLocator.Current.GetInstance<IPhase>();
            // Example: source number 3 gives the id "FO3" and the name "Foxta 3".
            phase.PhaseSourceId = $"FO{PhaseSource.Number}";
            phase.Name = $"Foxta {PhaseSource.Number}";
            phase.Number = PhaseSource.Number;
            PhaseSource.PhasesRef.Add(phase);
            return PhaseSource.PhasesRef;
        }

        #region Methods

        /// <summary>
        /// The phase and multiplicator arguments are not used: loads come from the whole source,
        /// and the limit state is the source's own. On any exception the error holds the localized
        /// message, a newline and the exception text, the limit state is None, and an empty list is
        /// returned so callers can still iterate.
        /// </summary>
        public IList<ICircularLoadsSection> GetCircularResults(IPhase phase, Length multiplicator, Length maxStep, out string error, out EnumLimitState limitState)
        {
            try
            {
                var foxta = new Foxta.FoxtaProject(PhaseSource);
                limitState = PhaseSource.LimitState;
                return foxta.GetLoads(maxStep, limitState, out error);
            }
            catch (Exception e)
            {
                error = LocalizationProvider.Get("ProblemReadingExcelFilePhase");
                error += Environment.NewLine;
                error += e.Message;
                limitState = EnumLimitState.None;
                return new List<ICircularLoadsSection>();
            }
        }

        public IList<ILoadsSection> GetResults(IPhase phase, Length multiplicator, out string error, out EnumLimitState limitState)
        {
            throw new NotImplementedException();
        }

        #endregion
        #endregion
    }
}
