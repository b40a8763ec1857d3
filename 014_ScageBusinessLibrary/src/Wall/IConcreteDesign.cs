using UnitsNet;

namespace ScageBusinessLibrary.Wall;
/// <summary>
/// Concrete design values worked out for one limit state.
/// </summary>
public interface IConcreteDesign : IFctdPair
{ 
    /// <summary>
    /// Concrete characteristic compressive strength
    /// </summary>
    Pressure Fck { get; }
    Pressure Fctm { get; }
    Pressure Fctk005 { get; }
    Pressure FckStar { get; }
    double Eta {  get; }
    double Lambda {  get; }
    double K1 { get; }

    /// <summary>
    /// Shears
    /// </summary>
    double K2 { get; }
    double K3 { get; }
    double CotgTheta { get; }
    /// <summary>
    /// When CompressionLimited is true, compressive stress is limited to Cmax.
    /// </summary>
    bool CompressionLimited { get; }

    /// <summary>
    /// Concrete compressive stress limit
    /// </summary>
    Pressure Cmax { get; }
    double EpsilonCu2 { get; }
    double EpsilonC2 { get; }
    double N { get; }

    /// <summary>
    /// SLS case
    /// </summary>
    Pressure SlsSigmaMeanAllowedFrequent { get; }

    Pressure SlsSigmaMaxAllowedFrequent { get; }
    Pressure SlsSigmaMaxAllowedQuasiPermanent { get; }

    /// <summary>
    /// ULS case
    /// </summary>
    Pressure UlsFcd { get; }
    Pressure UlsAccFcd { get; }
    Pressure Ecm { get; }
    bool EnsureMeanStress { get; }

    /// <summary>
    /// Design values that depend on the ULS situation.
    /// </summary>
    Pressure GetFcd(EnumUlsSituation situation);
    double GetGammaC(EnumUlsSituation situation);
    Pressure GetFcu(EnumUlsSituation situation);
}
