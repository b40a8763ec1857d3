/*
 * Immutable record of two intersecting positioned bars, their penetration (radius sum minus centre
 * distance) and the contact point between them.
 */
namespace ScageBusinessLibrary.RectangularCage;

public class BarOverlap
{
    public BarOverlap(PositionedBar first, PositionedBar second, UnitsNet.Length penetration, UnitsNet.Length contactX, UnitsNet.Length contactY)
    {
        First = first;
        Second = second;
        Penetration = penetration;
        ContactX = contactX;
        ContactY = contactY;
    }

    public PositionedBar First { get; }

    public PositionedBar Second { get; }

    public UnitsNet.Length Penetration { get; }

    public UnitsNet.Length ContactX { get; }

    public UnitsNet.Length ContactY { get; }
}
