/*
 * Describes a reinforcing steel whose characteristic ultimate strain follows its class, with the
 * design strain scaled by a ratio that ChangeNationalAnnex picks.
 */
using System;
using ScageBusinessLibrary.Shared;
using UnitsNet;
using Math = System.Math;

namespace ScageBusinessLibrary.Wall {

	/// <summary>
	/// Représente un acier.
	/// </summary>
	[Serializable]
	public class Steel : ISteel {
		public Pressure Fyk { get; set; } = Pressure.FromMegapascals(500);

		public Pressure Es { get; set; } = Pressure.FromMegapascals(200 * 1000);

		public double EpsilonUk
		{
			get {
				// Class A, B and C give 0.025, 0.05 and 0.075, and any other value falls back to
				// 0.075.
				switch (Class) {
					case EnumSteelClass.A:
						return 0.025;
					case EnumSteelClass.B:
						return 0.05;
					case EnumSteelClass.C:
						return 0.075;
				}

				return 0.075;
			}
		}

		/// <summary>
		/// The result is rounded to four decimals: class B gives 0.045 with the Eurocode ratio 0.9
		/// and 0.04 with the Belgian 0.8.
		/// </summary>
		public double EpsilonUd => Math.Round(EpsilonUdEpsilonUk * EpsilonUk, 4);
		public double EpsilonUdEpsilonUk { get; set; } = 0.9;

		public EnumSteelBranch Branch { get; set; }

		public EnumSteelClass Class { get; set; } = EnumSteelClass.B;

		public void ChangeNationalAnnex(StandardAnnexEnum annex) {
			if (annex == StandardAnnexEnum.Eurocode) {
				EpsilonUdEpsilonUk = 0.9;
			} else if (annex == StandardAnnexEnum.Belgian) {
				EpsilonUdEpsilonUk = 0.8;
			}
		}
	}
}
