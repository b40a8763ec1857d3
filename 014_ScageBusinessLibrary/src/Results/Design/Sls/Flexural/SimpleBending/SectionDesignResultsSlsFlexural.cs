/*
 * Stores the SLS flexural result of a section for one bending sign: steel areas per face and per
 * role, concrete and steel stresses, neutral axis depth and moment terms. Every quantity starts at
 * zero and the status at None until a design fills them in.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.Interfaces;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace ScageBusinessLibrary.Results.Design.Sls.Flexural.SimpleBending;

public class SectionDesignResultsSlsFlexural : ISectionDesignResultsSlsFlexural
{
    public ILoadsSection LoadsSection { get; set; }

    public EnumCompoundBendingStatus FlexuralSectionStatus { get; set; } = EnumCompoundBendingStatus.None;

    public Area AsTop { get; set; } = Area.Zero;

    public Area AsBottom { get; set; } = Area.Zero;

    public Area AsTraction { get; set; } = Area.Zero;

    public Area AsCompression { get; set; } = Area.Zero;

    public bool As2Needed { get; set; }

    public double AlphaE { get; set; }

    public Pressure SigmaConcreteMax { get; set; } = Pressure.Zero;

    public Pressure SigmaConcreteMin { get; set; } = Pressure.Zero;

    public Pressure SigmaS1 { get; set; } = Pressure.Zero;

    public Pressure SigmaS2 { get; set; } = Pressure.Zero;

    public Pressure SigmaSteelTop { get; set; } = Pressure.Zero;

    public Length X { get; set; } = Length.Zero;

    // Complementary values of the rectangular SLS design (001 RectangularSlsDesignService).
    public double AlphaS { get; set; }

    public double AlphaSLimite { get; set; }

    public double MuCs { get; set; }

    public Torque Mrc { get; set; } = Torque.Zero;

    public Length Zc { get; set; } = Length.Zero;

    public Torque MR { get; set; } = Torque.Zero;

    public ISectionDesignResultsSlsFlexural Copy()
    {
        // MemberwiseClone copies the numbers and quantities by value, but LoadsSection is a
        // reference, so the copy and the original point to the same loads section object.
        return (ISectionDesignResultsSlsFlexural)MemberwiseClone();
    }
}
