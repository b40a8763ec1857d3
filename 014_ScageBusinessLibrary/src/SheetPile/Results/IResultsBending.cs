/*
 * Bending check result with resistance McRd and a settable Wused.
 */
namespace ScageBusinessLibrary.SheetPile.Results;
public interface IResultsBending : IResults
{
    double McRd { get; }
    double Wused { get; set; }
}
