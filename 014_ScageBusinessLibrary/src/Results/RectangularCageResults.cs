/*
 * Top-level results of a rectangular cage: an offset length, practical steel diagrams, the
 * envelope, and a list of phase results that starts empty.
 */
using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.Results;

public class RectangularCageResults : IRectangularCageResults
{
    public Length OffsetLength { get; set; }

    public IAvailableSteelSectionsDiagrams PracticalSteelSections { get; set; }

    public IEnvelopeResults EnvelopeResults { get; set; }

    public List<IPhaseResult> PhaseResults { get; set; } = new List<IPhaseResult>();
}
