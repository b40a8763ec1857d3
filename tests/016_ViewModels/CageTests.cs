using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using UnitsNet;
using ScageBusinessLibrary.SharedCage;
using ViewModels.Shared;
using ViewModels.ViewModel.Listing.CircularCage;
using ViewModels.ViewModel.Listing.RectangularCage;

namespace Tests.ViewModels;

/// <summary>
/// View-model logic under the cage screens that needs no WPF: the clone service, the needed-steel
/// check of the cage charts. (The observable models build 011 ObservableProperty, an UndoableDataVm,
/// so they need WPF and are not run here.)
/// </summary>
public class CageTests
{
    /// <summary>
    /// A cage element is copied through its file form into the element the factory makes.
    /// </summary>
    [Fact]
    public void CloneCopiesACageElementIntoANewOne()
    {
        Tests.Providers.ProvidersLocator.Install();
        var cage = new CircularCage(new CircularSectionGeometry { Diameter = Length.FromMeters(1) });
        var element = new CircularCageElement(cage) { Number = 3, Ztop = Length.FromMeters(-1), Zbottom = Length.FromMeters(-9) };

        var clone = CloneService.Clone<ICircularCageElement>(element, () => new CircularCageElement(cage));

        Assert.NotSame(element, clone);
        Assert.Same(cage, clone.ParentCircularCage);
        Assert.Equal((3, -1d, -9d), (clone.Number, clone.Ztop.Meters, clone.Zbottom.Meters));
    }

    /// <summary>
    /// The cage results chart marks a level in error where the steel the cage gives,
    /// interpolated between its levels, is below the needed steel, and where the cage gives none.
    /// </summary>
    [Fact]
    public void NeededSteelAboveTheCageSteelIsAnError()
    {
        var available = new List<Tuple<Length, Area>>
        {
            new(Length.FromMeters(0), Area.FromSquareCentimeters(10)),
            new(Length.FromMeters(-4), Area.FromSquareCentimeters(20)),
        };

        Assert.False(RectangularGraphGenerationService.IsAsInError(available, 14, -2));
        Assert.True(RectangularGraphGenerationService.IsAsInError(available, 16, -2));
        Assert.True(RectangularGraphGenerationService.IsAsInError(available, 1, -5));
    }

    /// <summary>
    /// The circular cage listing's steel total counts every ring of every level, as the
    /// cage's own mass does.
    /// </summary>
    [Fact]
    public void CircularListingTotalCountsEveryRing()
    {
        var cage = new CircularCage(new CircularSectionGeometry { Diameter = Length.FromMeters(1) });
        var element = new CircularCageElement(cage) { Ztop = Length.FromMeters(10), Zbottom = Length.Zero };
        cage.AddCageElement(element);
        var barType = new BarType("HA10", "HA", Length.FromMillimeters(10), Length.FromMillimeters(12), Length.FromMillimeters(40),
            Area.FromSquareCentimeters(0.785), Mass.FromKilograms(0.617));
        element.AddTransversalZone(new CircularTransversalZone(element, new Ring(cage, new RingFolding("R", Length.FromMeters(0.3), Length.FromMillimeters(40)), barType))
        {
            Ztop = Length.FromMeters(10),
            Spacing = Length.FromMeters(0.5),
            NumberOfBars = 2
        });

        var total = Assert.Single(new CircularBarTotalSynthesis(cage, global::SydeNo.ModelUtils.EnumUnitSystem.Metric).BarSynthesis);
        Assert.Equal(cage.GetTransversalBarsMass().Kilograms, total.TotalMass.Kilograms, 9);
    }

    /// <summary>
    /// A stirrup or a ring with no bar type is listed with a dash in its diameter column, as in its
    /// type and name columns.
    /// </summary>
    [Fact]
    public void StirrupListingWithoutBarTypeShowsADashDiameter()
    {
        var line = new StirrupElementListingLine(new global::ScageBusinessLibrary.RectangularCage.Stirrup(null, null, null), 1, "1.1",
            global::SydeNo.ModelUtils.EnumUnitSystem.Metric);
        var ring = new RingElementListingLine(new Ring(null, null, null), 1, "1.2", global::SydeNo.ModelUtils.EnumUnitSystem.Metric);

        Assert.Equal(("–", "–", "–"), (line.Type, line.Name, line.Diameter));
        Assert.Equal(("–", "–", "–"), (ring.Type, ring.Name, ring.Diameter));
    }
}
