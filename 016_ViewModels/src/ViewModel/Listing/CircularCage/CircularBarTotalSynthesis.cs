using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Options;
using SydeNo.ModelUtils;
namespace ViewModels.ViewModel.Listing.CircularCage; 

/// <summary>
/// Totals bars and rings of every element of a circular cage, in the unit system given at
/// construction.
/// </summary>
internal class CircularBarTotalSynthesis
    : BarTotalSynthesis<ICircularCage, ICircularCageElement, ICircularLongitudinalBar, ICircularTransversalZone>,
      ICircularBarTotalSynthesis
{
    public CircularBarTotalSynthesis(ICircularCage cage, EnumUnitSystem unitSystem)
        : base(cage, unitSystem)
    {
    }

    protected override void HandleElement(ICircularCageElement obj)
    {
        obj.GetLongitudinalBarItems().ForEach(x =>
        {
            x.BarItems.ForEach(y =>
            {
                // Each longitudinal bar item counts once; rings below are weighted by their level
                // count.
                HandleSteelBarObject(y, 1);
            });
        });
        obj.GetTransversalZoneItems().ForEach(n =>
        {
            var howMuchFollowed = n.GetTransversalLevels().Count;
            // A ring is counted NumberOfBars times per transversal level of its zone, as in the
            // element listing lines, so a zone with 4 levels of 2 rings adds the ring eight times.
            HandleSteelBarObject(n.Ring, howMuchFollowed * n.NumberOfBars);
        });
    }
}
