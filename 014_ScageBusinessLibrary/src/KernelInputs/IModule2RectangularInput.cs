/*
 * Adds the rectangular cage and, for each integer key, a ULS situation, an SLS situation and a
 * list of sigma SLS zones.
 */
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.KernelInputs;

public interface IModule2RectangularInput : IModuleInput
{
    IRectangularCage Cage { get; set; }
    List<Tuple<int, EnumUlsSituation, EnumSlsSituation, List<ISigmaSlsZone>>> SigmaSlsZones { get; set; }
}
