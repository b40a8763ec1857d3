/*
 * Groups the left, right and transversal steel areas of a section. The constructor creates all
 * three. Copy calls each one's own Copy without null checks, so none may have been set to null.
 */
namespace ScageBusinessLibrary.Results;

public class SteelSectionsSet : ISteelSectionsSet
{
    public SteelSectionsSet()
    {
        AsLeft = new SteelSection();
        AsRight = new SteelSection();
        AsTrans = new SteelSection();
    }

    public ISteelSection AsLeft { get; set; }

    public ISteelSection AsRight { get; set; }

    public ISteelSection AsTrans { get; set; }

    public ISteelSectionsSet Copy()
    {
        return new SteelSectionsSet()
        {
            AsLeft = AsLeft.Copy(),
            AsRight = AsRight.Copy(),
            AsTrans = AsTrans.Copy()
        };
    }
}
