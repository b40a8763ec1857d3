/*
 * SLS situation: frequent or permanent; Frequent is the zero default.
 */
namespace ScageBusinessLibrary.Wall
{
    public enum EnumSlsSituation
    {
        Frequent,
        Permanent
    }
}
