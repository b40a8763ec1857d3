using QuaviFen.ConvertibleData;
using QuaviFen.Resultats.Services;
using System.Collections.Generic;

namespace QuaviFen.Resultats.Resultats3D
{
    /// <summary>
    /// All 3D results of one phase: envelope extremes plus per-node, per-section and per-support
    /// lists.
    /// </summary>
    public class Resultats3D
    {
        /// <summary>
        /// There is data only if some plate or beam displacement exists. Lists of forces or springs
        /// alone do not count.
        /// </summary>
        public bool HasData => DeplacementsPlaques?.Count > 0 || DeplacementsPoutres?.Count > 0;


        #region deplacement
        /// <summary>
        /// Deplacement minimum [m]
        /// </summary>
        public ResultDataStruct UMin { get; set; }
        /// <summary>
        /// Deplacement maximum [m]
        /// </summary>
        public ResultDataStruct UMax { get; set; }

        /// <summary>
        /// Deplacement minimum différentiel [m]
        /// </summary>
        public ResultDataStruct DUMin { get; set; }
        /// <summary>
        /// Deplacement maximum différentiel [m]
        /// </summary>
        public ResultDataStruct DUMax { get; set; }

        /// <summary>
        /// Effort normal suivant xx minimum [kN/m]
        /// </summary>
        public ResultDataStruct NxxMin { get; set; }
        /// <summary>
        /// Effort normal suivant xx maximum [kN/m]
        /// </summary>
        public ResultDataStruct NxxMax { get; set; }

        /// <summary>
        /// Effort normal suivant yy minimum [kN/m]
        /// </summary>
        public ResultDataStruct NyyMin { get; set; }
        /// <summary>
        /// Effort normal suivant yy maximum [kN/m]
        /// </summary>
        public ResultDataStruct NyyMax { get; set; }

        /// <summary>
        /// Effort normal suivant sx d'un pieu minimum [kN]
        /// </summary>
        public ResultDataStruct SxMin { get; set; }
        /// <summary>
        /// Effort normal suivant sx d'un pieu maximum [kN]
        /// </summary>
        public ResultDataStruct SxMax { get; set; }

        /// <summary>
        /// Effort normal suivant sy d'un pieu minimum [kN]
        /// </summary>
        public ResultDataStruct SyMin { get; set; }
        /// <summary>
        /// Effort normal suivant sy maximum [kN]
        /// </summary>
        public ResultDataStruct SyMax { get; set; }

        /// <summary>
        /// Moment suivant xx minimum [kN.m/m]
        /// </summary>
        public ResultDataStruct MxxMin { get; set; }
        /// <summary>
        /// Moment suivant xx maximum [kN.m/m]
        /// </summary>
        public ResultDataStruct MxxMax { get; set; }

        /// <summary>
        /// Moment suivant yy minimum [kN.m/m]
        /// </summary>
        public ResultDataStruct MyyMin { get; set; }
        /// <summary>
        /// Moment suivant yy maximum [kN.m/m]
        /// </summary>
        public ResultDataStruct MyyMax { get; set; }

        /// <summary>
        /// Moment suivant xy minimum [kN.m/m]
        /// </summary>
        public ResultDataStruct MxyMin { get; set; }
        /// <summary>
        /// Moment suivant xy maximum [kN.m/m]
        /// </summary>
        public ResultDataStruct MxyMax { get; set; }
        #endregion

        /// <summary>
        /// Convergence state of the calculation that produced these results.
        /// </summary>
        public ConvergenceStatut ConvergenceStatut { get; set; }

        /// <summary>
        /// The displacement lists have private setters. All other lists are get-only, so callers
        /// fill them in place and can never replace them.
        /// </summary>
        public List<DeplacementsNoeudPlaque> DeplacementsPlaques { get; private set; } = new List<DeplacementsNoeudPlaque>();
        public List<DeplacementsNoeudPoutre> DeplacementsPoutres { get; private set; } = new List<DeplacementsNoeudPoutre>();

        public List<EffortsPointPlaque> EffortsPlaques { get; } = new List<EffortsPointPlaque>();
        public List<EffortsSectionPoutre> EffortsPoutres { get; } = new List<EffortsSectionPoutre>();

        public List<EtatRessortSolPlaque> EtatsRessorts { get; } = new List<EtatRessortSolPlaque>();

        /// <summary>
        /// Both support lists are indexed by kernel reference minus one in Resultat3DHelpers, so
        /// their order must follow the kernel numbering.
        /// </summary>
        public List<TirantsForce> TirantsForces { get; } = new List<TirantsForce>();
        public List<LiaisonEffort> LiaisonsEfforts { get; } = new List<LiaisonEffort>();

        public List<RessortsPression> RessortsPressions { get; } = new List<RessortsPression>();
        /// <summary>
        /// The key is a Coordinates value, so two entries at the same point cannot coexist.
        /// </summary>
        public Dictionary<Coordinates, double> EcransButee { get; } = new Dictionary<Coordinates, double>();
    }
}
