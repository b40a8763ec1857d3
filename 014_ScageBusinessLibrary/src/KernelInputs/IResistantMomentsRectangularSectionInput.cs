/*
 * Input for the resistant moments of a rectangular section, with every member settable:
 * combination, design materials, geometry, steel sections and positions, ULS and SLS situations,
 * and SLS steel stress on the left and right.
 */
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.KernelInputs;

public interface IResistantMomentsRectangularSectionInput
{
    EnumSlsUls Combination { get; set; }
    IDesignMaterials DesignMaterials { get; set; }
    IRectangularSectionGeometry RectangularSectionGeometry { get; set; }
    ISteelSectionsSet SteelSectionsSet { get; set; }
    ISteelPositions SteelPosition { get; set; }
    EnumUlsSituation UlsSituation { get; set; }
    EnumSlsSituation SlsSituation { get; set; }
    Pressure SlsSteelStressLeft { get; set; }
    Pressure SlsSteelStressRight { get; set; }
}
