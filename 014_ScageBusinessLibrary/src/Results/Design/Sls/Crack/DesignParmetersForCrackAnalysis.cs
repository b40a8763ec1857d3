/*
 * A settable bundle of the section geometry, steel areas and stresses that a crack analysis needs
 * for one bending sign.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Design.Sls.Crack.Interfaces;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace ScageBusinessLibrary.Results.Design.Sls.Crack;

/// <summary>
/// No property has an initializer, so each quantity holds its default zero value until a caller
/// sets it.
/// </summary>
public class DesignParmetersForCrackAnalysis : IDesignParmetersForCrackAnalysis
{
    public EnumBendingSign BendingSign { get; set; }

    public Length SteelPosition { get; set; }

    public Length D { get; set; }

    public Area As1 { get; set; }

    public Area As2 { get; set; }

    public Length X { get; set; }

    public Length EquivalentDiameter { get; set; }

    public Pressure SigmaS1 { get; set; }

    public EnumCompoundBendingStatus BendingStatus { get; set; }

    public Length PileDiameter { get; set; }

    public Pressure ConcreteTopStress { get; set; }

    public Pressure ConcreteBottomStress { get; set; }
}
