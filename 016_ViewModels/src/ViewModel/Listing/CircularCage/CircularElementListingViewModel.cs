/*
 * Builds the listing lines of one circular cage element. Each longitudinal bar group adds one line
 * per distinct bar type, then each transversal zone adds one ring line. Line numbers are the
 * element number, a dot and the line's position.
 */
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.SharedCage;
using System.Linq;
using ScageBusinessLibrary;
using Providers.DataFormater;
using SydeNo.Localisation;
using SydeNo.InteractiveDrawing;
using SydeNo.InteractiveDrawing.Utils;
using UnitsNet;
using Unity;
using SydeNo.ModelUtils;

namespace ViewModels.ViewModel.Listing.CircularCage; 

public class
    CircularElementListingViewModel :
        ElementListingViewModel<ICircularCageElement, ICircularLongitudinalBar, ICircularTransversalZone>,
        ICircularElementListingViewModel
{
    public CircularElementListingViewModel(ICircularCageElement element, EnumUnitSystem unitSystem)
        : base(element, unitSystem)
    {
        _element.GetLongitudinalBarItems().ForEach(n => { HandleLongitudinalBars(n); });
        _element.GetTransversalZoneItems().ForEach(n => { HandleRing(n.Ring, n); });
    }

    private void HandleLongitudinalBars(ICircularLongitudinalBar item)
    {
        // Bars are grouped by bar type name and the first of each group is kept. Three bars of two
        // types give two lines.
        foreach (var bar in item.BarItems.GroupBy(x => x.BarType.Name).Select(y => y.First()))
        {
            // Lines.Count + 1 keeps numbering across bars and rings: element 3 gives 3.1 and 3.2
            // for bars, then 3.3 for the first ring.
            Lines.Add(new CircularBarElementListingLine(item, bar.BarType, $"{_element.Number}.{Lines.Count + 1}", _unitSystem));
        }
    }

    private void HandleRing(IRing item, ICircularTransversalZone zone)
    {
        // The ring count is levels times NumberOfBars, the same count the bar total synthesis
        // uses.
        Lines.Add(new RingElementListingLine(item, zone.GetTransversalLevels().Count * zone.NumberOfBars, $"{_element.Number}.{Lines.Count + 1}", _unitSystem));
    }

    /// <summary>
    /// The title uses the element's 1-based position in its parent cage, not its Number.
    /// </summary>
    public override string ListingTitle =>
        $"{LocalizationProvider.Get("Element")} {_element.ParentCircularCage.CageElementItems.IndexOf(_element) + 1}";
}
