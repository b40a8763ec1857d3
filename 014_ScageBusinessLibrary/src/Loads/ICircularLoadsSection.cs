/*
 * Diagram entry at a numbered level that carries SLS and ULS circular torsors and can be copied as
 * a whole.
 */
using DalveNo.DiagramManager;

namespace ScageBusinessLibrary.Loads;

public interface ICircularLoadsSection: IDiagramEntry
{
    int Number { get; set; }
    Length Level { get; set; }
    ICircularTorsor SlsTorsor { get; set; }
    ICircularTorsor UlsTorsor { get; set; }
    ICircularLoadsSection Copy();
}
