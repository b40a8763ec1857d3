/*
 * Registration states; integers differ from ModuleType, so map them by name.
 */
namespace ScageBusinessLibrary.SheetPile
{
    public enum RegisterToken
    {
        NoRegister,
        Durability,
        Prosheet,
        HzmAzStresses,
        Test
    }
}
