/*
 * Maps each soil parameter name to the matching Data property of a soil layer, so callers can read
 * a parameter chosen at run time.
 */
using QuaviFen.ConvertibleData;

namespace QuaviFen.DonneesInitiales
{
    public partial class Soil
    {
        /// <summary>
        /// Paramètres d'une couche de sol lisibles par leur nom
        /// </summary>
        public enum EnumSoilParameters
        {
            NiveauToitCouche,
            PoidsVolumiqueHumide,
            PoidsVolumiqueDejauge,
            AngleFrottement,
            Cohesion,
            CoefficientPousseeTerreRepos,
            CoefficientPousseeActiveHorizontale,
            CoefficientPousseePassiveHorizontale,
            CoefficientReactionHorizontal
        }

        /// <summary>
        /// Donnée du paramètre demandé
        /// </summary>
        public Data getParametre(EnumSoilParameters parametre)
        {
            switch (parametre)
            {
                // Each case returns the property with the same name; a member added to the enum
                // without its own case falls to the default.
                case EnumSoilParameters.NiveauToitCouche: return NiveauToitCouche;
                case EnumSoilParameters.PoidsVolumiqueHumide: return PoidsVolumiqueHumide;
                case EnumSoilParameters.PoidsVolumiqueDejauge: return PoidsVolumiqueDejauge;
                case EnumSoilParameters.AngleFrottement: return AngleFrottement;
                case EnumSoilParameters.Cohesion: return Cohesion;
                case EnumSoilParameters.CoefficientPousseeTerreRepos: return CoefficientPousseeTerreRepos;
                case EnumSoilParameters.CoefficientPousseeActiveHorizontale: return CoefficientPousseeActiveHorizontale;
                case EnumSoilParameters.CoefficientPousseePassiveHorizontale: return CoefficientPousseePassiveHorizontale;
                // The default covers CoefficientReactionHorizontal and also any integer cast
                // outside the enum, which therefore returns the reaction coefficient instead of
                // failing.
                default: return CoefficientReactionHorizontal;
            }
        }
    }
}
