/*
 * Results of a rectangular cage: envelope results, an offset length, per-phase results and
 * practical steel section diagrams.
 */
using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.Results
{
    public interface IRectangularCageResults
    {
        IEnvelopeResults EnvelopeResults { get; set; }

        Length OffsetLength { get; set; }

        List<IPhaseResult> PhaseResults { get; set; }

        IAvailableSteelSectionsDiagrams PracticalSteelSections { get; set; }
    }
}
