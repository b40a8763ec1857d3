/*
 * Stores the values of one section's ULS shear design: forces, areas, an angle, a pressure, plain
 * numbers and flags, with no logic of its own. Every property is a number, a bool or a UnitsNet
 * quantity, which are all value types. Copy assigns each of the 24 properties, so the copy shares
 * no state with the original.
 */
using System;
using UnitsNet;

namespace ScageBusinessLibrary.Results.Design.Uls.Shear;
[Serializable]
public class SectionDesignResultsUlsShear : ISectionDesignResultsUlsShear
{
    public double CotTheta { get; set; }

    public Angle Alpha { get; set; }

    public double AlphaCw { get; set; }

    public Area Asl { get; set; }

    public Area Astrans { get; set; }

    public Area AstransMin { get; set; }

    public Area AsTransPerMeter { get; set; }

    public double CRdc { get; set; }

    public double K { get; set; }

    public double K1 { get; set; }

    public double Rho1 { get; set; }

    public Pressure SigmaCp1 { get; set; }

    public bool SteelTransNeeded { get; set; }

    public double V1 { get; set; }

    public Force Ved { get; set; }

    public bool VedLessThanVRdMax { get; set; }

    /// <summary>
    /// This flag and SuggestedCotTheta are stored separately. Nothing here clears the value when
    /// the flag is false.
    /// </summary>
    public bool IsSuggestedCotThetaProvided { get; set; }

    public double SuggestedCotTheta { get; set; }

    public double Vmin { get; set; }

    public Force VRdc { get; set; }

    public Force VRdc1 { get; set; }

    public Force VRdc2 { get; set; }

    public Force VRdMax { get; set; }

    public Force VRds { get; set; }

    /// <summary>
    /// A property added to the class must also be listed here, or copies will hold its default
    /// value.
    /// </summary>
    public ISectionDesignResultsUlsShear Copy()
    {
        return new SectionDesignResultsUlsShear
        {
            Alpha = Alpha,
            AlphaCw = AlphaCw,
            Asl = Asl,
            Astrans = Astrans,
            AstransMin = AstransMin,
            AsTransPerMeter = AsTransPerMeter,
            CRdc = CRdc,
            K = K,
            K1 = K1,
            Rho1 = Rho1,
            SigmaCp1 = SigmaCp1,
            CotTheta = CotTheta,
            SteelTransNeeded = SteelTransNeeded,
            V1 = V1,
            Ved = Ved,
            VedLessThanVRdMax = VedLessThanVRdMax,
            IsSuggestedCotThetaProvided = IsSuggestedCotThetaProvided,
            SuggestedCotTheta = SuggestedCotTheta,
            Vmin = Vmin,
            VRdc = VRdc,
            VRdc1 = VRdc1,
            VRdc2 = VRdc2,
            VRdMax = VRdMax,
            VRds = VRds
        };
    }
}
