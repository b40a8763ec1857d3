using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace ScageBusinessLibrary.Results.Design.Sls.Crack.Interfaces;

/// <summary>
/// Inputs of the crack width of one face: tensioned (As1) and compressed (As2) steel, depths,
/// neutral axis and stresses.
/// </summary>
public interface IDesignParmetersForCrackAnalysis
{
    EnumBendingSign BendingSign { get; set; }

    Length SteelPosition { get; set; }

    Length D { get; set; }

    Area As1 { get; set; }

    Area As2 { get; set; }

    Length X { get; set; }

    Length EquivalentDiameter { get; set; }

    Pressure SigmaS1 { get; set; }

    EnumCompoundBendingStatus BendingStatus { get; set; }

    Length PileDiameter { get; set; }

    Pressure ConcreteTopStress { get; set; }

    Pressure ConcreteBottomStress { get; set; }
}
