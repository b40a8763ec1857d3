using System.Collections.Generic;

namespace ScageBusinessLibrary.Validation {

	/// <summary>
	/// Une enveloppe du referential.
	/// </summary>
	public class ReferentialEnvelope {
		/// <summary>
		/// Index 0-based de l'enveloppe.
		/// </summary>
		public int Index { get; set; }

		/// <summary>
		/// Name only labels the envelope; it is not used as a key.
		/// </summary>
		public string Name { get; set; }

		public List<ReferentialPhase> Phases { get; set; } = new List<ReferentialPhase>();
	}
}
