/*
 * Input for the first circular module: ULS and SLS situations, wall material, circular section,
 * phases, sigma SLS zones, the cage, personalized levels, offset and maximum step lengths, and
 * flags for shifted-diagram recalculation and the reinforced-concrete calculation.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.KernelInputs;

public interface IModule1CircularInput
{
    EnumUlsSituation UlsSituation { get; set; }
    EnumSlsSituation SlsSituation { get; set; }
    IWallMaterial WallMaterial { get; set; }
    ICircularSectionGeometry CircularSection { get; set; }
    List<IPhase> PhasesItems { get; set; }
    List<ISigmaSlsZone> SigmaSlsZones { get; set; }
    ICircularCage CircularCage { get; set; }
    List<Length> PersonnalizedLevels { get; set; }
    Length OffsetLength { get; set; }
    Length MaxCalculationStep { get; set; }
    bool RecalculateShiftedDiagrams { get; set; }
    bool DoReinforcedConcreteCalculation { get; set; }
}
