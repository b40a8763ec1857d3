using System.Collections.Generic;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Loads;
using UnitsNet;

namespace ScageBusinessLibrary.Wall;
/// <summary>
/// Design input for one circular pile, with its cage and its loads.
/// </summary>
public interface ICircularDesignParameters : IDesignParameters
{
    /// <summary>
    /// Name
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// (σ)
    /// </summary>
    Pressure SlsSigma { get; set; }

    /// <summary>
    /// (φeq)
    /// </summary>
    Length PhiEq { get; set; }

    /// <summary>
    ///  (a) This dimension is linked to execution conditions. ○ For a double wall with a water space o a is fixed to 20 cm. A distance between walls w can be calculated to account for phases of concreting. 
    ///  The distance a is used, by default, to calculate ASmin.
    /// </summary>
    Length MinimalDistanceWithWall { get; set; }

    /// <summary>
    /// (Wlim)
    /// </summary>
    Length WkMax { get; set; }

    /// <summary>
    /// Refers to 8 distinct structural loads, which are defined per meter of pile depth.
    /// </summary>
    List<ICircularLoadsSection> Loads { get; set; }
    /// <summary>
    /// Adds a load at the given position in Loads.
    /// </summary>
    void InsertLoad(int index, ICircularLoadsSection load);

    /// <summary>
    /// Defines the inner cage longitudinal bars
    /// </summary>
    ICircularLongitudinalBar LongitudinalBar { get; set; }

    /// <summary>
    /// Defines the inner cage transversal zones
    /// </summary>
    ICircularTransversalZone TransversalZone { get; set; }

    /// <summary>
    /// Returns a copy instead of changing this instance.
    /// </summary>
    ICircularDesignParameters Copy();
}
