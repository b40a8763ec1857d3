/*
 * Full result for one loads section. It extends the Module1 required Uls and Sls steel with
 * practical sections, steel positions, equivalent diameters and section results, and carries the
 * diagram index and original diagram used as an IDiagramEntry.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Wall;
using DalveNo.DiagramManager;

namespace ScageBusinessLibrary.Results
{
    public interface ILoadsSectionResults : ILoadsSectionResultsModule1, IDiagramEntry
    {
        ISteelSectionsSet PracticalSteelSections { get; set; }

        ISteelPositions SteelPositions { get; set; }

        IEquivalentDiametersSet EquivalentDiametersSet { get; set; }

        ISectionResults Results { get; set; }

        int DiagramIndex { get; set; }

        EnumDiagram OriginalDiagram { get; set; }
    }
}
