/*
 * One set of partial factors: GammaC, GammaS and AlphaE.
 */
namespace ScageBusinessLibrary.CalcParameters
{
	public interface IPartialFactorSet
	{
		double GammaC { get; set; }
		double GammaS { get; set; }
		double AlphaE { get; set; }
	}
}
