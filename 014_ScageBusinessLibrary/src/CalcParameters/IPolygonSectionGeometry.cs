/*
 * Section geometry described by a settable thickness and width.
 */
using UnitsNet;

namespace ScageBusinessLibrary.CalcParameters
{
	public interface IPolygonSectionGeometry : ISectionGeometry
	{
		Length Thickness { get; set; }
		Length Width { get; set; }
	}
}
