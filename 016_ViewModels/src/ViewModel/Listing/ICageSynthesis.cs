/*
 * Declares a read-only cage summary in which every value, including the three unit labels, is
 * exposed as a preformatted string.
 */
using ScageBusinessLibrary;

namespace ViewModels.ViewModel.Listing
{
    public interface ICageSynthesis
    {
        string TotalMass { get; }
        string AverageDiameter { get; }
        string SteelConcreteRatio { get; }
        string TransversalMassPercentage { get; }
        string LongitudinalMassPercentage { get; }
        string LengthUnit { get; }
        string MillimeterLengthUnit { get; }
        string MassUnit { get; }
    }
}
