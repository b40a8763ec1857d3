using System;
using ScageBusinessLibrary.Shared;

namespace ScageBusinessLibrary.SheetPile {
	public interface ISheetSection {
		ISheetSection CopyFrom();
		bool IsValid { get; set; }
		string Name { get; set; }
		ISteelGrade Grade { get; set; }
		/// <summary>
		/// Default member built from the initial flange thickness. A zero TfIni or Epsilon gives
		/// infinity or NaN, not an exception.
		/// </summary>
		double BOverTfOverEpsilon => Bf / TfIni / Epsilon;

		/// <summary>
		/// Module de résistance élastique
		/// </summary>
		double Wel { get; set; }

		/// <summary>
		/// Each "Ini" member holds the value before corrosion or reduction, beside its working
		/// counterpart.
		/// </summary>
		double WelIni { get; set; }

		/// <summary>
		/// Moment d'inertie
		/// </summary>
		double I { get; set; }

		double IIni { get; set; }

		/// <summary>
		/// Aire
		/// </summary>
		double Area { get; set; }

		double AreaIni { get; set; }

		/// <summary>
		/// Moment statique sur l'axe de symétrie
		/// </summary>
		double WSsp { get; set; }

		double WSspIni { get; set; }

		SheetPileType Type { get; set; }

		bool CanBeEcoSheetPile { get; }

		string Serie { get; set; }

		bool IsOld { get; }

		double Epsilon { get; }

		double FactorClass { get; }

		/// <summary>
		/// Class follows the current dimensions and ClassIni the initial ones, so they can differ
		/// after corrosion.
		/// </summary>
		int Class { get; }
		int ClassIni { get; }

		double TfMaxClass2();

		double TfMaxClass3();

		/// <summary>
		/// Module de résistance plastique
		/// </summary>
		double Wpl { get; set; }

		double WplIni { get; set; }

		/// <summary>
		/// Moment statique de l'âme
		/// </summary>
		double Sy { get; set; }

		/// <summary>
		/// W follows ResistantModulusUsed and UseWel rather than being stored.
		/// </summary>
		double W { get; }

		EnumResistantModulus ResistantModulusUsed { get; set; }

		double ShearArea { get; }

		double ShearAreaIni { get; }

		double Tf { get; set; }

		double TfIni { get; set; }

		double Tw { get; set; }

		double TwIni { get; set; }

		double H { get; set; }

		double HIni { get; set; }

		double Alpha { get; set; }

		double Bf { get; set; }

		double Bc { get; set; }

		double MaxL { get; set; }

		double C { get; }

		double BuckL { get; set; }

		double HwDiff { get; set; }

		double Corrosion { get; set; }

		double R0 { get; set; }

		/// <summary>
		/// Moment statique calculé à partir des éléments géométriques
		/// </summary>
		double Bs {
			get;
		}

		double Bd { get; set; }

		double RhoP { get; set; }

		double BTMinTimesEpsilon { get; }

		double BTfEpsilon { get; }
		double BTfEpsilonIni { get; }

		bool UseWel { get; set; }

		double EI { get; set; }

		double Cant { get; set; }

		double Lec { get; set; }

		double Kl { get; set; }

		double Fec355 { get; set; }

		/// <summary>
		/// Paramètre S de l'ancrage
		/// </summary>
		double Sec { get; }

		double EccentricityValue1 { get; }

		double Eccentricity { get; }

		double E { get; }

		bool IsEccentricAnchorPossible { get; }

		double DefaultHa { get; set; }

		double DefaultBa { get; set; }

		double MinBa { get; set; }

		double MaxBa { get; set; }

		double DefaultTa { get; set; }

		double FyRedIniClass3 { get; }
	}
}
