using UnitsNet.Units;

namespace ScageBusinessLibrary.RectangularCage;

public class CageProperties : ICageProperties
{
    /// <summary>
    /// Zero until set (UnitsNet 5 takes no NaN), so sizes computed before setting Width or
    /// Thickness come out from 0.
    /// </summary>
    public UnitsNet.Length Width { get; set; } = UnitsNet.Length.Zero;

    //Soffit + Roof
    public UnitsNet.Length Thickness { get; set; } = UnitsNet.Length.Zero;

    public UnitsNet.Length MaxElementLength { get; set; } = UnitsNet.Length.Zero;

    public UnitsNet.Length MaxLongitudinalBarLength { get; set; } = UnitsNet.Length.Zero;
    public UnitsNet.Length MinimalDistanceBetweenTransversalZoneLevels { get; set; } = UnitsNet.Length.FromMeters(0.1);

    /// <summary>
    /// Vertical gap added between consecutive bar beds when positioning bars.
    /// </summary>
    public UnitsNet.Length MinimumDistanceBetweenBarBeds { get; set; } = UnitsNet.Length.FromMeters(0.1);

    /// <summary>
    /// L'etat de biton necessite de tester si une cage est bonne concernant sa longueur
    /// L'ideal ne serait pas de tester l'integralite de la cage mais de tester les extremite d'un cage
    /// Soit 2 cotes
    /// </summary>
    public int NumberOfBarEndsToBeChecked { get; set; } = 2;

    /// <summary>
    /// Copy bound to the new parent; Offset, Dtop and DBottom are not copied and keep their
    /// default.
    /// </summary>
    public ICageProperties GetCopy(IRectangularCage parent)
    {
        CageProperties copy = new(parent)
        {
            Width = Width,
            Thickness = Thickness,
            MaxElementLength = MaxElementLength,
            MaxLongitudinalBarLength = MaxLongitudinalBarLength,
            MinimalDistanceBetweenTransversalZoneLevels = MinimalDistanceBetweenTransversalZoneLevels,
            NumberOfBarEndsToBeChecked = NumberOfBarEndsToBeChecked,
            MinimumDistanceBetweenBarBeds = MinimumDistanceBetweenBarBeds
        };

        return copy;
    }

    public CageProperties(IRectangularCage parent) => ParentCage = parent;
    public IRectangularCage ParentCage { get; }
    public UnitsNet.Length Offset { get; set; }
    public UnitsNet.Length Dtop { get; set; }
    public UnitsNet.Length DBottom { get; set; }
}
