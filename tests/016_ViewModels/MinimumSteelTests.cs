using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Wall;
using UnitsNet;
using ViewModels.Shared.MinimumSteelSection;

namespace Tests.ViewModels;

/// <summary>
/// The minimum steel lines of the steel-sections tab, As,min = max(0.26 fctm/fyk, 0.0013)·b·d
/// for each face with its own depth d, and 0.08 √fck/fyk·b transversally.
/// </summary>
public class MinimumSteelTests
{
    [Fact]
    public void MinimumSteelPerFaceAndTransversal()
    {
        var material = new WallMaterial(new Concrete(), new Steel());
        var section = new RectangularSectionGeometry { Width = Length.FromMeters(1), Thickness = Length.FromMeters(0.6) };
        var positions = new SteelPositions { Dbottom = Length.FromMeters(0.05), Dtop = Length.FromMeters(0.1) };
        var concrete = new ConcreteDesign(material.Concrete, material.ConcreteDesignParameters);

        var results = new DesignRectangularSectionMinimumSteelSection(section, concrete, new SteelDesign(material.Steel, 1.15, 15), positions).Calculate();
        var fctm = 0.3 * Math.Pow(30, 2 / 3.0);
        Assert.Equal(0.26 * fctm / 500 * 0.55 * 1e4, results.AsLongitudinalMinimumBottom.SquareCentimeters, 6);
        Assert.Equal(0.26 * fctm / 500 * 0.5 * 1e4, results.AsLongitudinalMinimumTop.SquareCentimeters, 6);
        Assert.Equal(0.08 * Math.Sqrt(30) / 500 * 1e4, results.AsTransversalMinimum.SquareCentimeters, 6);

        // A steel strong enough that 0.26 fctm/fyk falls below 0.0013.
        material.Steel.Fyk = Pressure.FromMegapascals(600);
        var strongSteel = new DesignRectangularSectionMinimumSteelSection(section, concrete, new SteelDesign(material.Steel, 1.15, 15), positions);
        Assert.Equal(0.0013 * 0.55 * 1e4, strongSteel.MinimumLongitudinalSteelSection(positions.Dbottom).SquareCentimeters, 6);
    }
}
