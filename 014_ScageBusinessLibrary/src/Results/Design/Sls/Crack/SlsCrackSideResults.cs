/*
 * Stores one face's crack width terms as plain properties; every quantity starts at zero and every
 * double at its default of zero, so a result nobody filled reads as a zero width.
 */
using ScageBusinessLibrary.Results.Design.Sls.Crack.Interfaces;
using UnitsNet;

namespace ScageBusinessLibrary.Results.Design.Sls.Crack;

public class SlsCrackSideResults : ISlsCrackSideResults
{
    public Length Bw { get; set; } = Length.Zero;

    public Length EquivalentBarDiameter { get; set; } = Length.Zero;

    public Area Aceff { get; set; } = Area.Zero;

    public Area AsTraction { get; set; } = Area.Zero;

    public Length C { get; set; } = Length.Zero;

    public double EpsilonSmMinusEpsilonCm { get; set; }

    public Length Hceff { get; set; } = Length.Zero;

    public double K1 { get; set; }

    public double K2 { get; set; }

    public double K3 { get; set; }

    public double K4 { get; set; }

    public double Kt { get; set; }

    public double RhoPeff { get; set; }

    public Length SrMax { get; set; } = Length.Zero;

    public Length Wk { get; set; } = Length.Zero;

    public Pressure SigmaS { get; set; } = Pressure.Zero;

    public double AlphaE { get; set; }

    public Pressure Fcteff { get; set; } = Pressure.Zero;

    public ISlsCrackSideResults Copy()
    {
        // MemberwiseClone is enough for a full copy: every property holds a double or a UnitsNet
        // quantity, both value types, so the copy shares no object with the original.
        return (ISlsCrackSideResults)MemberwiseClone();
    }
}
