/*
 * Immutable carrier for one combined-bending equilibrium result: a bottom concrete stress, the
 * slope of the stress diagram, two lengths X1 and X2 and three plain numbers U, W and T, all fixed
 * by the constructor.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results.Checks
{
    [Serializable]
    public class CompoundBendingSlsEquilibriumResults:ICompoundBendingSlsEquilibriumResults
    {
        public CompoundBendingSlsEquilibriumResults(Pressure concreteBottomStress, double slopeStressDiagram, Length x1, Length x2, double u, double w, double t)
        {
            ConcreteBottomStress = concreteBottomStress;
            SlopeStressDiagram = slopeStressDiagram;
            X1 = x1;
            X2 = x2;
            U = u;
            W = w;
            T = t;
        }
        
        public Pressure ConcreteBottomStress { get; }
        public double SlopeStressDiagram { get;  }
        public Length X2 { get; }
        public Length X1 { get; }
        public double U { get; }
        public double W { get; }
        public double T { get; }

        public Pressure ConcreteTopStress { get; }
        public Pressure SteelTopStress { get; }
        public Pressure SteelBottomStress { get; }
    }
}
