/*
 * Members shared by the rectangular module inputs: phases, rectangular section, wall material,
 * offset length, maximum calculation step and read-only steel positions.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.KernelInputs;

public interface IModuleInput
{
    List<IPhase> PhasesItems { get; set; }
    IRectangularSectionGeometry RectangularSection { get; set; }
    IWallMaterial WallMaterial { get; set; }

    Length OffsetLength { get; set; }
    Length MaxCalculationStep { get; set; }
    ISteelPositions SteelPosition { get; }
}
