/*
 * Holds nine independent boolean flags that select which rectangular cage report sections print;
 * all start false, and PrintParameters exposes one such set through its RectangularPrintParameters
 * property.
 */
using System.Text.Json.Serialization;

namespace ScageBusinessLibrary.Print
{
    public class RectangularPrintParameters : IRectangularPrintParameters
    {
        public bool PhaseDesignSteelGraph { get; set; }
        public bool PhaseDesignSteelTable { get; set; }
        public bool CrossSectionDetails { get; set; }
        public bool Mod2Sections { get; set; }
        public bool SectionDrawings { get; set; }
        public bool Mod2Graphs { get; set; }
        public bool Mod2Elevation { get; set; }
        public bool CageUlsChecks { get; set; }
        public bool CageSlsChecks { get; set; }
    }
}
