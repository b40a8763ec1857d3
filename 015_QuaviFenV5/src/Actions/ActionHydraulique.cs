using QuaviFen.Actions.Obsoletes;
using QuaviFen.ConvertibleData;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Water level on one side of the wall, with optional hydraulic points that describe a gradient
    /// when gradient is true.
    /// </summary>
    public class ActionHydraulique : KReaAction
    {
        public Data NiveauNappe { get; set; }

        public bool gradient = false;

        private List<PointHydraulique> _PointsHydrauliques;

        public List<PointHydraulique> PointsHydrauliques
        {
            // Each read sorts the stored list in place through ComparePointsByCote and numbers the
            // points from 1, so the numbers follow the sorted order. With three points they get 1,
            // 2, 3.
            get
            {
                if (_PointsHydrauliques != null)

                {
                    // Trier et numéroter les points par niveau décroissant avant d'envoyer la liste
                    _PointsHydrauliques.Sort((PointHydraulique a, PointHydraulique b) =>
                    {
                        return PointHydraulique.ComparePointsByCote(ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject, a, b);
                    });

                    int i = 1;
                    foreach (PointHydraulique point in _PointsHydrauliques)
                    {
                        point.Numero = i;
                        i++;
                    }
                }

                return _PointsHydrauliques;
            }
            set { _PointsHydrauliques = value; }
        }

        [XmlIgnore]
        public override int NumeroAction => GetNumeroActionInPhasage();

        public ActionHydraulique()
        {

        }

        public ActionHydraulique(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            TypeAction = EnumActions.ActionHydraulique;

            // A new action takes the left side unless the phase already has a hydraulic action
            // there; then it takes the right.
            if (parentPhase.ExisteAction(EnumActions.ActionHydraulique, EnumCoteParoi.Gauche))
            {
                CoteApplication = EnumCoteParoi.Droite;
            }
            else
            {
                CoteApplication = EnumCoteParoi.Gauche;
            }

            gradient = false;

            PointsHydrauliques = new List<PointHydraulique>();

            NiveauNappe = new Data("zw", EnumDataType.DistanceCote, false);

            InitValues();
        }

        public override void Transpose(double refValue)
        {
            NiveauNappe.Transpose(refValue);

            foreach (PointHydraulique pt in PointsHydrauliques)
            {
                pt.Transpose(refValue);
            }
        }

        /// <summary> récupérer les données de la dernière action de même côté dans les phases précédentes, sans copier les références des points </summary>
        public void InitValues()
        {
            List<KReaAction> listePhases = ParentPhase.ParentPhasage.GetActionsFromInitialPhaseToPhase(EnumActions.ActionHydraulique, ParentPhase);

            if (listePhases.Count > 0)
            {
                int i = listePhases.Count - 1;
                bool itemFinded = false;

                while (i >= 0 && !(itemFinded))
                {
                    ActionHydraulique actionHydraulique = (ActionHydraulique)listePhases[i];

                    if (actionHydraulique.CoteApplication == CoteApplication && actionHydraulique.Identifiant != Identifiant)
                    {
                        // comme actionHydraulique est sur la même côte!
                        itemFinded = true;

                        NiveauNappe.Value = actionHydraulique.NiveauNappe.Value;

                        // recopier la donnée d'origine
                        gradient = actionHydraulique.gradient;

                        if (gradient == true)
                        {
                            PointsHydrauliques = new List<PointHydraulique>();
                            foreach (PointHydraulique point in actionHydraulique.PointsHydrauliques)
                            {
                                PointsHydrauliques.Add(new PointHydraulique(point.Niveau, point.PotentielHydraulique, point.PressionHydraulique));
                            }
                        }
                    }
                    i--;
                }

                //si on ne rencontre pas d'action sur la côte on initialise
                if (!itemFinded)
                {
                    gradient = false;
                    NiveauNappe.Value = ParentPhase.ParentPhasage.ParentDonneesProjet.NiveauPhreatique.Value;
                }

            }
        }

        /// <summary>
        /// Constructeur ne servant qu'à la migration V1 -> V2
        /// </summary>
        /// <param name="actionGradient">action de gradient de la V1</param>
        /// <remarks>il générera les points hydrauliques à partir du niveau de la nappe de la phase précédente, du niveau du réservoir de la phase de gradient et du niveau du point d'arrêt de la phase de gradient</remarks>
        public ActionHydraulique(ActionGradientHydraulique actionGradient)
            : this(actionGradient.ParentPhase)
        {
            // Each pressure is the height of the junction point below the water level times the
            // unit weight of water, and 0 when the junction is not below it. With a level at 10, a
            // junction at 6 and water at 10, that gives 4 × 10 = 40.
            double PressInitiale;
            double PressFinale;
            Project projet = actionGradient.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject;

            double PoidsVolEau = projet.ProjectOptions.PoidsVolumiqueEau.Value;

            gradient = true;
            CoteApplication = actionGradient.ActionExcavationEauPhaseN.CoteApplication;
            actionGradient.CoteApplication = actionGradient.ActionExcavationEauPhaseN.CoteApplication;


            NiveauNappe.Value = actionGradient.NiveauPhasePrecedente.Value;
            //attention au sens des z


            if (projet.Point1EstAuDessusDePoint2(actionGradient.NiveauPhasePrecedente, actionGradient.NiveauPointRaccordPhasePrecedente))
            {
                PressInitiale = Math.Abs(actionGradient.NiveauPointRaccordPhasePrecedente.Value - actionGradient.NiveauPhasePrecedente.Value) * PoidsVolEau;
            }
            else
            {
                PressInitiale = 0;
            }


            if (projet.Point1EstAuDessusDePoint2(actionGradient.NiveauPhaseActuelle, actionGradient.NiveauPointRaccordPhaseActuelle))
            {
                PressFinale = Math.Abs(actionGradient.NiveauPointRaccordPhaseActuelle.Value - actionGradient.NiveauPhaseActuelle.Value) * PoidsVolEau;
            }
            else
            {
                PressFinale = 0;
            }


            // Three points are built: zero pressure at the earlier level, then the initial and
            // final pressures at the two junction levels.
            PointsHydrauliques.Add(new PointHydraulique(actionGradient.NiveauPhasePrecedente.Value, 0, 0));
            PointsHydrauliques.Add(new PointHydraulique(actionGradient.NiveauPointRaccordPhasePrecedente.Value, 0, PressInitiale));
            PointsHydrauliques.Add(new PointHydraulique(actionGradient.NiveauPointRaccordPhaseActuelle.Value, 0, PressFinale));


        }

        /// <summary>
        /// Vérifier avant de passer au calcul
        /// </summary>
        /// <returns>true si conforme avant le calcul</returns>
        public override bool CheckIntegrity()
        {
            bool integre = true;

            ErrorMessages.Clear();

            //NiveauNappe
            Data newValue = DataHelper.CheckDataFormat(NiveauNappe, ErrorMessages);
            if (!DataHelper.IsNullOrVoid(newValue))
            {
                NiveauNappe.CopyFrom(newValue);
                string localizedMessage;

                if (!ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.CheckNiveau(newValue, out localizedMessage))
                {
                    AddError(NiveauNappe, localizedMessage);
                    integre = false;
                }
            }

            //Si gradient, verif des points realises dans la classe de points Hydrauliques
            if (gradient)
            {
                // With a gradient, an empty point list fails the check, and fewer than two points
                // adds a message and also clears the result.
                integre = integre && PointsHydrauliques.Count > 0;
                int i = 0;
                foreach (PointHydraulique pt in PointsHydrauliques)
                {
                    i++;
                    pt.Numero = i;
                    integre = integre && pt.CheckIntegrity(this);
                }

                if (PointsHydrauliques.Count < 2)
                {
                    AddError(null, "CommonErrors.DeuxPointsMini");
                    integre = false;
                }
            }

            // Two hydraulic actions on one side in the same phase are rejected.
            if (ParentPhase.ExisteAction(EnumActions.ActionHydraulique, CoteApplication, this))
            {
                AddError(null, "CommonErrors.CoteApplicationNonDisponible");
                integre = false;
            }

            return integre;
        }

        /// <summary>
        /// Permet de vérifier si l'action est identique à l'action passée en paramètre
        /// </summary>
        /// <param name="action">action à comparer</param>
        /// <returns>true si OK</returns>
        public bool IsIdenticalTo(ActionHydraulique action)
        {
            // Vérification du niveau de la nappe
            if (NiveauNappe.Value != action.NiveauNappe.Value)
            {
                return false;
            }
            // Si les deux non pas les mêmes actions de gradients
            if (gradient != action.gradient)
            {
                return false;
            }
            else
            {
                if (gradient == false)
                {
                    return true;
                }
                else
                {
                    // Les action ont les mêmes actions de gradients, il faut comparer le nombre de points hydrauliques
                    if (PointsHydrauliques.Count != action.PointsHydrauliques.Count)
                    {
                        return false;
                    }
                    else
                    {
                        // Vérifier chaque point hydraulique en tenant compte du mode de définition du gradient!
                        for (int i = 0; i < PointsHydrauliques.Count; i++)
                        {
                            if (PointsHydrauliques[i].IsIdenticalTo(action.PointsHydrauliques[i], ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.ModeDeDefinitionGradient) == false)
                            {
                                return false;
                            }
                        }
                        return true;
                    }
                }
            }
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> ligne = new List<string>();

            ligne.Add(Project.Localizer[string.Format("KreaPrintSynthPhas.{0}", GetType().Name.ToString()), Localization.LocalizedGroup.Controls] + " " + Project.Localizer[string.Format("KreaPrintSynthPhas.Action.{0}", CoteApplication.ToString()), Localization.LocalizedGroup.Controls]);

            ligne.Add("\t" + Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.zw", GetType().Name.ToString()), Localization.LocalizedGroup.Controls] + " " + NiveauNappe.DisplayUnitAndValue);


            if (gradient == true)
            {
                ligne.Add("\t" + Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Gradient", GetType().Name.ToString()), Localization.LocalizedGroup.Controls] + " ");

                foreach (PointHydraulique point in PointsHydrauliques)
                {
                    if (ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.ModeDeDefinitionGradient == EnumModeDeDefinitionGradient.PoteniellHydraulique)
                    {
                        ligne.Add("\t" + Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.GradientZpt", GetType().Name.ToString()), Localization.LocalizedGroup.Controls] + " " + point.Niveau.DisplayUnitAndValue + "\t" + Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.GradientZwpt", GetType().Name.ToString()), Localization.LocalizedGroup.Controls] + " " + point.PotentielHydraulique.DisplayUnitAndValue);
                    }
                    else
                    {
                        ligne.Add("\t" + Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.GradientZpt", GetType().Name.ToString()), Localization.LocalizedGroup.Controls] + " " + point.Niveau.DisplayUnitAndValue + "\t" + Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.GradientUwpt", GetType().Name.ToString()), Localization.LocalizedGroup.Controls] + " " + point.PressionHydraulique.DisplayUnitAndValue);
                    }
                }
            }

            return ligne;
        }

        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            // Hydraulic actions cannot be built from a data line; this always throws.
            throw new NotSupportedException();
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
    }
}
