/*
 * Pairs the wall material with the research parameters used to generate an interaction diagram for
 * a circular preliminary design.
 */
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Wall;


namespace ScageBusinessLibrary.KernelInputs
{
    public class Module1CircularInteractionDiagramInput : IModule1CircularInteractionDiagramInput
    {
        public IWallMaterial WallMaterial { get; set; }
		public IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters ResearchParameters
		{ get; set; }
	}
}
