/*
 * Holds the gamma factors as four settable values that can be copied into a separate instance.
 */
namespace ScageBusinessLibrary.SheetPile {
	public class GammaFactors : IGammaFactors {
		/// <summary>
		/// The two-argument constructor leaves Gamma2 and GammaMtser at 0.
		/// </summary>
		public GammaFactors(double gamma0, double gamma1) {
			Gamma0 = gamma0;
			Gamma1 = gamma1;
		}

		public GammaFactors(double gamma0, double gamma1, double gamma2, double gammaMtser) {
			Gamma0 = gamma0;
			Gamma1 = gamma1;
			Gamma2 = gamma2;
			GammaMtser = gammaMtser;
		}

		/// <summary>
		/// Each of the four values goes into the new object, so edits to the copy leave this one
		/// unchanged.
		/// </summary>
		public IGammaFactors CopyFrom() => new GammaFactors {Gamma0 = Gamma0, Gamma1 = Gamma1, Gamma2 = Gamma2, GammaMtser = GammaMtser};

		public GammaFactors() {
		}

		public double Gamma0 { get; set; }

		public double Gamma1 { get; set; }

		public double Gamma2 { get; set; }

		public double GammaMtser { get; set; }
	}
}
