/*
 * Computes minimum reinforcement areas for a rectangular section from its geometry, concrete and
 * steel strengths, and the top and bottom steel positions. The constructor only stores the four
 * inputs. Calculate reads them on each call and fills a result with the bottom and top
 * longitudinal minimums and the transversal minimum.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace ViewModels.Shared.MinimumSteelSection;

public class DesignRectangularSectionMinimumSteelSection
{
    private readonly IRectangularSectionGeometry _rectangularSection;
    private readonly IConcreteDesign _concreteDesign;
    private readonly ISteelDesign _steelDesign;
    private readonly ISteelPositions _steelPosition;
    public DesignRectangularSectionMinimumSteelSection(
        IRectangularSectionGeometry rectangularSectionGeometry, 
        IConcreteDesign concreteDesign,
        ISteelDesign steelDesign,
        ISteelPositions steelPosition)
    {
        _rectangularSection = rectangularSectionGeometry;
        _concreteDesign = concreteDesign;
        _steelDesign = steelDesign;
        _steelPosition = steelPosition;
    }

    public DesignRectangularSectionMinimumSteelSectionResults Calculate()
    {
        return new DesignRectangularSectionMinimumSteelSectionResults()
        {
            AsLongitudinalMinimumBottom = MinimumLongitudinalSteelSection(_steelPosition.Dbottom),
            AsLongitudinalMinimumTop = MinimumLongitudinalSteelSection(_steelPosition.Dtop),
            AsTransversalMinimum = MinimumTransversalSteelSection()
        };
    }

    /// <summary>
    /// Returns the larger of 0.26·Fctm/Fyk·Width·(Thickness − position) and 0.0013·Width·(Thickness
    /// − position), in square meters. For example, Fctm 2.9 MPa, Fyk 500 MPa, Width 1 m, Thickness
    /// 0.2 m and position 0.05 m give 0.0002262 m² against 0.000195 m², so the result is 0.0002262
    /// m².
    /// </summary>
    public Area MinimumLongitudinalSteelSection(Length steelPosition) 
    {
        var term1 = Area.FromSquareMeters(
            0.26  * _concreteDesign.Fctm.Megapascals / _steelDesign.Fyk.Megapascals *
            _rectangularSection.Width.Meters *
            (_rectangularSection.Thickness.Meters - steelPosition.Meters));

        var term2 = Area.FromSquareMeters(
            0.0013 * 
            _rectangularSection.Width.Meters *
            (_rectangularSection.Thickness.Meters - steelPosition.Meters));

        return Area.FromSquareMeters(Math.Max(term1.SquareMeters, term2.SquareMeters));
    }

    public Area MinimumTransversalSteelSection()
    {
        // Computes 0.08·√Fck/Fyk·Width, with strengths in megapascals and width in meters. For
        // example, Fck 25 MPa, Fyk 500 MPa and Width 1 m give 0.0008.
        return Area.FromSquareMeters(
            0.08 * Math.Sqrt(_concreteDesign.Fck.Megapascals) / _steelDesign.Fyk.Megapascals *
             _rectangularSection.Width.Meters);
    }
}
