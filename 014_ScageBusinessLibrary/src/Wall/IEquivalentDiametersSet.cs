using UnitsNet;

namespace ScageBusinessLibrary.Wall;
/// <summary>
/// Equivalent bar diameters on the left and right faces.
/// </summary>
public interface IEquivalentDiametersSet
{
    /// <summary>
    /// φeq 
    /// </summary>
    Length Left { get; set; }

    /// <summary>
    ///φeq
    /// </summary>
    Length Right { get; set; }
}
