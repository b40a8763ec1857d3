/*
 * Interaction diagram parameters: the shared base plus a double MaxRatio and a double MinRatio.
 */
using UnitsNet;

namespace ScageBusinessLibrary.PreliminaryDesign
{
    public interface IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters : IAbstractCircularPreliminaryDesignResearchParameters
    {
        double MaxRatio { get; set; }

        double MinRatio { get; set; }
    }
}
