/*
 * Web shear buckling check: comparison flags and a quotient, display flags, and settable
 * LambdaBar, Fbv and VbRd.
 */
namespace ScageBusinessLibrary.SheetPile.Results;
public interface IResultsWebShearBuckling : IResults
{
    bool ComparisonOnV { get; }
    bool FirstComparaison { get; }
    double FirstQuotient { get; }
    bool ShowComparaisonOnV { get; }
    bool ShowRestOfCheck { get; }
    double LambdaBar {  get; set; }
    double Fbv { get; set; }
    double VbRd { get; set; }
}
