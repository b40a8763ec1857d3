/*
 * National standard choice for beta factors; France is the zero default.
 */
namespace ScageBusinessLibrary.SheetPileInputData
{
    public enum EnumBetaStandard
    {
        France,
        Belgium,
        Germany,
        GermanyEnglish,
        UnitedKingdom
    }
}
