/*
 * Carries the crack-opening request flag and an equivalent diameters set, which the constructor
 * fills so it starts non-null.
 */
using System;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.CalcParameters
{
	[Serializable]
	public class CrackOpeningInputParameters : ICrackOpeningInputParameters
	{
		public bool CrackOpeningRequested { get; set; }
		public IEquivalentDiametersSet EquivalentDiametersSet { get; set; }
		public CrackOpeningInputParameters()
		{
			EquivalentDiametersSet = new EquivalentDiametersSet();
		}
	}

}
