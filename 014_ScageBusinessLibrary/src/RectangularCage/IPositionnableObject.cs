/*
 * A settable string PositionCode, extended by the longitudinal bar, hoop, stirrup and cross-tie
 * contracts.
 */
namespace ScageBusinessLibrary.RectangularCage
{
    public interface IPositionnableObject
    {
        string PositionCode { get; set; }
    }
}
