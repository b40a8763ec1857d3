/*
 * Extends the shared module input with recalculation flags for shifted diagrams and steel
 * sections, ULS and SLS situations, and sigma SLS zones.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.KernelInputs;

public interface IModule1RectangularInput:IModuleInput
{
    bool RecalculateShiftedDiagrams { get; set; }
    bool RecalculateSteelSections { get; set; }
    EnumUlsSituation UlsSituation { get; set; }
    EnumSlsSituation SlsSituation { get; set; }
    List<ISigmaSlsZone> SigmaSlsZones { get; set; }
}
