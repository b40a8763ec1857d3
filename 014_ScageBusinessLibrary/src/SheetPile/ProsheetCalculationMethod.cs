/*
 * Classical or Eurocode calculation; Classical is zero, the default value.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum ProsheetCalculationMethod
{
    Classical,
    Eurocode
}
