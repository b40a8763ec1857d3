/*
 * Scaling state for a canvas: read-only margins and scale next to settable complementary margins,
 * canvas size, per-axis scales and a scaling margin.
 */
namespace SydeNo.InteractiveDrawing.Utils;

public interface IScalingParameters
{
    double Xmargin { get; }
    double ComplementaryXMargin { get; set; }

    double Ymargin { get; }
    double ComplementaryYMargin { get; set; }

    double Scale { get; }

    double CanvasWidth { get; set; }
    double CanvasHeight { get; set; }

    double XScale { get; set; }
    double YScale { get; set; }

    double ScalingMargin { get; set; }
}
