/*
 * Three seismic behavior options: Open, Closed or Dry; Open is default.
 */
namespace ScageBusinessLibrary.SheetPile;
public enum SeismicBehaviorType
{
    Open,
    Closed,
    Dry
}
