/*
 * Holds a numbered level with an SLS and a ULS circular torsor, as an entry for the diagram
 * manager. Copy clones both torsors, CopyFrom returns that copy, and GetZ gives the level in
 * meters.
 */
using DalveNo.DiagramManager;
using UnitsNet;

namespace ScageBusinessLibrary.Loads;

public class CircularLoadsSection : ICircularLoadsSection, IDiagramEntry
{
    public int Number { get; set; }
    public Length Level { get; set; }
    public ICircularTorsor SlsTorsor { get; set; } = new CircularTorsor();
    public ICircularTorsor UlsTorsor { get; set; } = new CircularTorsor();

    public ICircularLoadsSection Copy()
    {
        return new CircularLoadsSection()
        {
            Number = this.Number,
            Level = this.Level,
            SlsTorsor = SlsTorsor.GetClone(),
            UlsTorsor = UlsTorsor.GetClone(),
        };
    }

    public double GetZ()
    {
        return Level.Meters;
    }

    public virtual IDiagramEntry CopyFrom()
    {
        return this.Copy();
    }
}
