using UnitsNet;

namespace ScageBusinessLibrary.Wall;

/// <summary>
/// Derived from <see cref="ISteel"/>, use for design purpose.
/// Because the design of the wall will change the properties of the steel all value is defined as readonly, to not be modify directly.
/// </summary>
public interface ISteelDesign
{
    /// <summary>
    /// All members are read-only so design values can only change through the wall design, not by
    /// callers.
    /// </summary>
    Pressure Fyk { get; }

    double GammaS { get; }

    /// <summary>
    /// Design yield strength, typically Fyk divided by GammaS.
    /// </summary>
    Pressure Fyd { get; }

    Pressure Es { get; }

    /// <summary>
    /// Yield strain at the end of the elastic branch, typically Fyd divided by Es.
    /// </summary>
    double EpsilonE { get; }

    double EpsilonUk { get; }

    double EpsilonUd { get; }

    double EpsilonUs { get; }

    /// <summary>
    /// Modular ratio between steel and concrete stiffness, used in service limit state stress
    /// checks.
    /// </summary>
    double AlphaE { get; }

    EnumSteelBranch Branch { get; }

    EnumSteelClass Class { get; }

    /// <summary>
    /// Gets the compression steel stress sigma, used in the sls calculation.
    /// Doesn't have to be a security vector.
    /// </summary>
    /// <param name="epsilon">
    /// The strain.
    /// </param>
    /// <returns>The stress associated to the strain epsilon.</returns>
    Pressure Sigma(double epsilon);
}
