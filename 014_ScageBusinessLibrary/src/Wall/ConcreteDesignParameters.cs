/*
 * Derives the concrete design strengths of a wall from its concrete, its wall material and a
 * dictionary of partial factors. Each strength is a LockableValue built from a lambda. The lambdas
 * chain Fck into FckStar and Fctm into Fctk005, then into the SLS and ULS limits. They read K1,
 * K2, K3, Kf, AlphaCc, AlphaCt, Cmax and GammaC each time they run. ChangeNationalAnnex rewrites
 * those coefficients, while the FckStar divider follows the wall material's StandardAnnex, which
 * WallMaterial.ChangeNationalAnnex sets first.
 */
using System;
using System.Collections.Generic;
using SydeNo.ModelUtils;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Shared;
using UnitsNet;
using UnitsNet.Units;

namespace ScageBusinessLibrary.Wall;

/// <summary>
/// Paramètres de calcul associés à un <see cref="IConcreteDesignParameters"/>.
/// </summary>
[Serializable]
public class ConcreteDesignParameters : IConcreteDesignParameters {
	private readonly IWallMaterial _wallMaterial;

	public string ConcreteName
	{
		get => Concrete.ConcreteName;
		set => Concrete.ConcreteName = value;
	}

	public IConcrete Concrete { get; private set; }

	public IDictionary<Enum, IPartialFactorSet> PartialFactors { get; }

	public ConcreteDesignParameters(IConcrete concrete, IWallMaterial wallMaterial, IDictionary<Enum, IPartialFactorSet> partialFactors) {
		Concrete = concrete;
		PartialFactors = partialFactors;
		_wallMaterial = wallMaterial;
		// The SLS limits scale K3·FckStar by 0.3, 0.6 or 0.45, and the frequent maximum is also
		// capped at Fck. For example, Fck 30 MPa under Eurocode gives FckStar 23.08 MPa and a
		// limit of 0.6·min(23.08, 30) = 13.85 MPa.
		SlsSigmaMeanAllowedFrequent = new LockableValue<Pressure>(() => Pressure.FromMegapascals(0.3 * K3 * FckStar.Value.Megapascals), Pressure.Zero);
		SlsSigmaMaxAllowedFrequent = new LockableValue<Pressure>(() => Pressure.FromMegapascals(0.6 * Math.Min(K3 * FckStar.Value.Megapascals, Fck.Value.Megapascals)), Pressure.Zero);
		SlsSigmaMaxAllowedQuasiPermanent = new LockableValue<Pressure>(() => Pressure.FromMegapascals(0.45 * K3 * FckStar.Value.Megapascals), Pressure.Zero);
		// Only the transient values use AlphaCc and AlphaCt; the accidental and seismic ones pass
		// 1. PartialFactors must hold Transient, Accidental and Seismic entries, or the lookup
		// fails when these lambdas run.
		UlsFcd = new LockableValue<Pressure>(() => CalculateEc2Fcd(AlphaCc, PartialFactors[EnumUlsSituation.Transient].GammaC), Pressure.Zero);
		UlsFctd = new LockableValue<Pressure>(() => CalculateEc2Fctd(AlphaCt, PartialFactors[EnumUlsSituation.Transient].GammaC), Pressure.Zero);
		UlsAccFcd = new LockableValue<Pressure>(() => CalculateEc2Fcd(1, PartialFactors[EnumUlsSituation.Accidental].GammaC), Pressure.Zero);
		UlsAccFctd = new LockableValue<Pressure>(() => CalculateEc2Fctd(1, PartialFactors[EnumUlsSituation.Accidental].GammaC), Pressure.Zero);
		UlsSeismicFcd = new LockableValue<Pressure>(() => CalculateEc2Fcd(1, PartialFactors[EnumUlsSituation.Seismic].GammaC), Pressure.Zero);
		UlsSeismicFctd = new LockableValue<Pressure>(() => CalculateEc2Fctd(1, PartialFactors[EnumUlsSituation.Seismic].GammaC), Pressure.Zero);
		Fck = new LockableValue<Pressure>(() => Concrete.Fck, Pressure.Zero);
		// Fctm is 0.30·fck^(2/3) in MPa, taken from the concrete's own Fck rather than the Fck
		// value above. For example, fck 30 MPa gives about 2.90 MPa, and Fctk005 is then 0.7·2.90
		// ≈ 2.03 MPa.
		Fctm = new LockableValue<Pressure>(() => Pressure.FromMegapascals(0.30 * Math.Pow(Concrete.Fck.Megapascals, 2 / 3.0)), Pressure.Zero);
		Fctk005 = new LockableValue<Pressure>(() => 0.7 * Fctm.Value, Pressure.Zero);
		FckStar = new LockableValue<Pressure>(() => {
			// Under Eurocode Fck is divided by K1·K2, and under any other annex by Kf, after Fck
			// is capped at Cmax. For example, Fck 40 MPa under the Belgian annex gives min(40,
			// 35)/1.1 ≈ 31.82 MPa.
			double divider = _wallMaterial.StandardAnnex == StandardAnnexEnum.Eurocode ? K1 * K2 : Kf;
			return Pressure.FromMegapascals(Math.Min(Fck.Value.Megapascals, Cmax.Megapascals) / divider);
		}, Pressure.Zero);
	}

