/*
 * Mutable point with three double coordinates, all set by the constructor and writable afterwards.
 */
namespace QuaviFen.Meshers.Models;

public class Point3D
{
    public double X
    {
        get; set;
    }

    public double Y
    {
        get; set;
    }

    public double Z
    {
        get; set;
    }

    public Point3D(double x, double y, double z)
    {
        X = x;
        Y = y;
        Z = z;
    }
}
