/*
 * Base parameters: pile number plus SLS and ULS situations, extended by ICircularDesignParameters.
 */
namespace ScageBusinessLibrary.Wall;
public interface IDesignParameters
{
    /// <summary>
    /// Pile Number
    /// </summary>
    int Number { get; set; }

    EnumSlsSituation SlsSituation { get; set; }

    EnumUlsSituation UlsSituation { get; set; }
}
