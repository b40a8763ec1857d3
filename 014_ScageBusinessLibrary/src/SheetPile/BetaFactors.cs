/*
 * Holds a pair of beta factors set at construction or through the properties; CopyFrom returns a
 * separate instance carrying both values.
 */
namespace ScageBusinessLibrary.SheetPile {
	public class BetaFactors : IBetaFactors {
		public BetaFactors() {
		}

		public BetaFactors(double betaB, double betaD) {
			BetaB = betaB;
			BetaD = betaD;
		}

		public IBetaFactors CopyFrom() {
			return new BetaFactors {
				BetaB = BetaB,
				BetaD = BetaD
			};
		}

		public double BetaB { get; set; }
		public double BetaD { get; set; }
	}
}
