/*
 * Straight line kept in the general form A·x + B·y + C = 0 that also exposes slope and intercept.
 * The slope constructor stores slope m and intercept p as −m·x + y − p = 0, and the other derives
 * slope and intercept from A, B and C.
 */
namespace ScageBusinessLibrary.Results.Circular;

public class Line
{
    public Line(double slope, double ordinateAtOrigin)
    {
        Slope = slope;
        OrdinateAtOrigin = ordinateAtOrigin;

        A = -Slope;
        B = 1.0;
        C = -OrdinateAtOrigin;
    }

    public Line(double a, double b, double c)
    {
        A = a;
        B = b;
        C = c;

        // A vertical line (B = 0) gets infinite slope and intercept. With A and B both 0, both
        // become 0.
        if (!B.Equals(0.0))
        {
            Slope = -A / B;
            OrdinateAtOrigin = -C / B;
        }
        else
        {
            if (!A.Equals(0.0))
            {
                Slope = double.PositiveInfinity;
                OrdinateAtOrigin = double.PositiveInfinity;
            }
            else
            {
                Slope = 0.0;
                OrdinateAtOrigin = 0.0;
            }
        }
    }

    public double Slope { get; }

    public double OrdinateAtOrigin { get; }

    public double A { get; }
    public double B { get; }
    public double C { get; }
    public Point2D? PointOnCircle { get; set; }

    public double GetYFromX(double x)
    {
        return -(A * x + C) / B;
    }

    public double GetXFromY(double y)
    {
        return !Math.Abs(A).Equals(0.0) ? -(B * y + C) / A : OrdinateAtOrigin <= 0.0 ? double.PositiveInfinity : double.NegativeInfinity;
    }

    /// <summary>
    /// Signed distance, positive where A·x + B·y + C &gt; 0. Example: slope 1, intercept 0 gives A
    /// = −1, B = 1, so point (0, 1) is +0.707 away.
    /// </summary>
    public double GetDistanceFromPoint(double x, double y, bool absoluteValue = false)
    {
        if (A == 0.0 && B == 0.0 || double.IsNaN(A) && double.IsNaN(B))
        {
            return 0.0;
        }

        double results = (A * x + B * y + C) / Math.Sqrt(Math.Pow(A, 2.0) + Math.Pow(B, 2.0));

        if (absoluteValue)
        {
            results = Math.Abs(results);
        }

        return results;
    }
}
