namespace ViewModels.ViewModel.Listing.CircularCage;

/// <summary>
/// Bar and ring totals of a circular cage.
/// </summary>
public interface ICircularBarTotalSynthesis : IBarTotalSynthesis
{
}
