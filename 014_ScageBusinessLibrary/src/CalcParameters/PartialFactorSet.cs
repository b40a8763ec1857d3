/*
 * Stores one set of partial factors, NaN for any factor not given, and compares sets by value.
 */
using System;

namespace ScageBusinessLibrary.CalcParameters
{
	[Serializable]
	public class PartialFactorSet : IPartialFactorSet
	{
		public PartialFactorSet(double gammaC = double.NaN, double gammaS = double.NaN, double alphaE = double.NaN)
		{
			GammaC = gammaC;
			GammaS = gammaS;
			AlphaE = alphaE;
		}

		public double GammaC { get; set; }

		public double GammaS { get; set; }

		public double AlphaE { get; set; }

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			// obj must implement IPartialFactorSet, or this cast throws InvalidCastException.
			var pfs = (IPartialFactorSet)obj;

			// Exact double comparison; as NaN never equals NaN, a set with any unset factor is not
			// equal even to itself.
			return (GammaC == pfs.GammaC && GammaS == pfs.GammaS && AlphaE == pfs.AlphaE);
		}

		public override int GetHashCode()
		{
			return GammaC.GetHashCode() + GammaS.GetHashCode() + AlphaE.GetHashCode();
		}
	}
}
