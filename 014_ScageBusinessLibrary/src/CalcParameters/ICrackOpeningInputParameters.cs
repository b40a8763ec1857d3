/*
 * Pairs a crack-opening request flag with a set of equivalent diameters.
 */
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.CalcParameters
{
	public interface ICrackOpeningInputParameters
	{
		bool CrackOpeningRequested { get; set; }
		IEquivalentDiametersSet EquivalentDiametersSet { get; set; }
	}
}
