/*
 * Gathers a concrete's design values behind one object by forwarding each read to the two objects
 * given at construction: stresses, factors and SLS/ULS limits come from the design parameters, and
 * the diagram shape values come from the concrete. Nothing is copied or cached, so later changes
 * to either object show on the next read. Ecm is the one value computed here, and GetFcu builds on
 * GetFcd, which picks the design strength for the ULS situation asked for.
 */
using System;
using UnitsNet;

namespace ScageBusinessLibrary.Wall;

/// <summary>
/// Design values of a concrete, read from its design parameters (lockable values: calculated or
/// set by the user) and from the concrete class.
/// </summary>
[Serializable]
public class ConcreteDesign : IConcreteDesign
{
    private readonly IConcrete _concrete;
    private readonly IConcreteDesignParameters _parameters;

    public ConcreteDesign(IConcrete concrete, IConcreteDesignParameters concreteDesignParameters)
    {
        // Both references are stored as given, with no null check, so a null only fails when a
        // property first reads it.
        _concrete = concrete;
        _parameters = concreteDesignParameters;
    }

    /// <summary>
    /// Fck is the parameters' lockable value, and Ecm below is built on this Fck, not on the
    /// concrete's own.
    /// </summary>
    public Pressure Fck => _parameters.Fck.Value;
    public Pressure Fctm => _parameters.Fctm.Value;
    public Pressure Fctk005 => _parameters.Fctk005.Value;
    public Pressure FckStar => _parameters.FckStar.Value;

    /// <summary>
    /// The diagram factors are read from the concrete object, not from the design parameters.
    /// </summary>
    public double Eta => _concrete.Eta;
    public double Lambda => _concrete.Lambda;
    public double EpsilonCu2 => _concrete.EpsilonCu2;
    public double EpsilonC2 => _concrete.EpsilonC2;
    public double N => _concrete.N;

    public double K1 => _parameters.K1;
    public double K2 => _parameters.K2;
    public double K3 => _parameters.K3;
    public double CotgTheta => _parameters.CotgTheta;
    public bool CompressionLimited => _parameters.CompressionLimited;
    public Pressure Cmax => _parameters.Cmax;
    public bool EnsureMeanStress => _parameters.EnsureMeanStress;

    public Pressure SlsSigmaMeanAllowedFrequent => _parameters.SlsSigmaMeanAllowedFrequent.Value;
    public Pressure SlsSigmaMaxAllowedFrequent => _parameters.SlsSigmaMaxAllowedFrequent.Value;
    public Pressure SlsSigmaMaxAllowedQuasiPermanent => _parameters.SlsSigmaMaxAllowedQuasiPermanent.Value;

    public Pressure UlsFcd => _parameters.UlsFcd.Value;
    public Pressure UlsAccFcd => _parameters.UlsAccFcd.Value;
    public Pressure UlsFctd => _parameters.UlsFctd.Value;
    public Pressure UlsAccFctd => _parameters.UlsAccFctd.Value;

    /// <summary>
    /// Secant modulus, EN 1992-1-1 Table 3.1: Ecm = 22 (fcm / 10)^0.3 GPa with fcm = fck + 8 MPa.
    /// For C30/37, about 32.8 GPa.
    /// </summary>
    public Pressure Ecm => Pressure.FromGigapascals(22 * Math.Pow((Fck.Megapascals + 8) / 10, 0.3));

    public Pressure GetFcd(EnumUlsSituation situation)
    {
        switch (situation)
        {
            case EnumUlsSituation.Accidental:
                return _parameters.UlsAccFcd.Value;
            case EnumUlsSituation.Seismic:
                return _parameters.UlsSeismicFcd.Value;
            // Any situation other than Accidental or Seismic falls here and gets UlsFcd.
            default:
                return _parameters.UlsFcd.Value;
        }
    }

    /// <summary>
    /// γc is looked up in the parameters' partial factors by situation, separately from the fcd
    /// values that GetFcd returns.
    /// </summary>
    public double GetGammaC(EnumUlsSituation situation) => _parameters.PartialFactors[situation].GammaC;

    /// <summary>
    /// Stress of the rectangular diagram, η fcd (EN 1992-1-1 3.1.7 (3)).
    /// </summary>
    public Pressure GetFcu(EnumUlsSituation situation) => Eta * GetFcd(situation);
}
