/*
 * Five wall project layouts; CantileverWall is zero, the default value.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum ProsheetProjectType
{
    CantileverWall,
    AnchoredWall,
    ProppedWall,
    AnchorWall,
    HeadWallAndAnchorWall
}
