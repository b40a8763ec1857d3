/*
 * Holds the chart data for one envelope: a bounds value plus one series collection per plotted
 * quantity, such as bending, shear, reinforcement areas, per-direction moments and shears,
 * mobilised stresses, combined values, steel and concrete stresses, circular SLS crack and axial
 * results. Every property starts with a fresh empty instance, so a reader gets a usable object
 * until a caller assigns another.
 */
using SydeNo.GraphWithTable.ViewModel;

namespace ViewModels.ViewModel.Shared.PhaseEnvelope;

public class EnvelopeGraphResult
{
    /// <summary>
    /// Gets a new SeriesBounds per instance; it is not shared between results.
    /// </summary>
    public SeriesBounds Bounds { get; set; } = new();

    public ISeriesCollection Bending { get; set; } = new SeriesCollection();
    public ISeriesCollection Shear { get; set; } = new SeriesCollection();
    public ISeriesCollection AsLong { get; set; } = new SeriesCollection();
    public ISeriesCollection AsTrans { get; set; } = new SeriesCollection();

    public ISeriesCollection BendingX { get; set; } = new SeriesCollection();
    public ISeriesCollection BendingY { get; set; } = new SeriesCollection();
    public ISeriesCollection ShearX { get; set; } = new SeriesCollection();
    public ISeriesCollection ShearY { get; set; } = new SeriesCollection();
    public ISeriesCollection TauFlexuralMobilised { get; set; } = new SeriesCollection();
    public ISeriesCollection MCombined { get; set; } = new SeriesCollection();
    public ISeriesCollection TauShearMobilised { get; set; } = new SeriesCollection();
    public ISeriesCollection VCombined { get; set; } = new SeriesCollection();
    public ISeriesCollection TensileSteelStress { get; set; } = new SeriesCollection();
    public ISeriesCollection ConcreteCompressiveStress { get; set; } = new SeriesCollection();
    public ISeriesCollection CircularSlsCrack { get; set; } = new SeriesCollection();

    /// <summary>
    /// Axial is initialised like every other series, so a result with no axial data still exposes
    /// an empty collection.
    /// </summary>
    public ISeriesCollection Axial { get; set; } = new SeriesCollection();
}
