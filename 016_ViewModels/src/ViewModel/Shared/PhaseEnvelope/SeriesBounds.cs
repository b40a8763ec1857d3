/*
 * Holds one lower and one upper bound per charted quantity as bare doubles, with no units
 * attached; every property has a public setter, so the bounds are updated in place as values are
 * folded in.
 */
namespace ViewModels.ViewModel.Shared.PhaseEnvelope;

/// <summary>
/// Extreme values of the series of one envelope result, used to frame the charts. Each bound
/// starts as NaN, so the first value folded in with NoNaNMin/NoNaNMax sets it.
/// </summary>
public class SeriesBounds
{
    /// <summary>
    /// Worked fold: MaxM starts at NaN, NoNaNMax(NaN, 12.5) gives 12.5, then NoNaNMax(12.5, 8)
    /// keeps 12.5. If only NaN is ever folded in, the bound stays NaN, so code reading these values
    /// can meet NaN for an empty series.
    /// </summary>
    public double MaxAsLong { get; set; } = double.NaN;
    public double MaxAsTrans { get; set; } = double.NaN;
    public double MaxCircularSlsCrack { get; set; } = double.NaN;
    public double MaxConcreteCompressiveStress { get; set; } = double.NaN;
    public double MaxM { get; set; } = double.NaN;
    public double MaxMCombined { get; set; } = double.NaN;
    public double MaxMx { get; set; } = double.NaN;
    public double MaxMy { get; set; } = double.NaN;
    public double MaxN { get; set; } = double.NaN;
    public double MaxTauFlexuralMobilised { get; set; } = double.NaN;
    public double MaxTauShearMobilised { get; set; } = double.NaN;
    public double MaxTensileSteelStress { get; set; } = double.NaN;
    public double MaxV { get; set; } = double.NaN;
    public double MaxVCombined { get; set; } = double.NaN;
    public double MaxVx { get; set; } = double.NaN;
    public double MaxVy { get; set; } = double.NaN;
    public double MaxZ { get; set; } = double.NaN;
    /// <summary>
    /// Lower bounds fold the other way: MinM at NaN, then 12.5 and 8, gives 12.5 and then 8.
    /// </summary>
    public double MinAsLong { get; set; } = double.NaN;
    public double MinAsTrans { get; set; } = double.NaN;
    public double MinCircularSlsCrack { get; set; } = double.NaN;
    public double MinConcreteCompressiveStress { get; set; } = double.NaN;
    public double MinM { get; set; } = double.NaN;
    public double MinMCombined { get; set; } = double.NaN;
    public double MinMx { get; set; } = double.NaN;
    public double MinMy { get; set; } = double.NaN;
    public double MinN { get; set; } = double.NaN;
    /// <summary>
    /// MinRequiredAsLongBottom, MinRequiredAsLongTop and MinRequiredAsTrans have no Max
    /// counterpart; only their lower bound is kept.
    /// </summary>
    public double MinRequiredAsLongBottom { get; set; } = double.NaN;
    public double MinRequiredAsLongTop { get; set; } = double.NaN;
    public double MinRequiredAsTrans { get; set; } = double.NaN;
    public double MinTauFlexuralMobilised { get; set; } = double.NaN;
    public double MinTauShearMobilised { get; set; } = double.NaN;
    public double MinTensileSteelStress { get; set; } = double.NaN;
    public double MinV { get; set; } = double.NaN;
    public double MinVCombined { get; set; } = double.NaN;
    public double MinVx { get; set; } = double.NaN;
    public double MinVy { get; set; } = double.NaN;
    public double MinZ { get; set; } = double.NaN;
}
