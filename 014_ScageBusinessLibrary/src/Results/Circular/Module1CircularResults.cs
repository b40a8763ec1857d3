/*
 * Gathers circular cage results and per-phase results, plus a flag for the reinforced concrete
 * calculation.
 */
namespace ScageBusinessLibrary.Results.Circular;

public class Module1CircularResults : IModule1CircularResults
{
    public ICircularCageResults? CircularCageResults { get; set; }
    public List<ICircularPhaseResult> CircularPhaseResults { get; set; } = new();

    public bool IsReinforcedConcreteCalculationDone { get; set; }
}
