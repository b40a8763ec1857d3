/*
 * Wraps a circular torsor with its SLS or ULS combination, pile name, and SLS and ULS situations
 * for preliminary design.
 */
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.Loads;

public interface ICircularTorsorPreliminaryDesign
{
    ICircularTorsor CircularTorsor { get; set; }
    EnumSlsUls Combination { get; set; }
    string PileName { get; set; }
    EnumSlsSituation SlsSituation { get; set; }
    EnumUlsSituation UlsSituation { get; set; }
    ICircularTorsorPreliminaryDesign GetClone();
}
