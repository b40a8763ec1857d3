/*
 * Four positions within a group: upper or lower, each left or right.
 */
namespace ScageBusinessLibrary.RectangularCage
{
    public enum EnumInGroupPosition
    {
        UpperLeft,
        UpperRight,
        LowerLeft,
        LowerRight,
    }
}
