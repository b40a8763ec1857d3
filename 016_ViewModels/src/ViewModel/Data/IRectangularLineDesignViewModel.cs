namespace ViewModels.ViewModel.Data
{
    /// <summary>
    /// Design line of a rectangular section.
    /// </summary>
    public interface IRectangularLineDesignViewModel : IPolygonLineDesignViewModel
    {
    }
}
