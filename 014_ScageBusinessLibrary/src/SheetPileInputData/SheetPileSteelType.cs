/*
 * Steel production type: hot rolled, cold rolled or other.
 */
namespace ScageBusinessLibrary.SheetPileInputData
{
    public enum SheetPileSteelType
    {
        HotRolled,
        ColdRolled,
        Other
    }
}
