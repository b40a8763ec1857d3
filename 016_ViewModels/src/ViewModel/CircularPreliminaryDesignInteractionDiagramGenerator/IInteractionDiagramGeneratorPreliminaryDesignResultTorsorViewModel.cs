using ViewModels.ViewModel.CircularPreliminaryDesign;

namespace ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator
{
    /// <summary>
    /// One torsor line of the interaction diagram generator's results.
    /// </summary>
    public interface IInteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel : IPilePreliminaryDesignTorsorViewModel
    {
    }
}
