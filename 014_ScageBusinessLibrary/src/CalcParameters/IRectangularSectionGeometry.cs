namespace ScageBusinessLibrary.CalcParameters
{
	/// <summary>
	/// Rectangular section: Thickness by Width.
	/// </summary>
	public interface IRectangularSectionGeometry : IPolygonSectionGeometry
	{
	}
}
