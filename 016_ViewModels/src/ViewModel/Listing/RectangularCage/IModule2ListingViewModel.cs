/*
 * Declares the listing screen for a rectangular cage. It is undoable over the project file and can
 * wait for and reload results. It gathers per-element listings, bar and cage summaries, a cage
 * result view model, section drawings and three unit labels.
 */
using ScageBusinessLibrary;
using System.Collections.ObjectModel;
using SydeNo.ViewModels;
using UnitsNet;
using UnitsNet.Units;
using ViewModels.ViewModel.Cage;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Listing.RectangularCage
{
    public interface IModule2ListingViewModel: IUndoableDataVm<IScageFile>, IContainsResultViewModel
    {
        ObservableCollection<IRectangularElementListingViewModel> ElementListingItems { get; }
        IBarTotalSynthesis BarTotalSynthesis { get; }
        ICageSynthesis CageSynthesis { get; }
        ICageResultViewModel CageResultViewModel { get; }
        ISectionDrawingsViewModel SectionDrawings { get; }
        string MillimeterLengthUnit { get; }
        string MeterLengthUnit { get; }
        string MassUnit { get; }
    }
}
