using DalveNo.DiagramManager;
using UnitsNet;

namespace Tests.DalveNoDiagramManager;

/// <summary>
/// Envelopes of diagrams along the level (016 graph services) and common levels for several
/// diagrams (004 CircularUniformPhaseService), with values worked out by hand.
/// </summary>
public class DiagramServicesTests
{
    private class Point : IDiagramEntry
    {
        public Point(double z, double value) { Z = z; Value = value; }
        public double Z { get; }
        public double Value { get; set; } = double.NaN;
        public double GetZ() => Z;
    }

    private class Diagram : IDiagram<Point>
    {
        private readonly List<Point> _points;
        public Diagram(params (double z, double v)[] points) => _points = points.Select(p => new Point(p.z, p.v)).ToList();
        public List<Point> GetValues() => _points;
    }

    private class UniformService : UniformDiagramService<Point>
    {
        protected override Point CreateLine(Length level) => new(level.Meters, double.NaN);
        protected override void SetValues(Point resLoad, Point refLoad) => resLoad.Value = refLoad.Value;
        protected override void SetInterpolatedValues(Point load1, Point load2, Point resLoad)
            => resLoad.Value = CalculationTools2D.GetInterpolatedValue(resLoad.Z, load1.Z, load1.Value, load2.Z, load2.Value);
        protected override bool IsExtremum(List<Point> loadList, int index)
            => index > 0 && index < loadList.Count - 1
               && loadList[index].Value > loadList[index - 1].Value && loadList[index].Value > loadList[index + 1].Value;
    }

    [Fact]
    public void BoundaryDiagram_AddsTheCrossingLevel_AndKeepsTheLargestValue()
    {
        // Two straight diagrams from z 2 to z 0 that cross at z 1 (value 1 there).
        var diagrams = new List<Diagram> { new((2, 0), (0, 2)), new((2, 2), (0, 0)) };

        var result = new BoundaryDiagramService<Diagram, Point>(diagrams, (d, p) => p.Value).Calculate();

        Assert.Equal(new[] { 2d, 1d, 0d }, result.Select(r => r.Z));
        Assert.Equal(new[] { 2d, 1d, 2d }, result.Select(r => r.XPos));
        // With one accessor the negative side keeps its seed 0.
        Assert.All(result, r => Assert.Equal(0, r.XNeg));
    }

    [Fact]
    public void BoundaryDiagram_KeepsTheLowestLevel_WhenCrossingsOutnumberTheVertices()
    {
        // A stays at 2 from z 4 to z 0, B zigzags between 0 and 4: four crossings at 3.5, 2.5,
        // 1.5 and 0.5, nine levels in all for seven vertices.
        var diagrams = new List<Diagram> { new((4, 2), (0, 2)), new((4, 0), (3, 4), (2, 0), (1, 4), (0, 0)) };

        var result = new BoundaryDiagramService<Diagram, Point>(diagrams, (d, p) => p.Value).Calculate();

        Assert.Equal(new[] { 4, 3.5, 3, 2.5, 2, 1.5, 1, 0.5, 0 }, result.Select(r => r.Z));
    }

    [Fact]
    public void BoundaryDiagram_GoesOnBelowTheEndOfAShorterDiagram()
    {
        // A ends at z 1, B goes on down to z 0.
        var diagrams = new List<Diagram> { new((2, 1), (1, 1)), new((2, 0), (0, 0)) };

        var result = new BoundaryDiagramService<Diagram, Point>(diagrams, (d, p) => p.Value).Calculate();

        Assert.Equal(new[] { 2d, 1d, 0d }, result.Select(r => r.Z));
    }

    [Fact]
    public void BoundaryDiagram_SplitsPositiveAndNegativeValues()
    {
        // Same levels, no crossing: the envelope takes the max of the positive and the min of the
        // negative accessor at each level.
        var diagrams = new List<Diagram> { new((1, -3), (0, 1)), new((1, -1), (0, 4)) };

        var result = new BoundaryDiagramService<Diagram, Point>(diagrams,
            (d, p) => Math.Max(p.Value, 0), (d, p) => Math.Min(p.Value, 0)).Calculate();

        Assert.Equal(new[] { 1d, 0d }, result.Select(r => r.Z));
        Assert.Equal(new[] { 0d, 4d }, result.Select(r => r.XPos));
        Assert.Equal(new[] { -3d, 0d }, result.Select(r => r.XNeg));
    }

    [Fact]
    public void UniformDiagrams_ShareSteppedLevelsAndExtremumLevels()
    {
        // A: 0 at z 10 to 10 at z 0. B: a peak of 5 at z 5.
        var a = new List<Point> { new(10, 0), new(0, 10) };
        var b = new List<Point> { new(10, 0), new(5, 5), new(0, 0) };

        var result = new UniformService().GetUniformDiagrams(new List<List<Point>> { a, b }, Length.FromMeters(4), out var error);

        Assert.Equal("", error);
        // 10 m in steps of at most 4 m: 3 steps of 3.333 m, plus B's peak level 5.
        var levels = new[] { 10, 6.667, 5, 3.333, 0 };
        Assert.All(result, d => Assert.Equal(levels, d.Select(p => p.Z)));
        Assert.Equal(new[] { 0, 3.333, 5, 6.667, 10 }, result[0].Select(p => Math.Round(p.Value, 3)));
        Assert.Equal(new[] { 0, 3.333, 5, 3.333, 0 }, result[1].Select(p => Math.Round(p.Value, 3)));
    }

    [Fact]
    public void UniformDiagrams_WithoutHeightGiveAnError()
    {
        var flat = new List<List<Point>> { new() { new(1, 0), new(1, 2) }, new() { new(1, 3), new(1, 4) } };

        var result = new UniformService().GetUniformDiagrams(flat, Length.FromMeters(1), out var error);

        Assert.Empty(result);
        Assert.Equal("CalculationStepNotDefined", error);
    }
}
