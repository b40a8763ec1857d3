/*
 * Left, right and transversal steel sections held together as one set.
 */
namespace ScageBusinessLibrary.Results
{
    public interface ISectionsSet
    {
        ISteelSection AsLeft { get; set; }

        ISteelSection AsRight { get; set; }

        ISteelSection AsTrans { get; set; }
    }
}
