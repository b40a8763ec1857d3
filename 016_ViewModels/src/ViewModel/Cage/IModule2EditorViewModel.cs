namespace ViewModels.ViewModel.Cage;

using ViewModels.ViewModel.PhasesEnvelopes;
using ViewModels.ViewModel.Project;
using ViewModels.ViewModel.Shared;

/// <summary>
/// Interface du Module2EditorViewModel.
/// </summary>
public interface IModule2EditorViewModel : IContainsResultViewModel
{
    /// <summary>
    /// Mur de soutènement.
    /// </summary>
    ICageEditorViewModel CageEditorViewModel { get; }

    /// <summary>
    /// Ferraillage du mur de soutènement.
    /// </summary>
    ICageResultViewModel CageResultViewModel { get; }

    /// <summary>
    /// Have to display errors or not.
    /// </summary>
    public bool IsValid { get; }
}
