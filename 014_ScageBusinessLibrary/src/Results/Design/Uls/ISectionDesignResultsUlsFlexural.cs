/*
 * Declares the ULS flexural result of a section for one bending sign: the loads, bending status
 * and pivot, strains at the faces and in both steels, steel stresses, the reduced moments μ and
 * their limits, compressed concrete heights, steel areas and resisting moment. Many values come
 * paired with a Show flag that has only a getter, while the values themselves can be set.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Design.Uls;
using ScageBusinessLibrary.Wall;
using System;
using UnitsNet;

namespace ScageBusinessLibrary.Results.Design.Uls
{
    public interface ISectionDesignResultsUlsFlexural
    {
        ILoadsSection LoadsSection { get; set; }

        EnumCompoundBendingStatus CompoundBendingStatus { get; set; }

        double AlphaAB { get; set; }

        /// <summary>
        /// Unlike the values, every Show flag is get-only, so a caller cannot set it and an
        /// implementation must work it out from its own state.
        /// </summary>
        bool ShowAlphaAB { get; }

        double AlphaLu { get; set; }

        double AlphaU { get; set; }

        Length AlphaUd { get; set; }

        bool ShowAlphaU { get; }

        double AlphaUls { get; set; }

        double AlphaR { get; set; }

        bool ShowAlphaR { get; }

        Area As1Uls { get; set; }

        bool As2Needed { get; set; }

        Area As2Uls { get; set; }

        Area AsBottom { get; set; }

        Area AsTop { get; set; }

        bool CalculationValide { get; set; }

        Length CompressedConcreteHeightReal { get; set; }

        Length CompressedConcreteHeightRectangular { get; set; }

        double EpsilonConcreteMax { get; set; }

        double EpsilonConcreteMin { get; set; }

        bool ShowEpsilonC { get; }

        double EpsilonS1 { get; set; }

        bool ShowEpsilonS1 { get; }

        double EpsilonS2 { get; set; }

        bool ShowEpsilonS2 { get; }

        double EpsilonTop { get; set; }

        double EpsilonBottom { get; set; }

        double MuAB { get; set; }

        bool ShowMuAB { get; }

        Torque Mab { get; set; }

        double MuCu { get; set; }

        double MuCuFirstValue { get; set; }

        bool ShowMuCu { get; }

        Torque MR { get; set; }

        double MuLs { get; set; }

        double MuR { get; set; }

        bool ShowMuR { get; }

        EnumPivot Pivot { get; set; }

        bool ShowPivot { get; }

        Pressure SigmaAs1 { get; set; }

        Pressure SigmaAs1e { get; set; }

        bool ShowSigmaS1 { get; }

        Pressure SigmaAs2 { get; set; }

        Pressure SigmaAs2u { get; set; }

        bool ShowSigmaS2 { get; }

        Length Zc { get; set; }

        bool ShowZc { get; }

        ISectionDesignResultsUlsFlexural Copy();
    }
}
