/*
 * Declares the data of one face's crack width check: Wk and the terms it is computed from, namely
 * the spacing SrMax, the strain difference, the effective tension area and ratio, the k factors,
 * steel stress, modular ratio and effective tensile strength, plus a Copy method.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results.Design.Sls.Crack.Interfaces;

/// <summary>
/// Crack width of one face (EN 1992-1-1 7.3.4): wk = sr,max (εsm - εcm) and its terms.
/// </summary>
public interface ISlsCrackSideResults
{
    Length Bw { get; set; }

    Length EquivalentBarDiameter { get; set; }

    Area Aceff { get; set; }

    Area AsTraction { get; set; }

    Length C { get; set; }

    double EpsilonSmMinusEpsilonCm { get; set; }

    Length Hceff { get; set; }

    double K1 { get; set; }

    double K2 { get; set; }

    double K3 { get; set; }

    double K4 { get; set; }

    double Kt { get; set; }

    double RhoPeff { get; set; }

    Length SrMax { get; set; }

    Length Wk { get; set; }

    Pressure SigmaS { get; set; }

    double AlphaE { get; set; }

    Pressure Fcteff { get; set; }

    ISlsCrackSideResults Copy();
}
