using System;
using ScageBusinessLibrary.Shared;
using UnitsNet;

namespace ScageBusinessLibrary.Wall;

/// <summary>
/// Représente les différents positionnements des aciers de la section
/// </summary>
[Serializable]
public class SteelPositions : ISteelPositions {

	/// <summary>
	/// NaN marks the positions as not yet entered.
	/// </summary>
	public SteelPositions() {
		Dbottom = Length.FromMeters(double.NaN);
		Dtop = Length.FromMeters(double.NaN);
	}

	public Length Dbottom { get; set; }
	public Length Dtop { get; set; }
}
