/*
 * Steel class A, B or C; A is zero, the default.
 */
namespace ScageBusinessLibrary.Wall
{
    public enum EnumSteelClass
    {
        A,
        B,
        C
    }

}
