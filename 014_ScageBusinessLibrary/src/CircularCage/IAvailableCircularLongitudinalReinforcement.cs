/*
 * Pairs circular longitudinal bars with nested lists of available section ratios.
 */
namespace ScageBusinessLibrary.CircularCage;

public interface IAvailableCircularLongitudinalReinforcement
{
    List<ICircularLongitudinalBar> CircularLongitudinalBars { get; set; }
    List<List<double>> AvailableSectionRatio { get; set; }
}
