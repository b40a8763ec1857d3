using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using UnitsNet;
using ViewModels.Shared;

namespace Tests.ViewModels;

/// <summary>
/// View-model logic under the cage screens that needs no WPF: the clone service, the needed-steel
/// check of the cage charts. (The observable models build 011 ObservableProperty, an UndoableDataVm,
/// so they need WPF and are not run here.)
/// </summary>
public class CageTests
{
    /// <summary>
    /// Job 13: a cage element is copied through its file form into the element the factory makes.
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
    /// Job 12: the cage results chart marks a level in error where the steel the cage gives,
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
}
