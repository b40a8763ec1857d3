/*
 * Collects per-pile preliminary design analysis results in a list that starts empty.
 */
namespace ScageBusinessLibrary.Results.Circular;

public class Module1CircularPreliminaryDesignResults : IModule1CircularPreliminaryDesignResults
{
    public List<ICircularPreliminaryDesignPileAnalysisResults> PileAnalysisResultItems { get; set; } = new();
}
