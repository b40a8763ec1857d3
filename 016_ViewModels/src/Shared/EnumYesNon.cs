/*
 * Defines a two-member enumeration for a yes or no choice.
 */
namespace ViewModels.Shared;

public enum EnumYesNon
{
    /// <summary>
    /// Yes gets the implicit value 0, so default(EnumYesNon) is Yes.
    /// </summary>
    Yes,
    No
}
