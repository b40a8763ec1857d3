/*
 * Flexural Sls result extending the equilibrium results. It adds compressed and traction heights,
 * neutral axis data, concrete and steel stresses, a mean concrete stress, and transformed area and
 * inertias for the uncracked and cracked cases.
 */
using ScageBusinessLibrary.Results.Checks.Shared;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace ScageBusinessLibrary.Results.Checks
{
    public interface ISectionCheckResultsSlsFlexural : ICompoundBendingSlsEquilibriumResults
    {
        Length CompressedHeightNotCracked { get; }

        double K { get; }


        ISectionCheckResultsSlsFlexural Copy();

        Length NeutralAxisPosition { get; }

        Length Nu { get; }

        Length NuPrime { get; }

        /// <summary>
        /// SectionStatus and BendingStatus are the only members with setters here, so through this
        /// interface all other values are fixed once built.
        /// </summary>
        EnumCrackSectionStatus SectionStatus { get; set; }

        Pressure SigmaC { get; }

        Pressure SigmaCT { get; }

        Pressure SigmaS1 { get; }

        Pressure SigmaS2 { get; }

        Length TractionHeight { get; }

        Area TransformedArea { get; }

        AreaMomentOfInertia TransformedInertia { get; }

        AreaMomentOfInertia TransformedInertiaCracked { get; }

        EnumCompoundBendingStatus BendingStatus { get; set; }

        Pressure ConcreteMeanStress { get; }
    }
}
