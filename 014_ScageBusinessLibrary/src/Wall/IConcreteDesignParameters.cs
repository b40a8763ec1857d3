/*
 * Editable concrete design inputs: name, the IConcrete material, shear and fctd factors, alpha
 * coefficients, compression limit settings and partial factor sets. Strengths and allowed stresses
 * are wrapped in LockableValue of Pressure from SydeNo.ModelUtils. ULS fcd and fctd come in three
 * pairs, plain, Acc and Seismic, alongside the three EnumUlsSituation values. ChangeNationalAnnex
 * takes a StandardAnnexEnum to switch the national annex.
 */
using System;
using System.Collections.Generic;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Shared;
using SydeNo.ModelUtils;
using UnitsNet;

namespace ScageBusinessLibrary.Wall;
public interface IConcreteDesignParameters
{
    /// <summary>
    /// Name
    /// </summary>
    string ConcreteName { get; set; }

    /// <summary>
    /// Read-only here; ConcreteName sits both on this interface and on IConcrete.
    /// </summary>
    IConcrete Concrete { get; }

    #region Partial factors
    /// <summary>
    /// Shears
    /// </summary>
    double K1 { get; set; }
    double K2 { get; set; }
    double K3 { get; set; }
    /// <summary>
    /// fctd
    /// </summary>
    double Kf { get; set; }

    #region AS
    double AlphaCc { get; set; }

    double AlphaCt { get; set; }
    #endregion

    double CotgTheta { get; set; }

    bool CompressionLimited { get; set; }

    /// <summary>
    /// Concrete compressive stress limit
    /// </summary>
    Pressure Cmax { get; set; }
    /// <summary>
    /// Keyed by System.Enum, so members of different enum types can share one dictionary.
    /// </summary>
    IDictionary<Enum, IPartialFactorSet> PartialFactors { get; }
    #endregion

    /// <summary>
    /// fck : Concrete characteristic compressive strength
    /// </summary>
    LockableValue <Pressure>Fck { get; }
    /// <summary>
    /// Fctm, Fctk005 and FckStar have only getters, unlike the SLS allowed stresses below, which
    /// can be replaced.
    /// </summary>
    LockableValue<Pressure> Fctm { get; }
    LockableValue<Pressure> Fctk005 { get; }
    LockableValue<Pressure> FckStar { get; }

    /// <summary>
    /// σMean allowed
    /// </summary>
    LockableValue<Pressure> SlsSigmaMeanAllowedFrequent { get; set; }

    /// <summary>
    /// σMax allowed
    /// </summary>
    LockableValue<Pressure> SlsSigmaMaxAllowedFrequent { get; set; }

    /// <summary>
    /// σMax allowed (QP)
    /// </summary>
    LockableValue<Pressure> SlsSigmaMaxAllowedQuasiPermanent { get; set; }

    /// <summary>
    /// Only getters for all six; IFctdPair exposes just the plain and Acc fctd as plain Pressure
    /// values.
    /// </summary>
    LockableValue<Pressure> UlsFcd { get; }
    LockableValue<Pressure> UlsFctd { get; }

    LockableValue<Pressure> UlsAccFcd { get; }
    LockableValue<Pressure> UlsAccFctd { get; }

    LockableValue<Pressure> UlsSeismicFcd { get; }
    LockableValue<Pressure> UlsSeismicFctd { get; }

    bool EnsureMeanStress { get; set; }

    void ChangeNationalAnnex(StandardAnnexEnum annex);
}
