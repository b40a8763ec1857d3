/*
 * Read-only section geometries plus a settable project type and active section type.
 */
namespace ScageBusinessLibrary.CalcParameters
{
	public interface ICalculationParameters
	{
		IRectangularSectionGeometry RectangularSectionGeometry { get; }
		ICircularSectionGeometry CircularSectionGeometry { get; }
		ITSectionGeometry TSectionGeometry { get; }
		ProjectType ProjectType { get; set; }
		WallSectionType SectionType { get; set; }
	}
}
