namespace ViewModels.ViewModel.Listing.RectangularCage;

/// <summary>
/// Bar listing of one rectangular cage element.
/// </summary>
public interface IRectangularElementListingViewModel : IElementListingViewModel
{
}
