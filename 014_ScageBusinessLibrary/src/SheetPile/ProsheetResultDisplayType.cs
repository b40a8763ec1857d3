/*
 * Results as graph, table or details; Graph is the zero default.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum ProsheetResultDisplayType
{
    Graph,
    Table,
    Details
}
