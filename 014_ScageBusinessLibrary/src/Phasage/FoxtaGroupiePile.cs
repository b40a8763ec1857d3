/*
 * Holds one named pile position as three lengths. It offers a field-by-field copy and comparison,
 * and a default pile with an empty name and zero coordinates that IsDefaultVariant recognizes.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Phasage;

public class FoxtaGroupiePile : IFoxtaGroupiePile
{
    public string Name { get; set; }
    public Length X { get; set; }
    public Length Y { get; set; }
    public Length Z { get; set; }
    
    /// <summary>
    /// Matches only the exact values that GetDefaultVariant sets: an empty name and zero for every
    /// coordinate.
    /// </summary>
    public bool IsDefaultVariant()
    {
        return Name == "" && X.Meters == 0 && Y.Meters == 0 && Z.Meters == 0;
    }

    /// <summary>
    /// Length is a UnitsNet struct, so the new pile shares no mutable state with this one.
    /// </summary>
    public IFoxtaGroupiePile Copy()
    {
        return new FoxtaGroupiePile
        {
            Name = Name,
            X = X,
            Y = Y,
            Z = Z
        };
    }

    public bool IsEqual(IFoxtaGroupiePile other)
    {
        // A null other returns false instead of throwing when its members are read.
        if (other == null)
        {
            return false;
        }

        return other.Name == Name && other.X.Equals(X) && other.Y.Equals(Y) && other.Z.Equals(Z);
    }

    public static IFoxtaGroupiePile GetDefaultVariant()
    {
        return new FoxtaGroupiePile
        {
            Name = "",
            X = Length.Zero,
            Y = Length.Zero,
            Z = Length.Zero
        };
    }
}
