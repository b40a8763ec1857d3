/*
 * Sf, Uf, Needed and Valid, inherited by every Results interface and ISteelSheetPileResults.
 */
namespace ScageBusinessLibrary.SheetPile;
public interface IResults
{
    double Sf { get; }
    double Uf { get; }
    bool Needed { get; }
    bool Valid { get; }
}
