using ScageBusinessLibrary.Shared;
using UnitsNet;

namespace ScageBusinessLibrary.Wall;

/// <summary>
/// Steel input properties as entered by the user; ISteelDesign holds the design values derived from
/// them.
/// </summary>
public interface ISteel
{
    /// <summary>
    /// Steel characteristic elasticity limit.
    /// </summary>
    Pressure Fyk { get; set; }

    /// <summary>
    /// Steel modulus of elasticity.
    /// </summary>
    Pressure Es { get; set; }

    /// <summary>
    /// Ultimate steel strain.
    /// </summary>
    public double EpsilonUd { get; }

    /// <summary>
    /// Ultimate strain / steel design strain.
    /// </summary>
    double EpsilonUdEpsilonUk { get; set; }

    /// <summary>
    /// Steel class.
    /// </summary>
    EnumSteelClass Class { get; set; }

    /// <summary>
    /// Steel behaviour branch.
    /// </summary>
    EnumSteelBranch Branch { get; set; }

    /// <summary>
    /// Characteristic ultimate strain; only readable, so set it through class and annex rather than
    /// directly.
    /// </summary>
    double EpsilonUk { get; }

    /// <summary>
    /// Switches to the given national annex; values depending on the annex may change.
    /// </summary>
    void ChangeNationalAnnex(StandardAnnexEnum annex);
}
