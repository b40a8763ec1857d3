/*
 * Supplies default partial factors keyed by SLS and ULS situation values. The static constructor
 * fills one shared dictionary, GetPairFor reads from it, and GetNewDefaultValuesDictionnary
 * returns a fresh, independent dictionary on each call.
 */
using System;
using System.Collections.Generic;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.CalcParameters
{
	[Serializable]
	public static class PartialFactorsDefaultValuesProvider
	{
		

		/// <summary>
		/// Shared by every caller; readonly stops reassignment only, so its entries and their
		/// factor values can still be changed.
		/// </summary>
		public static readonly IDictionary<Enum, IPartialFactorSet> _partialFactors;

		static PartialFactorsDefaultValuesProvider()
		{
			_partialFactors = GetNewDefaultValuesDictionnary();
		}
		public static Dictionary<Enum, IPartialFactorSet> GetNewDefaultValuesDictionnary()
		{
			// Keys are typed Enum so SLS and ULS values share one dictionary; SLS sets use unit
			// gammas with alphaE 15, ULS sets use alphaE 0.
			return new Dictionary<Enum, IPartialFactorSet>()
			{
				{EnumSlsSituation.Frequent,    new PartialFactorSet(gammaC: 1, gammaS: 1, alphaE: 15) },
				{EnumSlsSituation.Permanent,    new PartialFactorSet(gammaC: 1, gammaS: 1, alphaE: 15) },
				{EnumUlsSituation.Transient,  new PartialFactorSet(gammaC: 1.5, gammaS: 1.15, alphaE: 0)},
				{EnumUlsSituation.Accidental,  new PartialFactorSet(gammaC: 1.2, gammaS: 1, alphaE: 0)},
				{EnumUlsSituation.Seismic,  new PartialFactorSet(gammaC: 1.3, gammaS: 1, alphaE: 0)},
			};
		}

		public static IPartialFactorSet GetPairFor(Enum identifier)
		{
			// An unknown identifier throws KeyNotFoundException carrying its name.
			if (!_partialFactors.Keys.Contains(identifier))
			{
				throw new KeyNotFoundException(identifier.ToString());
			}
			return _partialFactors[identifier];
		}
	}
}
