/*
 * Declares a layoutable card that exposes Minimize and Maximize relay commands.
 */
using CommunityToolkit.Mvvm.Input;
using ScageBusinessLibrary.Options;
using SydeNo.ViewModels;
namespace ViewModels.ViewModel.Cards;

public interface ICard : IViewModelBased, ILayoutableItem
{
	RelayCommand Minimize { get; }
	RelayCommand Maximize { get; }
}
