/*
 * A case that also carries a settable reinforced-concrete calculator instance.
 */
namespace ScageBusinessLibrary.Cases;

public interface ICalculatorCase : IScageCase
{
    IReinforcedConcreteCalculator Calculator { get; set; }
}
