/*
 * Named scale contract exposing Min, Max, ThickStep, an X margin, ActualMin and ActualMax.
 */
namespace SydeNo.InteractiveDrawing.Utils;

public interface IScale
{
    string Name { get; }
    double Min { get; }
    double Max { get; }
    double ThickStep { get; }
    double GetXMargin();
    double ActualMin { get; }
    double ActualMax { get; }
}
