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
	/// The positions start at zero until entered (UnitsNet 5 takes no NaN).
	/// </summary>
	public SteelPositions() {
		Dbottom = Length.Zero;
		Dtop = Length.Zero;
	}

	public Length Dbottom { get; set; }
	public Length Dtop { get; set; }
}
