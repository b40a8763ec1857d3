/*
 * Declares the start-page contract: commands to create, open and favourite files, plus two lists
 * of recent-file entries. The entries are typed on a class nested in WelcomeViewModel, which ties
 * this interface to that class.
 */
using CommunityToolkit.Mvvm.Input;
using ScageBusinessLibrary;
using System.Collections.Generic;
using System.Windows;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Home;

namespace ViewModels.ViewModel.Home
{
    public interface IWelcomeViewModel : IUndoableDataVm<IScageFile>
    {
        RelayCommand<WelcomeViewModel.RecentFileViewModel> ChangeFavorite { get; }
        IEnumerable<WelcomeViewModel.RecentFileViewModel> FavoritesRecentFiles { get; }
        /// <summary>
        /// A WPF Visibility rather than a bool, so the view can bind it directly.
        /// </summary>
        Visibility HasFavoritesVisibility { get; }
        RelayCommand NewFileCommand { get; }
        /// <summary>
        /// Takes a string argument, unlike OpenFileCommand, which takes none.
        /// </summary>
        RelayCommand<string> OpenCommand { get; }
        RelayCommand OpenFileCommand { get; }
        IEnumerable<WelcomeViewModel.RecentFileViewModel> RecentFiles { get; }
        RelayCommand ShowCalculatorCommand { get; }
        RelayCommand ShowHelpCommand { get; }
    }
}
