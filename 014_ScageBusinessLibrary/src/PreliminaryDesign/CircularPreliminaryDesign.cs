/*
 * Stores the state of two circular preliminary design tasks, pile design and interaction diagram
 * generation. Each has a change flag that starts true, its torsor lists and a results object. The
 * research parameters for both come in through the constructor. SortTorsors orders the pile torsor
 * list in place, so entries group by pile and then by combination.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Results;
using DalveNo.DiagramManager;

namespace ScageBusinessLibrary.PreliminaryDesign
{
    public class CircularPreliminaryDesign : ICircularPreliminaryDesign
    {
        #region  Pile
        public bool PilePreliminaryDesignHasChanged { get; set; } = true;

        public List<ICircularTorsorPreliminaryDesign> CircularTorsorPreliminaryDesignItems { get; set; } = [];

        public IModule1CircularPreliminaryDesignResults PilePreliminaryDesignResults { get; set; } = new Module1CircularPreliminaryDesignResults();
        #endregion

        #region Interaction Diagram Generator
        public bool CircularPreliminaryDesignInteractionDiagramHasChanged { get; set; } = true;

        public List<ICircularTorsorPreliminaryDesign> InteractionDiagramGeneratorCircularPreliminaryDesignUlsResultTorsors { get; set; } = [];

        public List<ICircularTorsorPreliminaryDesign> InteractionDiagramGeneratorCircularPreliminaryDesignSlsResultTorsors { get; set; } = [];

        public IModule1CircularInteractionDiagramResults InteractionDiagramGeneratorPreliminaryDesignResults { get; set; } = new Module1CircularInteractionDiagramResults();
        #endregion

        /// <summary>
        /// The parameters are stored as given; no defaults are created here.
        /// </summary>
        public CircularPreliminaryDesign(ICircularPreliminaryDesignResearchParameters circularPreliminaryDesignResearchParameters, IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters interactionDiagramGeneratorCircularPreliminaryDesignResearchParameters)
        {
            CircularPreliminaryDesignResearchParameters = circularPreliminaryDesignResearchParameters;
            InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters = interactionDiagramGeneratorCircularPreliminaryDesignResearchParameters;
        }

        public ICircularPreliminaryDesignResearchParameters CircularPreliminaryDesignResearchParameters { get; set; }

        public IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters { get; set; }

        public void SortTorsors()
        {
            CircularTorsorPreliminaryDesignItems.Sort((ICircularTorsorPreliminaryDesign x, ICircularTorsorPreliminaryDesign y) =>
            {
                // A null entry compares equal to any other entry.
                if (x == null || y == null)
                {
                    return 0;
                }
                // Sort keys are the pile name, then the combination by enum value, then the ULS or
                // SLS situation that matches the combination.
                if (x.PileName != y.PileName)
                {
                    return x.PileName.CompareTo(y.PileName);
                }
                if (x.Combination != y.Combination)
                {
                    return x.Combination.CompareTo(y.Combination);
                }
                // Reached only with equal combinations, so both entries are ULS or neither is.
                // Non-ULS pairs compare by SlsSituation.
                if (x.Combination == ScageBusinessLibrary.Shared.EnumSlsUls.Uls && y.Combination == ScageBusinessLibrary.Shared.EnumSlsUls.Uls)
                {
                    return x.UlsSituation.CompareTo(y.UlsSituation);
                }
                // List.Sort is unstable, so entries with identical keys may change their relative
                // order.
                return x.SlsSituation.CompareTo(y.SlsSituation);
            });
        }
    }
}
