using UnitsNet;

namespace ScageBusinessLibrary.Wall;

/// <summary>
/// Classe contenant les diamètre équivalent gauche et droit pour une phase de travaux.
/// </summary>
public class EquivalentDiametersSet : IEquivalentDiametersSet {
	/// <summary>
	/// Diamètre équivalent gauche.
	/// </summary>
	public Length Left { get; set; }

	/// <summary>
	/// Diamètre équivalent droit.
	/// </summary>
	public Length Right { get; set; }
}
