using System.Collections.Generic;

namespace ScageBusinessLibrary.Validation {

	/// <summary>
	/// Une section de la table (cote + valeurs par propriété) pour une phase donnée.
	/// </summary>
	public class ReferentialSection {
		/// <summary>
		/// Cote en mètres.
		/// </summary>
		public double LevelMeters { get; set; }

		/// <summary>
		/// Clé = libellé de la propriété.
		/// </summary>
		public Dictionary<string, ReferentialValue> Values { get; set; } = new Dictionary<string, ReferentialValue>();
	}
}
