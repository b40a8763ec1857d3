/*
 * Whether the work width is taken as the cage or as a unit length.
 */
namespace ScageBusinessLibrary.Options;

public enum EnumWorkWidth
{
    Cage,
    UnitLength
}
