/*
 * Feeds a rectangular cage's bars into the per-bar-type totals. Longitudinal bars count once, and
 * each transversal zone's overlapping hoops, hoops, stirrups and cross-ties count once per
 * transversal level in that zone.
 */
using ScageBusinessLibrary.RectangularCage;
using SydeNo.ModelUtils;

namespace ViewModels.ViewModel.Listing.RectangularCage;

public class RectangularBarTotalSynthesis(IRectangularCage cage, EnumUnitSystem unitSystem)
    : BarTotalSynthesis<IRectangularCage,IRectangularCageElement,IRectangularLongitudinalBar, IRectangularTransversalZone>(cage, unitSystem), IRectangularBarTotalSynthesis
{
    protected override void HandleElement(IRectangularCageElement obj)
    {
        obj.GetLongitudinalBarItems().ForEach(n =>
        {
            HandleSteelBarObject(n,1);
        });
        obj.GetTransversalZoneItems().ForEach(n =>
        {
            // Example: a zone with 10 levels and one hoop needing 1.6 m adds 16 m to that hoop's
            // bar type; a zone with no levels still creates the entry, with zero totals.
            var nbSections = n.GetTransversalLevels().Count;
            n.OverlappingHoopItems.ForEach(h =>
            {
                HandleSteelBarObject(h,nbSections);
            });
            n.HoopItems.ForEach(h =>
            {
                HandleSteelBarObject(h,nbSections);
            });
            n.StirrupItems.ForEach(s =>
            {
                HandleSteelBarObject(s,nbSections);
            });
            n.CrossTieItems.ForEach(c =>
            {
                HandleSteelBarObject(c,nbSections);
            });
        });
    }
}
