/*
 * Circular section geometry defined by one settable diameter.
 */
using UnitsNet;

namespace ScageBusinessLibrary.CalcParameters
{
	public interface ICircularSectionGeometry : ISectionGeometry
	{
		Length Diameter { get; set; }
	}
}
