/*
 * Read-only Sls equilibrium output: concrete and steel stresses at top and bottom, a slope value,
 * two Length values and three doubles.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results.Checks
{
    public interface ICompoundBendingSlsEquilibriumResults
    {
        Pressure ConcreteTopStress { get; }

        Pressure SteelTopStress { get; }

        Pressure SteelBottomStress { get; }

        Pressure ConcreteBottomStress { get; }

        double SlopeStressDiagram { get; }

        Length X1 { get; }

        Length X2 { get; }

        double U { get; }

        double W { get; }

        double T { get; }
    }
}
