using System;
using System.Collections.Generic;
using System.Linq;

namespace ScageBusinessLibrary.Validation {

	/// <summary>
	/// Rapport de comparaison newly calculated vs referential.
	/// </summary>
	public class ReferentialComparisonReport {
		public string ProjectPath { get; set; }

		/// <summary>
		/// Date/heure de la comparaison.
		/// </summary>
		public DateTime ComparedAt { get; set; } = DateTime.Now;

		/// <summary>
		/// Hash du .calculs enregistré sur le referential.
		/// </summary>
		public string ReferenceProjectHash { get; set; }

		/// <summary>
		/// Hash du .calculs en cours.
		/// </summary>
		public string CurrentProjectHash { get; set; }

		/// <summary>
		/// A null or empty reference hash never counts as unchanged, even if the current hash is
		/// also empty.
		/// </summary>
		public bool ProjectUnchanged => !string.IsNullOrEmpty(ReferenceProjectHash) && ReferenceProjectHash == CurrentProjectHash;

		/// <summary>
		/// Toutes les lignes de la matrice de comparaison, y compris les valeurs conformes.
		/// </summary>
		public List<ValueDiff> Diffs { get; set; } = new List<ValueDiff>();

		/// <summary>
		/// Faux dès qu'au moins une ligne n'est pas <see cref="EnumReferentialValueStatus.Ok"/>.
		/// </summary>
		public bool AllOk => Diffs.All(d => d.Status == EnumReferentialValueStatus.Ok);
	}
}
