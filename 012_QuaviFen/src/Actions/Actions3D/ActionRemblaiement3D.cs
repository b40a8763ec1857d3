/*
 * Backfill action for 3D projects that applies either to a chosen list of screens or, when
 * NumerosEcrans is empty, to all of them. Its base level is computed every time it is read. For
 * each screen, the soil geometry of this phase and application side is fetched, and the top of the
 * layer beneath the backfill layer is taken. When screens differ, the lowest of their values is
 * kept. CheckIntegrity rejects the action when an excavation in the same phase works on the same
 * side and shares at least one screen with it.
 */
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuaviFen.Actions.Actions3D
{
    public class ActionRemblaiement3D : ActionRemblaiement, IChoiceMultipleScreen
    {
        /// <summary>
        /// An empty screen list means "all screens"; no separate flag is stored.
        /// </summary>
        public bool EstTousLesEcrans { get { return this.NumerosEcrans.Count == 0; } }

        /// <summary>
        /// Recomputed on every read from NumerosEcrans and not serialized, so it always follows the
        /// current soil geometry.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override Data NiveauBaseRemblai { get { return this.GetNiveauBaseRemblaiPourEcrans(this.NumerosEcrans); } }   
        
        /// <summary>
        /// A null or empty list is handled as "all walls". Otherwise the lowest level among the
        /// listed screens is kept, skipping screens that yield no value. For example, screens 2 and
        /// 5 at -3.0 and -4.5 give -4.5. If every screen yields nothing, the result is a fresh "zb"
        /// Data whose value is never set.
        /// </summary>
        public Data GetNiveauBaseRemblaiPourEcrans(List<int> numerosEcrans)
        {
            if (numerosEcrans == null || numerosEcrans.Count == 0)
            {
                return GetNiveauBaseRemblaiPourEcran(0);
            }
            else
            {
                Data result = new Data("zb", EnumDataType.DistanceCote);
                List<double> niveauBaseRemblaiParEcran = new List<double>();
                foreach (int numeroEcran in numerosEcrans)
                {
                    Data niveauBaseRemblaiEcran = GetNiveauBaseRemblaiPourEcranInPhase(numeroEcran, this.ParentPhase);
                    if (!DataHelper.IsNullOrVoid(niveauBaseRemblaiEcran))
                    {
                        niveauBaseRemblaiParEcran.Add(niveauBaseRemblaiEcran.Value);
                    }
                }
                if (niveauBaseRemblaiParEcran.Any())
                {
                    result.Value = niveauBaseRemblaiParEcran.Min();
                }
                return result;
            }
        }
        /// <summary>
        /// Screen 0 stands for every wall of the project's 3D structure and returns their minimum
        /// level. Any other number returns the level of that single screen.
        /// </summary>
        public Data GetNiveauBaseRemblaiPourEcran(int numeroEcran)
        {
            Data result = new Data("zb", EnumDataType.DistanceCote);
            if (numeroEcran == 0)
            {
                List<double> niveauBaseRemblaiParEcran = new List<double>();
                foreach (WallStructure wall in this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Structure3D.GetWalls())
                {
                    Data niveauBaseRemblaiEcran = GetNiveauBaseRemblaiPourEcranInPhase(wall.Number, this.ParentPhase);
                    if (!DataHelper.IsNullOrVoid(niveauBaseRemblaiEcran))
                    {
                        niveauBaseRemblaiParEcran.Add(niveauBaseRemblaiEcran.Value);
                    }
                }
                if (niveauBaseRemblaiParEcran.Any())
                {
                    result.Value = niveauBaseRemblaiParEcran.Min();
                }
            }
            else
            {
                result.CopyFrom(GetNiveauBaseRemblaiPourEcranInPhase(numeroEcran, this.ParentPhase));
            }
            return result;
        }
        /// <summary>
        /// Screen 0 is rejected with an exception because the soil geometry is fetched for one wall
        /// at a time. Callers that mean "all screens" go through GetNiveauBaseRemblaiPourEcran(0),
        /// which loops over the walls instead.
        /// </summary>
        private Data GetNiveauBaseRemblaiPourEcranInPhase(int numeroEcran, Phase selectedPhase)
        {
            if (numeroEcran == 0)
            {
                throw new Exception("Pour obtenir le niveau de base du remblai en 3D, il faut spécifier un écran spécifique.");
            }

            // The geometry is taken for selectedPhase, while the project itself is reached through
            // this action's own ParentPhase.
            List<Soil> geometrieSol = this.ParentPhase.ParentPhasage.ParentDonneesProjet.GetGeometrieSol(CoteApplication, selectedPhase, true, true, true, false, false, false, true, numeroEcran);
            if (geometrieSol != null && geometrieSol.Count > 0)
            {
                try
                {
                    // The layer list is searched by identifier for the backfill soil.
                    int iCoucheRemblai = geometrieSol.FindIndex(s => s.Identifiant == this.SolRemblai.Identifiant);
                    if (iCoucheRemblai >= 0)
                    {
                        // niveau de la couche dessous si existe
                        if (iCoucheRemblai + 1 < geometrieSol.Count)
                        {
                            return geometrieSol[iCoucheRemblai + 1].NiveauToitCouche;
                        }
                        // sinon, le niveau le plus bas entre les sections
                        else if (ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Structure3D?.Sections?.Count > 0)
                        {
                            return ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Structure3D.Sections.Last().BaseSection;
                        }
                    }
                    else
                    {
                        // When the backfill layer is absent from the profile, the top of the first
                        // layer is returned.
                        return geometrieSol[0].NiveauToitCouche;
                    }
                }
                catch
                {
                    // Any failure during the lookup yields null, as do an empty profile and a
                    // backfill layer that is last when no sections exist.
                    return null;
                }
            }

            return null;
        }

        public List<int> NumerosEcrans { get; set; } = new List<int>();

        public ActionRemblaiement3D()
        {

            this.TypeAction = EnumActions.Remblaiement3D;
        }

        public ActionRemblaiement3D(Phase parentPhase) : base(parentPhase)
        {

            this.TypeAction = EnumActions.Remblaiement3D;
        }

        /// <summary>
        /// The excavation scan stops at the first conflict, so at most one excavation is flagged.
        /// An overlap is either action covering all screens, or the two screen lists sharing a
        /// number.
        /// </summary>
        public override bool CheckIntegrity()
        {
            base.CheckIntegrity();
            foreach (KReaAction ka in this.ParentPhase.Actions)
            {
                ActionExcavation3D ActionExc = ka as ActionExcavation3D;
                if (ActionExc != null)
                {
                    if (this.CoteApplication == ActionExc.CoteApplication)
                    {
                        if (this.EstTousLesEcrans || ActionExc.EstTousLesEcrans || this.NumerosEcrans.Intersect(ActionExc.NumerosEcrans).Any())
                        {

                            // The same error is recorded on both actions so that each one shows
                            // the conflict.
                            this.AddError(null, "CommonErrors.CoteApplicationNonDisponible3d");
                            ActionExc.AddError(null, "CommonErrors.CoteApplicationNonDisponible3d");
                            break;
                        }
                    }

                }
            }

            return !this.HasError;
        }
    }
}
