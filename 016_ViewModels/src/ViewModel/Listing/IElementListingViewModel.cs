/*
 * Declares a titled element listing that holds its lines in an observable collection.
 */
using System.Collections.ObjectModel;

namespace ViewModels.ViewModel.Listing
{
    public interface IElementListingViewModel
    {
        string ListingTitle { get; }
        ObservableCollection<IElementListingLine> Lines { get; }
    }
}
