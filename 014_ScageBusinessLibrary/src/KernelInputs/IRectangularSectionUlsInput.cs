/*
 * ULS input for a rectangular section. The combination, section results, geometry and design
 * materials are read-only. The steel sections, ULS situation and left and right SLS steel stresses
 * can be set.
 */
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.KernelInputs;

public interface IRectangularSectionUlsInput
{
    EnumSlsUls Combination { get; }
    ISectionResults DesignRectangularSectionResults { get; } 
    IRectangularSectionGeometry RectangularSectionGeometry { get; }
    IDesignMaterials DesignMaterials { get; }    
    ISteelSectionsSet SteelSectionsSet { get; set; } 
    EnumUlsSituation UlsSituation { get; set; }
    Pressure SlsSteelStressLeft { get; set; } 
    Pressure SlsSteelStressRight { get; set; } 
}
