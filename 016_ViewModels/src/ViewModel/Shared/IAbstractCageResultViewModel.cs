/*
 * Declares a result card that can also wait for and reload results, with a calculate command, a
 * graph opacity value, a flag for the calculate button and a WPF Visibility for the reloading
 * state.
 */
using System.Windows;
using System.Windows.Input;
using ScageBusinessLibrary;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Cards;

namespace ViewModels.ViewModel.Shared
{
    public interface IAbstractCageResultViewModel:ICard, IContainsResultViewModel
    {
        ICommand CalculateCommand { get; }
        double GraphOpacity { get; }
        bool ShowCalculateButton { get; }
        Visibility GraphReloadingVisibility { get; }
    }
}
