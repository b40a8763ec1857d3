/*
 * Named pile at X, Y and Z coordinates, with copy, equality and default-variant checks.
 */
namespace ScageBusinessLibrary.Phasage;

public interface IFoxtaGroupiePile
{
    string Name { get; set; }
    Length X { get; set; }
    Length Y { get; set; }
    Length Z { get; set; }
    IFoxtaGroupiePile Copy();
    bool IsEqual(IFoxtaGroupiePile other);
    bool IsDefaultVariant();
}
