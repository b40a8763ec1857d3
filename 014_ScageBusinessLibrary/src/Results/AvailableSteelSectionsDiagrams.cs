/*
 * Holds three diagrams of steel area against length: one transversal, one longitudinal for the
 * left and one for the right. Each is a list of (length, area) pairs that starts empty rather than
 * null.
 */
using System;
using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.Results
{
    public class AvailableSteelSectionsDiagrams : IAvailableSteelSectionsDiagrams
    {
        #region Properties

        public List<Tuple<Length, Area>> TransversalDiagram { get; set; } = new List<Tuple<Length, Area>>();

        public List<Tuple<Length, Area>> LongitudinalDiagramLeft { get; set; } = new List<Tuple<Length, Area>>();

        public List<Tuple<Length, Area>> LongitudinalDiagramRight { get; set; } = new List<Tuple<Length, Area>>();

        #endregion
    }

}
