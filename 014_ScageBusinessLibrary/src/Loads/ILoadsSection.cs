/*
 * Diagram entry at one level holding a ULS torsor and an SLS torsor.
 */
using DalveNo.DiagramManager;

namespace ScageBusinessLibrary.Loads;

public interface ILoadsSection : IDiagramEntry
{
    Length Level { get; set; }
    ITorsor Uls { get; set; }
    ITorsor Sls { get; set; }
    ILoadsSection Copy();
}
