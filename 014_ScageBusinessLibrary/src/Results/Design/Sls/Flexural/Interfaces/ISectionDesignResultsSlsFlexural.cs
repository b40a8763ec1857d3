using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace ScageBusinessLibrary.Results.Design.Sls.Flexural.Interfaces;

/// <summary>
/// SLS design of a section for one bending sign: steel sections and stresses.
/// </summary>
public interface ISectionDesignResultsSlsFlexural
{
    ILoadsSection LoadsSection { get; set; }

    EnumCompoundBendingStatus FlexuralSectionStatus { get; set; }

    Area AsTop { get; set; }

    Area AsBottom { get; set; }

    Area AsTraction { get; set; }

    Area AsCompression { get; set; }

    bool As2Needed { get; set; }

    double AlphaE { get; set; }

    Pressure SigmaConcreteMax { get; set; }

    Pressure SigmaConcreteMin { get; set; }

    Pressure SigmaS1 { get; set; }

    Pressure SigmaS2 { get; set; }

    Pressure SigmaSteelTop { get; set; }

    Length X { get; set; }

    double AlphaS { get; set; }

    double AlphaSLimite { get; set; }

    double MuCs { get; set; }

    Torque Mrc { get; set; }

    Length Zc { get; set; }

    /// <summary>
    /// Resistant moment with the practical steel sections.
    /// </summary>
    Torque MR { get; set; }

    ISectionDesignResultsSlsFlexural Copy();
}
