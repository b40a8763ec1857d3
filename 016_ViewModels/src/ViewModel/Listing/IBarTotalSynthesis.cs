/*
 * Declares a holder whose observable collection of bar summary rows notifies bound lists of
 * changes.
 */
using System.Collections.ObjectModel;

namespace ViewModels.ViewModel.Listing
{
    public interface IBarTotalSynthesis
    {
        ObservableCollection<IBarSynthesis> BarSynthesis { get; }
    }
}