	/// <summary>
	/// Cmax caps the compressive design strength once more after FckStar. For example, FckStar
	/// 23.08 MPa with acc 1 and gammac 1.5 gives 15.38 MPa, and Fctk005 2.03 MPa gives a tensile
	/// value of 1.35 MPa.
	/// </summary>
	private Pressure CalculateEc2Fcd(double acc, double gammac) => Pressure.FromMegapascals(acc * Math.Min(K3 * FckStar.Value.Megapascals, Cmax.Megapascals) / gammac);
	private Pressure CalculateEc2Fctd(double act, double gammac) => Pressure.FromMegapascals(act * Fctk005.Value.Megapascals / gammac);

	public bool EnsureMeanStress { get; set; }

	public double K1 { get; set; } = 1.3;

	public double K2 { get; set; } = 1;

	public double K3 { get; set; } = 1;

	public double Kf { get; set; } = 1.1;

	public bool CompressionLimited
	{
		get => true;
		set { }
	}

	public double AlphaCc { get; set; } = 1f;

	public double AlphaCt { get; set; } = 1;

	public double CotgTheta { get; set; } = 2.5;

	public Pressure Cmax { get; set; } = Pressure.FromMegapascals(35);

	public LockableValue<Pressure> Fck { get; set; }

	public LockableValue<Pressure> Fctm { get; set; }

	public LockableValue<Pressure> Fctk005 { get; set; }

	public LockableValue<Pressure> FckStar { get; set; }

	public LockableValue<Pressure> SlsSigmaMeanAllowedFrequent { get; set; }

	public LockableValue<Pressure> SlsSigmaMaxAllowedFrequent { get; set; }
	public LockableValue<Pressure> SlsSigmaMaxAllowedQuasiPermanent { get; set; }

	public LockableValue<Pressure> UlsFcd { get; set; }

	public LockableValue<Pressure> UlsFctd { get; set; }

	public LockableValue<Pressure> UlsAccFcd { get; set; }
	public LockableValue<Pressure> UlsAccFctd { get; set; }

	public LockableValue<Pressure> UlsSeismicFcd { get; set; }
	public LockableValue<Pressure> UlsSeismicFctd { get; set; }

	/// <summary>
	/// Eurocode resets K1, K2, K3, AlphaCc and AlphaCt and turns EnsureMeanStress on. Belgian sets
	/// K3, AlphaCc to 0.85, AlphaCt and Kf, and leaves K1, K2 and EnsureMeanStress as they were.
	/// Any other annex changes nothing.
	/// </summary>
	public void ChangeNationalAnnex(StandardAnnexEnum annex) {
		if (annex == StandardAnnexEnum.Eurocode) {
			K1 = 1.3;
			K2 = 1;
			K3 = 1;
			AlphaCc = 1f;
			AlphaCt = 1f;
			EnsureMeanStress = true;
		} else if (annex == StandardAnnexEnum.Belgian) {
			K3 = 1;
			AlphaCc = 0.85;
			AlphaCt = 1f;
			Kf = 1.1;
		}
	}

}
