/*
 * Steel branch direction: inclined or horizontal; Inclined is the default zero.
 */
namespace ScageBusinessLibrary.Wall
{
    public enum EnumSteelBranch
    {
        Inclined,
        Horizontal
    }

}
