/*
 * Holds per-diameter preliminary design analysis results in a list that starts empty.
 */
namespace ScageBusinessLibrary.Results.Circular;

public class Module1CircularInteractionDiagramResults : IModule1CircularInteractionDiagramResults
{
    public List<ICircularPreliminaryDesignDiameterAnalysisResults> DiameterAnalysisResultItems { get; set; } = new();
}
