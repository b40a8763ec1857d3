/*
 * Declares the ULS shear result of a section: the acting force Ved against the resistances VRdc,
 * VRds and VRdMax, the strut angle term CotTheta and a suggested value, the factors of the
 * concrete resistance, longitudinal and transverse steel areas and whether transverse steel is
 * needed, with a Copy method.
 */
using System;
using UnitsNet;

namespace ScageBusinessLibrary.Results.Design.Uls.Shear
{
    public interface ISectionDesignResultsUlsShear
    {
        double CotTheta { get; set; }

        Angle Alpha { get; set; }

        double AlphaCw { get; set; }

        Area Asl { get; set; }

        Area Astrans { get; set; }

        Area AstransMin { get; set; }

        Area AsTransPerMeter { get; set; }

        double CRdc { get; set; }

        double K { get; set; }

        double K1 { get; set; }

        double Rho1 { get; set; }

        Pressure SigmaCp1 { get; set; }

        bool SteelTransNeeded { get; set; }

        double V1 { get; set; }

        Force Ved { get; set; }

        bool VedLessThanVRdMax { get; set; }

        bool IsSuggestedCotThetaProvided { get; set; }

        double SuggestedCotTheta { get; set; }

        double Vmin { get; set; }

        Force VRdc { get; set; }

        Force VRdc1 { get; set; }

        Force VRdc2 { get; set; }

        Force VRdMax { get; set; }

        Force VRds { get; set; }

        ISectionDesignResultsUlsShear Copy();
    }
}
