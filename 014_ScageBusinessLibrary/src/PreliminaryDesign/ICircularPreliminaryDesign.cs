/*
 * Contract holding two circular studies side by side, each with its own research parameters,
 * results object and HasChanged flag. One is the pile preliminary design with a single torsor
 * list. The other is the interaction diagram generator with separate Uls and Sls torsor lists.
 * SortTorsors takes no arguments and returns nothing, so any effect lands on state held by the
 * object.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Circular;
using System.Collections.Generic;

namespace ScageBusinessLibrary.PreliminaryDesign
{
    public interface ICircularPreliminaryDesign
    {
        bool PilePreliminaryDesignHasChanged { get; set; }

        ICircularPreliminaryDesignResearchParameters CircularPreliminaryDesignResearchParameters { get; set; }

        List<ICircularTorsorPreliminaryDesign> CircularTorsorPreliminaryDesignItems { get; set; }


        IModule1CircularPreliminaryDesignResults PilePreliminaryDesignResults { get; set; }


        bool CircularPreliminaryDesignInteractionDiagramHasChanged { get; set; }

        IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters { get; set; }

        List<ICircularTorsorPreliminaryDesign> InteractionDiagramGeneratorCircularPreliminaryDesignUlsResultTorsors { get; set; }

        List<ICircularTorsorPreliminaryDesign> InteractionDiagramGeneratorCircularPreliminaryDesignSlsResultTorsors { get; set; }

        ScageBusinessLibrary.Results.Circular.IModule1CircularInteractionDiagramResults InteractionDiagramGeneratorPreliminaryDesignResults { get; set; }

        void SortTorsors();
    }
}
