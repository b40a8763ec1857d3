/*
 * Four positive and negative sign pairings, returned by ICircularTorsor.CombinationMxMy.
 */
namespace ScageBusinessLibrary.Loads;

public enum EnumCombinationMxMy
{
    MxPosMyPos,
    MxPosMyNeg,
    MxNegMyPos,
    MxNegMyNeg
}
