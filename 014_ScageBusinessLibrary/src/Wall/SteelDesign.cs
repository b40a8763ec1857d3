using System;
using ScageBusinessLibrary.Shared;
using UnitsNet;

namespace ScageBusinessLibrary.Wall;

/// <summary>
/// Propriétés de calcul d'un acier.
/// </summary>
[Serializable]
public class SteelDesign : ISteelDesign {
	/// <summary>
	/// Default value for the AlphaE ratio; the constructor itself does not apply it.
	/// </summary>
	public static readonly double AlphaEDefaultValue = 15;

	public SteelDesign(ISteel steel, double gammaS, double alphaE) {
		Steel = steel;
		GammaS = gammaS;
		AlphaE = alphaE;
	}

	private ISteel Steel {
		get;
	}

	/// <summary>
	/// Limite élastique en traction.
	/// </summary>
	public Pressure Fyk => Steel.Fyk;

	/// <summary>
	/// Module de Young de l'acier.
	/// </summary>
	public Pressure Es => Steel.Es;

	/// <summary>
	/// Coefficient partiel de sécurité sur l'acier.
	/// </summary>
	public double GammaS {
		get;
	}

	/// <summary>
	/// Limite élastique en traction de calcul de l'acier.
	/// </summary>
	public Pressure Fyd => Fyk / GammaS;

	/// <summary>
	/// Déformation élastique de l'acier sous contrainte de calcul.
	/// </summary>
	public double EpsilonE => Fyd / Es;

	/// <summary>
	/// The value follows the underlying steel, so changing its class or annex is seen here at once.
	/// </summary>
	public double EpsilonUk => Steel.EpsilonUk;

	/// <summary>
	/// Unlike Steel.EpsilonUd, this product is not rounded.
	/// </summary>
	public double EpsilonUd => Steel.EpsilonUdEpsilonUk * EpsilonUk;

	/// <summary>
	/// Equal to EpsilonE. With Fyk 500 MPa, GammaS 1.15 and Es 200 GPa: Fyd ≈ 434.8 MPa and the
	/// strain ≈ 0.00217.
	/// </summary>
	public double EpsilonUs => Fyd / Es;

	public double AlphaE {
		get;
	}

	/// <summary>
	/// Branche de comportement de l'acier.
	/// </summary>
	public EnumSteelBranch Branch => Steel.Branch;

	/// <summary>
	/// Classe de comportement de l'acier.
	/// </summary>
	public EnumSteelClass Class => Steel.Class;

	/// <summary>
	/// Retourne la contrainte de calcul de l'acier sous déformation donnée.
	/// </summary>
	public Pressure Sigma(double epsilon) {
		// Strains up to and including EpsilonUs, negative ones too, stay on the linear branch
		// Es·epsilon. Above it no upper strain limit is applied.
		if (EpsilonUs < epsilon) {
			if (Branch == EnumSteelBranch.Horizontal) {
				return Fyd;
			} else {
				switch (Class) {
					case EnumSteelClass.A:
						return GetSigmaFromInclinedBranch(Fyd, Es, 1.05, EpsilonUk, epsilon);
					case EnumSteelClass.B:
						return GetSigmaFromInclinedBranch(Fyd, Es, 1.08, EpsilonUk, epsilon);
					default:
						return GetSigmaFromInclinedBranch(Fyd, Es, 1.15, EpsilonUk, epsilon);
				}
			}
		} else {
			return Es * epsilon;
		}
	}

	/// <summary>
	/// Line through (fyd/Es, fyd) and (epsilonUk, k·fyd), so the stress is continuous at yield and
	/// equals k·fyd at epsilonUk.
	/// </summary>
	private Pressure GetSigmaFromInclinedBranch(Pressure fyd, Pressure es, double k, double epsilonUk, double epsilonS) {
		Pressure a = (1 - (k - 1) * fyd / (es * epsilonUk - fyd)) * fyd;
		Pressure b = (k - 1) * fyd / (epsilonUk - fyd / es) * epsilonS;
		return a + b;
	}
}
