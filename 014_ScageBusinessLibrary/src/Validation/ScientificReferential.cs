using System;
using System.Collections.Generic;

namespace ScageBusinessLibrary.Validation {

	/// <summary>
	/// Référentiel scientifique scellé d'un module de calcul.
	/// </summary>
	public class ScientificReferential {
		/// <summary>
		/// Version du schéma du fichier.
		/// </summary>
		public int SchemaVersion { get; set; }

		/// <summary>
		/// Version du logiciel au moment du seal.
		/// </summary>
		public string SoftwareVersionAtSeal { get; set; }

		/// <summary>
		/// SealedBy and ProjectHash are plain strings compared elsewhere.
		/// </summary>
		public DateTime SealedDate { get; set; }

		public string SealedBy { get; set; }

		/// <summary>
		/// Compared against CurrentProjectHash to decide whether the project changed since the
		/// seal.
		/// </summary>
		public string ProjectHash { get; set; }

		public List<ReferentialCase> Cases { get; set; } = new List<ReferentialCase>();
	}
}
