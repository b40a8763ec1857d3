/*
 * Declares what a circular cage listing page binds to: the bar listings of each element, cage and
 * bar totals, a replaceable elevation drawing service and three unit labels, on top of undoable
 * scage-file data.
 */
using System.Collections.ObjectModel;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CircularCage;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.ViewModels;

namespace ViewModels.ViewModel.Listing.CircularCage;

/// <summary>
/// Circular cage listing: per-element listings, totals and the elevation drawing.
/// </summary>
public interface ICircularCageListingViewModel : IUndoableDataVm<IScageFile>
{
    /// <summary>
    /// Being an ObservableCollection, it raises change notifications on each add or remove, which
    /// bound lists follow.
    /// </summary>
    ObservableCollection<IElementListingViewModel> ElementListingItems { get; }
    ICageSynthesis CageSynthesis { get; }
    IBarTotalSynthesis BarTotalSynthesis { get; }
    IDrawingService<ICircularCage, IScageProject> ElevationDrawingService { get; set; }
    string MillimeterLengthUnit { get; }
    string MeterLengthUnit { get; }
    string MassUnit { get; }
}
