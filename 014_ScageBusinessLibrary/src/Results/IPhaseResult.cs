/*
 * Diagram of per-section results for one Phase. GenerateLoadsResultsFromPhase takes no arguments
 * and returns nothing, so it acts on state held by the result.
 */
using System.Collections.Generic;
using ScageBusinessLibrary.Phasage;
using DalveNo.DiagramManager;

namespace ScageBusinessLibrary.Results
{
    public interface IPhaseResult : IDiagram<ILoadsSectionResults>
    {
        IPhase Phase { get; set; }

        List<ILoadsSectionResults> LoadResults { get; set; }

        void GenerateLoadsResultsFromPhase();
    }
}
