/*
 * Computes areas keyed by level, plus the available section and a bar's ratio at a given level.
 */
namespace ScageBusinessLibrary.CircularCage;

public interface ICircularLongitudinalBarDesign
{
    Dictionary<Length, Area> Calculate();
    Area GetAvailableSection(Length atZ);
    double RatioAvailableSection(Length atZ,IPositionedBarType bar);
}
