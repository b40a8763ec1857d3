/*
 * Declares the case manager: cases split into favourite and non-favourite observable collections,
 * commands to create, delete, clone, favourite and make a case current, and a read-only
 * CurrentCase. It also implements the drag-and-drop library's IDropTarget, so it can accept
 * dropped items.
 */
using CommunityToolkit.Mvvm.Input;
using GongSolutions.Wpf.DragDrop;
using System.Collections.ObjectModel;
using ScageBusinessLibrary;
using SydeNo.ViewModels;

namespace ViewModels.ViewModel.Project
{
    public interface ICaseManagerViewModel : IUndoableDataVm<IScageFile>, IDropTarget
    {
        ObservableCollection<IScageCaseViewModel> FavoriteCases { get; }
        ObservableCollection<IScageCaseViewModel> NotFavoriteCases { get; }
        RelayCommand NewCase { get; }
        RelayCommand<IScageCaseViewModel> Delete { get; }
        RelayCommand<IScageCaseViewModel> Clone { get; }
        RelayCommand<IScageCaseViewModel> ChangeFavorite { get; }
        RelayCommand<IScageCaseViewModel> SetCurrent { get; }
        IScageCaseViewModel CurrentCase { get; }
        bool ShowSeparator { get; }
    }
}
