using System;

namespace ScageBusinessLibrary.Wall;

/// <summary>
/// Regroupe les propriétés d'un Design à l'ELU et à l'ELS.
/// </summary>
[Serializable]
public class DesignMaterials : IDesignMaterials {
	/// <summary>
	/// The ULS and SLS designs are held separately, so each can carry its own partial factors.
	/// </summary>
	public IConcreteDesign ConcreteDesignUls { get; set; }
	public IConcreteDesign ConcreteDesignSls { get; set; }
	public ISteelDesign SteelDesignUls { get; set; }
	public ISteelDesign SteelDesignSls { get; set; }
}
