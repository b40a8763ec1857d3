/*
 * Circular preliminary design input: research parameters, a list of circular torsors tagged with
 * combination and pile name, and the wall material.
 */
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Wall;
using ScageBusinessLibrary.Loads;

namespace ScageBusinessLibrary.KernelInputs;

public interface IModule1CircularPreliminaryDesignInput
{
    ICircularPreliminaryDesignResearchParameters ResearchParameters { get; set; }
    List<ICircularTorsorPreliminaryDesign> CircularTorsorItems { get; set; }
    IWallMaterial WallMaterial { get; set; }
}
