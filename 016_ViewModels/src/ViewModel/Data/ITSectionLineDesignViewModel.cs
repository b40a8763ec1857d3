namespace ViewModels.ViewModel.Data
{
    /// <summary>
    /// Design line of a T-section.
    /// </summary>
    public interface ITSectionLineDesignViewModel : IPolygonLineDesignViewModel
    {
    }
}
