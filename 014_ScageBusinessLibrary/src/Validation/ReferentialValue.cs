namespace ScageBusinessLibrary.Validation {

	/// <summary>
	/// Une valeur numérique typée.
	/// </summary>
	public class ReferentialValue {
		/// <summary>
		/// Value is read in the unit given by Unit; no conversion is done here.
		/// </summary>
		public double Value { get; set; }

		public string Unit { get; set; }
	}
}
