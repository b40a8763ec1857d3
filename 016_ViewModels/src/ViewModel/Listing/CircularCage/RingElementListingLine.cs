/*
 * Gives one listing row for a ring. The count is fixed at construction, while every other value is
 * read from the ring on each access and formatted in the chosen unit system.
 */
using ScageBusinessLibrary.CircularCage;
using Providers.DataFormater;
using SydeNo.Localisation;
using UnitsNet;
using System.Collections.ObjectModel;
using SydeNo.ModelUtils;

namespace ViewModels.ViewModel.Listing.CircularCage; 

public class RingElementListingLine : IElementListingLine
{
    private readonly IRing _ring;
    private readonly int _count;
    private readonly EnumUnitSystem _unitSystem;

    public RingElementListingLine(IRing ring, int count, string number, EnumUnitSystem unitSystem)
    {
        Number = number;
        _unitSystem = unitSystem;
        _ring = ring;
        _count = count;
    }

    public string Number { get; }

    public string Type =>
        _ring.BarType?.Type
        ?? "–";

    public string Name =>
        _ring.BarType?.Name
        ?? "–";

    public string ElementType => LocalizationProvider.Get("Ring");

    /// <summary>
    /// Like Type and Name, a ring with no bar type shows a dash.
    /// </summary>
    public string Diameter =>
        _ring.BarType?.NominalDiameter.Formater(EnumDataFormat.MilimeterLength).Get(_unitSystem)
        ?? "–";

    public string? Amount => _count.ToString();

    public string? Length =>
        _ring.GetTotalNeededBarLength().Formater(EnumDataFormat.MeterLength).Get(_unitSystem);

    /// <summary>
    /// A ring row has no dimensions.
    /// </summary>
    public ObservableCollection<string?>? Dimensions => null;

    /// <summary>
    /// A ring without folding shows an empty mandrel, not a dash.
    /// </summary>
    public string? Mandrel => _ring.Folding?.Mandrel.Formater(EnumDataFormat.MilimeterLength).Get(_unitSystem) ?? "";
    /// <summary>
    /// The needed length is multiplied by the count, so 2.5 m for eight rings gives 20 m.
    /// </summary>
    public string? TotalLength => (_ring.GetTotalNeededBarLength()*_count).Formater(EnumDataFormat.MeterLength).Get(_unitSystem);
    /// <summary>
    /// The pattern 0.# keeps at most one decimal, so 12.34 shows as 12.3.
    /// </summary>
    public string? TotalMass => (_ring.GetMass()*_count).Formater(EnumDataFormat.KilogramMass).Get(_unitSystem, "{0:0.#}");
}
