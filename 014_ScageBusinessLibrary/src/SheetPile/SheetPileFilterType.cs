/*
 * Criteria for filtering sheet pile lists: validity, Tf, Tw or Ly.
 */
namespace ScageBusinessLibrary.SheetPile
{
    public enum SheetPileFilterType
    {
        Valid,
        Tf,
        Tw,
        Ly
    }
}
