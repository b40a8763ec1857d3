namespace ViewModels.ViewModel.Listing.CircularCage;

/// <summary>
/// Bar listing of one circular cage element.
/// </summary>
public interface ICircularElementListingViewModel : IElementListingViewModel
{
}
