namespace ScageBusinessLibrary.Results.Circular;

/// <summary>
/// Torsor applied to a circular section: axial force, bending moments and shear forces about
/// both axes, with their resultants.
/// </summary>
public interface IAppliedTorsor
{
    Force N { get; }
    Torque Mx { get; }
    Torque My { get; }
    Force Vx { get; }
    Force Vy { get; }
    EnumFlexionMode FlexionMode { get; }

    /// <summary>
    /// √(Mx² + My²)
    /// </summary>
    Torque Mres { get; }

    /// <summary>
    /// √(Vx² + Vy²)
    /// </summary>
    Force Vres { get; }

    /// <summary>
    /// Point where N alone gives the moments: x = My / N, y = Mx / N; the centre when N is zero.
    /// </summary>
    Point2D PointLoad { get; }
}

public class AppliedTorsor : IAppliedTorsor
{
    /// <param name="isMxInversed">not kept: no caller reads it</param>
    /// <param name="isMyInversed">not kept: no caller reads it</param>
    public AppliedTorsor(Force n, Torque mx, Torque my, Force vx, Force vy, EnumFlexionMode flexionMode, bool isMxInversed, bool isMyInversed)
    {
        N = n;
        Mx = mx;
        My = my;
        Vx = vx;
        Vy = vy;
        FlexionMode = flexionMode;
    }

    public Force N { get; }
    public Torque Mx { get; }
    public Torque My { get; }
    public Force Vx { get; }
    public Force Vy { get; }
    public EnumFlexionMode FlexionMode { get; }

    public Torque Mres => Torque.FromMeganewtonMeters(Math.Sqrt(Math.Pow(Mx.MeganewtonMeters, 2) + Math.Pow(My.MeganewtonMeters, 2)));

    public Force Vres => Force.FromMeganewtons(Math.Sqrt(Math.Pow(Vx.Meganewtons, 2) + Math.Pow(Vy.Meganewtons, 2)));

    public Point2D PointLoad => N.Meganewtons == 0
        ? new Point2D(Length.Zero, Length.Zero)
        : new Point2D(Length.FromMeters(My.MeganewtonMeters / N.Meganewtons), Length.FromMeters(Mx.MeganewtonMeters / N.Meganewtons));
}
