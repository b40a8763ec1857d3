/*
 * Three diagrams as lists of Length and Area pairs: left longitudinal, right longitudinal and
 * transversal steel.
 */
using System;
using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.Results
{
    public interface IAvailableSteelSectionsDiagrams
    {
        List<Tuple<Length, Area>> LongitudinalDiagramLeft { get; set; }

        List<Tuple<Length, Area>> LongitudinalDiagramRight { get; set; }

        List<Tuple<Length, Area>> TransversalDiagram { get; set; }
    }
}
