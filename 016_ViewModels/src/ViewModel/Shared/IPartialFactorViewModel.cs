/*
 * Contracts for editing partial factors: each line exposes three observable values, and the card
 * holds the lines and reports whether they are valid.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using System;
using System.Collections.ObjectModel;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;

namespace ViewModels.ViewModel.Shared
{
    public interface IPartialFactorLineViewModel : IViewModelBased, IUndoableDataVm<IScageFile>
    {
        IObservableProperty<double> GammaC { get; }
        IObservableProperty<double> GammaS { get; }
        IObservableProperty<double> AlphaE { get; }
    }

    public interface IPartialFactorViewModel : Cards.ICard, IUndoableDataVm<IScageFile>
    {
        bool IsValid { get; }
        ObservableCollection<IPartialFactorLineViewModel> PartialFactors { get; }

        /// <summary>
        /// Accepts any enum as the key, so this one method serves lookups keyed by several enum
        /// types.
        /// </summary>
        IPartialFactorSet GetFactors(Enum forEnum);
    }
}
