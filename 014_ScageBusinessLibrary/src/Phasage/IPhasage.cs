/*
 * Contract for the phase set of a study, with a selected envelope and a selected phase. Phases is
 * an IReadOnlyList, so callers change it through AddPhase, AddPhaseRange, RemovePhase and
 * RemoveAllPhases. Envelopes and PhaseSources are plain Lists.
 */
using System.Collections.Generic;

namespace ScageBusinessLibrary.Phasage
{
    public interface IPhasage
    {
        IPhasageParameters PhasageParameters { get; set; }


        IReadOnlyList<IPhase> Phases { get; }

        List<IEnvelope> Envelopes { get; }

        IEnvelope SelectedEnvelope { get; set; }

        IPhase SelectedPhase { get; set; }


        IList<IPhase> GetPhasesForEnvelope(IEnvelope envelope);

        IEnumerable<IPhase> GetUnassignedPhases();

        /// <summary>
        /// Takes no argument, so the implementation must build the IPhaseSource it adds.
        /// </summary>
        void AddPhaseSource();


        void AddPhaseSource(IPhaseSource phaseSource);

        /// <summary>
        /// Removes by list position, unlike RemovePhase and RemoveEnvelope, which take the object.
        /// </summary>
        void RemovePhaseSourceAt(int index);


        void AddPhaseRange(IList<IPhase> extractPhases);


        void AddPhase(IPhase phase);


        void RemovePhase(IPhase phase);

        void AddEnvelope(IEnvelope envelope);

        void RemoveEnvelope(IEnvelope envelope);

        void RemoveAllPhases();

        void ClearEmptyEnvelopes();


        List<IPhaseSource> PhaseSources { get; set; }

        List<EnumGraph> DisplayedGraphs { get; set; }

        void RemoveNonRectangularPhaseSources();
    }
}
