/*
 * Pairs the wall material with research parameters for generating a circular interaction diagram
 * in preliminary design.
 */
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.KernelInputs;

public interface IModule1CircularInteractionDiagramInput
{
    IWallMaterial WallMaterial { get; set; }
    IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters ResearchParameters { get; set; }
}
