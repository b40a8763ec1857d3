namespace ScageBusinessLibrary.Validation {

	/// <summary>
	/// Une ligne de la matrice de comparaison : valeur référence, valeur recalculée, écart et statut.
	/// </summary>
	public class ValueDiff {
		/// <summary>
		/// Chemin lisible de la propriété dans le .calculs.
		/// </summary>
		public string Path { get; set; }

		/// <summary>
		/// Example: reference 10, current 10.5 gives AbsoluteError 0.5 and RelativeError 0.05.
		/// </summary>
		public double? ReferenceValue { get; set; }

		public double? CurrentValue { get; set; }

		/// <summary>
		/// Unité native.
		/// </summary>
		public string Unit { get; set; }

		/// <summary>
		/// |valeur recalculée - valeur référence|, dans l'unité native.
		/// </summary>
		public double? AbsoluteError { get; set; }

		/// <summary>
		/// AbsoluteError / |valeur référence|.
		/// </summary>
		public double? RelativeError { get; set; }

		/// <summary>
		/// The report's AllOk is false as soon as one row has a status other than Ok.
		/// </summary>
		public EnumReferentialValueStatus Status { get; set; }
	}
}
