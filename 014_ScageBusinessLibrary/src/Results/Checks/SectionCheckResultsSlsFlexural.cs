/*
 * A settable record of one SLS flexural check. Every quantity starts at zero, SectionStatus at
 * Uncracked (its enum's first member) and BendingStatus at None. So a field that is never filled
 * reads as zero, not null, and Copy gives an independent snapshot that can be changed without
 * touching the original.
 */
using System;
using ScageBusinessLibrary.Results.Checks.Shared;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace ScageBusinessLibrary.Results.Checks
{
    /// <summary>
    /// SLS check of a section for one bending sign: stresses found at equilibrium, neutral axis and
    /// the transformed (homogenised) section.
    /// </summary>
    [Serializable]
    public class SectionCheckResultsSlsFlexural : ISectionCheckResultsSlsFlexural
    {
        public Pressure ConcreteTopStress { get; set; } = Pressure.Zero;
        public Pressure SteelTopStress { get; set; } = Pressure.Zero;
        public Pressure SteelBottomStress { get; set; } = Pressure.Zero;
        public Pressure ConcreteBottomStress { get; set; } = Pressure.Zero;
        public double SlopeStressDiagram { get; set; }
        public Length X1 { get; set; } = Length.Zero;
        public Length X2 { get; set; } = Length.Zero;
        /// <summary>
        /// U, W and T are bare doubles with no unit type, unlike the lengths and stresses around
        /// them, and start at 0.
        /// </summary>
        public double U { get; set; }
        public double W { get; set; }
        public double T { get; set; }

        public Length CompressedHeightNotCracked { get; set; } = Length.Zero;
        public double K { get; set; }
        public Length NeutralAxisPosition { get; set; } = Length.Zero;
        public Length Nu { get; set; } = Length.Zero;
        public Length NuPrime { get; set; } = Length.Zero;
        public EnumCrackSectionStatus SectionStatus { get; set; }
        public Pressure SigmaC { get; set; } = Pressure.Zero;
        public Pressure SigmaCT { get; set; } = Pressure.Zero;
        public Pressure SigmaS1 { get; set; } = Pressure.Zero;
        public Pressure SigmaS2 { get; set; } = Pressure.Zero;
        public Length TractionHeight { get; set; } = Length.Zero;
        public Area TransformedArea { get; set; } = Area.Zero;
        public AreaMomentOfInertia TransformedInertia { get; set; } = AreaMomentOfInertia.Zero;
        public AreaMomentOfInertia TransformedInertiaCracked { get; set; } = AreaMomentOfInertia.Zero;
        public EnumCompoundBendingStatus BendingStatus { get; set; } = EnumCompoundBendingStatus.None;
        public Pressure ConcreteMeanStress { get; set; } = Pressure.Zero;

        /// <summary>
        /// MemberwiseClone copies each field, and every property here is a UnitsNet quantity
        /// struct, a double or an enum. The clone therefore shares no state with the source, and
        /// setting a value on one leaves the other as it was.
        /// </summary>
        public ISectionCheckResultsSlsFlexural Copy()
        {
            return (ISectionCheckResultsSlsFlexural)MemberwiseClone();
        }
    }
}
