using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ScageBusinessLibrary.RectangularCage;
using SydeNo.ModelUtils;

namespace ViewModels.ViewModel.Listing.RectangularCage;

/// <summary>
/// Implementation du ViewModel pour les ElementListing.
/// </summary>
public class RectangularElementListingViewModel
    : ElementListingViewModel<IRectangularCageElement, IRectangularLongitudinalBar,
        IRectangularTransversalZone>, IRectangularElementListingViewModel
{
    /// <summary>
    /// Compteur de Hoop
    /// </summary>
    private readonly Dictionary<string, Counter<IHoop>> _hoops;

    /// <summary>
    /// Compteur de Stirrup
    /// </summary>
    private readonly Dictionary<string, Counter<IStirrup>> _stirrups;

    /// <summary>
    /// Compteur de CrossTie
    /// </summary>
    private readonly Dictionary<string, Counter<ICrossTie>> _crossTies;

    /// <summary>
    /// The number is the element's one-based position among its parent cage's elements, so it
    /// shifts when elements are reordered or removed.
    /// </summary>
    public override string ListingTitle => $"{SydeNo.Localisation.LocalizationProvider.Get("Element")} {_element.ParentRectangularCage.CageElementItems.IndexOf(_element) + 1}";

    /// <summary>
    /// Initialise une nouvelle instance de RectangularElementListingViewModel
    /// </summary>
    public RectangularElementListingViewModel(IRectangularCageElement element, EnumUnitSystem unitSystem)
        : base(element, unitSystem)
    {
        // Parcours les lignes de LongitudinalBar
        _element.GetLongitudinalBarItems().ForEach(n =>
        {
            // Line numbers take the form "element.n" and are derived from Lines.Count, so
            // longitudinal bars are numbered first and transversal lines continue the same
            // sequence.
            Lines.Add(new RectangularBarElementListingLine(n, $"{_element.Number}.{Lines.Count + 1}", unitSystem));
        });

        // These dictionaries merge identical shapes across all zones into one schedule line each,
        // so every shape is counted once with a summed quantity.
        _hoops = new Dictionary<string, Counter<IHoop>>();
        _stirrups = new Dictionary<string, Counter<IStirrup>>();
        _crossTies = new Dictionary<string, Counter<ICrossTie>>();

        // Parcours les lignes de Cadre
        _element.GetTransversalZoneItems().ForEach(n =>
        {
            // Parcourir les cadres sur-joins
            n.OverlappingHoopItems.ForEach(h => { HandleHoop(h, n); });

            // Parcourir les cadres
            n.HoopItems.ForEach(h => { HandleHoop(h, n); });

            // Parcourir les etriers
            n.StirrupItems.ForEach(s => { HandleStirrup(s, n); });

            // Parcourir les epingles
            n.CrossTieItems.ForEach(crossTie => { HandleCrossTie(crossTie, n); });
        });

        // Ajouter les lignes de Hoop a la liste
        _hoops.ForEach(n =>
        {
            // Hoops are added before stirrups and cross ties, which fixes their order and
            // numbering in the listing.
            Lines.Add(new HoopElementListingLine(n.Value.Item, n.Value.Count,
                $"{_element.Number}.{Lines.Count + 1}", unitSystem));
        });

        // Ajouter les lignes de Stirrup a la liste
        _stirrups.ForEach(n =>
        {
            Lines.Add(new StirrupElementListingLine(n.Value.Item, n.Value.Count,
                $"{_element.Number}.{Lines.Count + 1}", unitSystem));
        });


        // Ajouter les lignes de CrossTie a la liste
        _crossTies.ForEach(n =>
        {
            Lines.Add(new CrossTieElementListingLine(n.Value.Item, n.Value.Count,
                $"{_element.Number}.{Lines.Count + 1}", unitSystem));
        });
    }

    /// <summary>
    /// Gère l'ajout ou la mise à jour d'une forme de cadre transversal dans la collection interne de cadres.
    /// </summary>
    /// <param name="item">L'élément de cadre transversal</param>
    /// <param name="zone">La zone transversale associée.</param>
    private void HandleHoop(IHoop item, IRectangularTransversalZone zone)
    {
        // Two hoops share a line when bar type name, folding name and axial width and height
        // rounded to the millimetre all match. For example, 599.6 mm and 600.4 mm both round to
        // 600 and merge. The parts are joined without separators, so different combinations can
        // produce the same key.
        var key = $"{item.BarType.Name}{item.Folding?.Name ?? ""}{Math.Round(item.GetAxialWidth().Millimeters)}{Math.Round(item.GetAxialHeight().Millimeters)}";

        // The first hoop seen for a key is the one kept, so the other merged hoops never supply
        // the line's lengths or mass.
        if (_hoops.ContainsKey(key))
        {
            // Each transversal level of the zone holds one copy of the shape. A hoop listed twice
            // in one zone, or in two zones, adds that zone's level count each time.
            _hoops[key].Count += zone.GetTransversalLevels().Count;
        }
        else
        {
            _hoops.Add(key, new Counter<IHoop>(item) { Count = zone.GetTransversalLevels().Count });
        }
    }

    /// <summary>
    /// Gère l'ajout ou la mise à jour d'un étrier transversal dans la collection interne d'étriers.
    /// </summary>
    /// <param name="item">L'élément d'étrier transversal.</param>
    /// <param name="zone">La zone transversale associée.</param>
    private void HandleStirrup(IStirrup item, IRectangularTransversalZone zone)
    {
        // Stirrups are keyed on bar type, folding and rounded axial width and height, so stirrups
        // that differ in either dimension fall on separate lines.
        var key = $"{item.BarType.Name}{item.Folding?.Name ?? ""}{Math.Round(item.GetAxialWidth().Millimeters)}{Math.Round(item.GetAxialHeight().Millimeters)}";

        if (_stirrups.ContainsKey(key))
        {
            _stirrups[key].Count += zone.GetTransversalLevels().Count;
        }
        else
        {
            _stirrups.Add(key, new Counter<IStirrup>(item) { Count = zone.GetTransversalLevels().Count });
        }
    }

    /// <summary>
    /// Gère l'ajout ou la mise à jour d'une épingle de cadre transversal dans la collection interne d'épingles.
    /// </summary>
    /// <param name="item">L'élément d'épingle de cadre transversal.</param>
    /// <param name="zone">La zone transversale associée.</param>
    private void HandleCrossTie(ICrossTie item, IRectangularTransversalZone zone)
    {
        // Cross ties are keyed on bar type, folding and rounded axial
        // height.
        var key = $"{item.BarType.Name}{item.Folding?.Name ?? ""}{Math.Round(item.GetAxialHeight().Millimeters)}";

        if (_crossTies.ContainsKey(key))
        {
            _crossTies[key].Count += zone.GetTransversalLevels().Count;
        }
        else
        {
            _crossTies.Add(key, new Counter<ICrossTie>(item) { Count = zone.GetTransversalLevels().Count });
        }
    }
}
