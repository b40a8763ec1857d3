using System;
using System.Collections.Generic;
using System.Linq;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Loads;
using UnitsNet;
using Unity;

namespace ScageBusinessLibrary.Wall;

/// <summary>
/// One line of the circular section calculator: loads, SLS limits and the reinforcement of the
/// section, held as one longitudinal bar and one transversal zone of a one-element cage built on
/// the section geometry.
/// </summary>
[Serializable]
public class CircularDesignParameters : DesignParameters, ICircularDesignParameters
{
    private readonly ICircularSectionGeometry _geometry;

    [InjectionConstructor]
    public CircularDesignParameters(ICircularSectionGeometry geometry)
    {
        _geometry = geometry;
        var cage = new CircularCage.CircularCage(geometry);
        var element = new CircularCageElement(cage);
        cage.AddCageElement(element);
        LongitudinalBar = new CircularLongitudinalBar(element, new CircularLongitudinalBarWizard(null));
        element.AddLongitudinalBar(LongitudinalBar, true);
        TransversalZone = new CircularTransversalZone(element, new Ring(cage, null, null));
        element.AddTransversalZone(TransversalZone);
    }

    public string Name { get; set; } = string.Empty;

    public Pressure SlsSigma { get; set; } = Pressure.Zero;

    public Length PhiEq { get; set; } = Length.Zero;

    public Length MinimalDistanceWithWall { get; set; } = Length.Zero;

    public Length WkMax { get; set; } = Length.Zero;

    public List<ICircularLoadsSection> Loads { get; set; } = new List<ICircularLoadsSection>();

    public ICircularLongitudinalBar LongitudinalBar { get; set; }

    public ICircularTransversalZone TransversalZone { get; set; }

    /// <summary>
    /// An index past the end appends the load.
    /// </summary>
    public void InsertLoad(int index, ICircularLoadsSection load)
    {
        if (index >= Loads.Count)
        {
            Loads.Add(load);
            return;
        }

        Loads.Insert(Math.Max(0, index), load);
    }

    /// <summary>
    /// A copy on the same section geometry, with copied loads and reinforcement.
    /// </summary>
    public ICircularDesignParameters Copy()
    {
        var copy = new CircularDesignParameters(_geometry)
        {
            Number = Number,
            UlsSituation = UlsSituation,
            SlsSituation = SlsSituation,
            Name = Name,
            SlsSigma = SlsSigma,
            PhiEq = PhiEq,
            MinimalDistanceWithWall = MinimalDistanceWithWall,
            WkMax = WkMax,
            Loads = Loads.Select(x => x.Copy()).ToList()
        };
        var element = copy.LongitudinalBar.ParentCircularCageElement;
        element.RemoveLongitudinalBar(copy.LongitudinalBar);
        element.RemoveTransversalZone(copy.TransversalZone);
        copy.LongitudinalBar = LongitudinalBar?.GetCopy(element);
        copy.TransversalZone = TransversalZone?.GetCopy(element);
        if (copy.LongitudinalBar != null)
        {
            element.AddLongitudinalBar(copy.LongitudinalBar, false);
        }

        if (copy.TransversalZone != null)
        {
            element.AddTransversalZone(copy.TransversalZone);
        }

        return copy;
    }
}
