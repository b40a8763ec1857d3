/*
 * Nine boolean print toggles for rectangular cage output: phase design steel graph and table,
 * cross-section details, Mod2 sections, graphs and elevation, section drawings, and cage Uls and
 * Sls checks.
 */
namespace ScageBusinessLibrary.Print
{
    public interface IRectangularPrintParameters
    {
        bool PhaseDesignSteelGraph { get; set; }

        bool PhaseDesignSteelTable { get; set; }

        bool CrossSectionDetails { get; set; }

        bool Mod2Sections { get; set; }

        bool SectionDrawings { get; set; }

        bool Mod2Graphs { get; set; }

        bool Mod2Elevation { get; set; }


        bool CageUlsChecks { get; set; }

        bool CageSlsChecks { get; set; }
    }
}
