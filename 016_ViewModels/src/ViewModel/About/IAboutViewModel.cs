namespace ViewModels.ViewModel.About;

using System.Windows.Input;

using ScageBusinessLibrary;

using SydeNo.ViewModels;

/// <summary>
/// Interface of the about view model.
/// </summary>
public interface IAboutViewModel : IUndoableDataVm<IScageFile>
{
    /// <summary>
    /// GoToSolnerexWebsiteCommand.
    /// </summary>
    public ICommand GoToSolnerexWebsiteCommand { get; }

    /// <summary>
    /// Version.
    /// </summary>
    public string Version { get; }
}
