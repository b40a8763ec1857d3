using ScageBusinessLibrary.Phasage;

namespace ScageBusinessLibrary.Wall;

/// <summary>
/// Paramètres de calcul d'un calcul de section.
/// </summary>
public abstract class DesignParameters : IDesignParameters {
	/// <summary>
	/// Number is set by the caller; nothing here keeps it unique.
	/// </summary>
	public int Number { get; set; }
	public EnumUlsSituation UlsSituation { get; set; }
	public EnumSlsSituation SlsSituation { get; set; }
}
