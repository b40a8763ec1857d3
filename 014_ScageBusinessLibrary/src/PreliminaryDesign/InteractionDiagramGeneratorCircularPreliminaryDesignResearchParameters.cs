/*
 * Adds a ratio range to the shared circular search settings, set by default from 0.5 to 4.0.
 */
using ScageBusinessLibrary.Results.Circular;

namespace ScageBusinessLibrary.PreliminaryDesign
{
    public class InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters : AbstractCircularPreliminaryDesignResearchParameters, IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters, IAbstractCircularPreliminaryDesignResearchParameters
    {
        public double MaxRatio { get; set; } = 4.0;

        public double MinRatio { get; set; } = 0.5;
    }
}
