/*
 * Buckling with bending and axial check: read-only criteria, criterion 3 sides, NcrProduct,
 * QuotientOnN and Show flags for displayed lines; Ncr, IsNedLessThanNcrRd, AlphaCte, LambdaBar,
 * Phi and Xi are settable.
 */
namespace ScageBusinessLibrary.SheetPile.Results;
public interface IResultsBucklingBendingAxial : IResults
{
    bool ComparisonOnN { get; }
    bool Criterion1 { get; }
    bool Criterion2 { get; }
    bool Criterion3 { get; }
    double Criterion3LeftSide { get; }
    double Criterion3RightSide { get; }
    double NcrProduct { get; }
    double QuotientOnN { get; }
    bool ShowCriterion2 { get; }
    bool ShowCriterion3 { get; }
    bool ShowCriterion3Full { get; }
    bool ShowCriterion3MEd { get; }
    bool ShowCriterion3NEd { get; }

    double Ncr { get; set; }
    bool IsNedLessThanNcrRd { get; set; }
    double AlphaCte { get; set; }
    double LambdaBar { get; set; }
    double Phi { get; set; }
    double Xi { get; set; }
}
