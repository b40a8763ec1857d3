/*
 * Models a slab action in a phase, with its base level, thickness, surface stiffness, surface
 * prestress and pressure bounds held as Data values. CheckIntegrity validates these members and
 * fills them in. An activation checks that the slab lies on the screen or screens. A modification
 * copies its geometry from the original activation. Both then check stiffness and prestress and
 * reset the pressure bounds. GetStringToPrint turns the result into summary lines. Several members
 * read project options through the ParentPhase chain, so that chain must be set before they are
 * used.
 */
using System;
using System.Xml.Serialization;
using QuaviFen.ConvertibleData;
using QuaviFen.Localization;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Action reprsentant une dalle
    /// </summary>
    public class ActionDalle : ActionDesactivable
    {
        #region FIELDS

        #endregion
        #region PROPERTIES
        /// <summary>
        /// Donne la cote du niveau infrieur de la dalle (en m)
        /// </summary>
        public Data NiveauBaseDalle { get; set; }
        /// <summary>
        /// Donne l'paisseur de la dalle (en m)
        /// </summary>
        public Data Epaisseur { get; set; }
        /// <summary>
        /// Donne la raideur surfacique de la dalle (en MN/m/m)
        /// </summary>
        public Data RaideurSurfacique { get; set; }

        /// <summary>
        /// Donne la prcontrainte horizontale surfacique (prcompression dans le sol puisque la poussestime positive).
        /// </summary>
        public Data PrecontrainteSurfacique { get; set; }

        /// <summary>
        /// Lower pressure bound. For any action that does not deactivate, CheckIntegrity overwrites
        /// it with COMPORTEMENT_ELASTIQUE_MIN_VALUE, because traction is forced on there and the
        /// elastoplastic option is forced off.
        /// </summary>
        public Data PressionMinimale { get; set; }

        /// <summary>
        /// Upper pressure bound. For any action that does not deactivate, CheckIntegrity overwrites
        /// it with COMPORTEMENT_ELASTIQUE_MAX_VALUE, because compression is forced on there.
        /// </summary>
        public Data PressionMaximale { get; set; }

        /// <summary>
        /// Computed on every read from the project options and not serialized. It casts the options
        /// to ProjectOptionsDoubleEcran, so it only works in a project whose options are of that
        /// type.
        /// </summary>
        [XmlIgnore]

        public Data LongueurUtile => new(((DonneesInitiales.ProjectOptionsDoubleEcran)ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions).DistanceEntreEcrans);

        public EnumModeTravail ModeTravailUnilateral { get; set; }
        public bool TravailEnTraction { get; set; }
        public bool TravailEnCompression { get; set; }
        /// <summary>
        /// CheckIntegrity sets this once a prestress value has been entered for the action. While
        /// it is true, a modification keeps its own prestress instead of copying the one from the
        /// original activation.
        /// </summary>
        public bool ChangePrecontrainte { get; set; }
        /// <summary>
        /// CheckIntegrity resets this to false each time it runs on an action that does not
        /// deactivate.
        /// </summary>
        public bool OptionElastoplastique { get; set; }

        /// <summary>
        /// Top level of the slab, rebuilt from the base level and the thickness on each read and
        /// never stored.
        /// </summary>
        [XmlIgnore]

        public Data NiveauSuperieur
        {
            get
            {
                Data retour = new(NiveauBaseDalle);
                // The thickness is added when the project works in levels and subtracted when it
                // works in depths. For example, a base of 10 and a thickness of 0.3 give 10.3 in
                // Cotes mode and 9.7 in depth mode. The result is written into a new Data, so
                // NiveauBaseDalle itself is not changed.
                retour.Value += Epaisseur.Value * ((ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs == DonneesInitiales.EnumTypeProjetCotesProfondeurs.Cotes) ? 1 : -1);
                return retour;
            }
        }

        #endregion

        #region CONSTRUCTORS
        /// <summary> Constructeur simple fixant le type d'action </summary>
        public ActionDalle() { }
        /// <summary> Constructeur prenant en paramtre les phases filles  partir desquelles la dalle s'applique
        /// </summary>
        /// <param name="parentPhase"></param>
        public ActionDalle(Phase parentPhase)
        {
            // Only this constructor sets the type, the bilateral mode and both working directions,
            // and creates the Data members. The parameterless one leaves all of them to
            // CheckIntegrity or deserialization.
            ParentPhase = parentPhase;
            TypeAction = EnumActions.Dalle;
            ModeTravailUnilateral = EnumModeTravail.Bilateral;
            TravailEnTraction = true;
            TravailEnCompression = true;
            InitDataMembers();
        }
        #endregion

        /// <summary>Initial les membres client de de type Data.</summary>
        private void InitDataMembers()
        {
            // la cote infrieure ne prend pas le sens, elle prend les bornes du projet selon le sens comme limites
            NiveauBaseDalle = DataHelper.GetInitializedData(NiveauBaseDalle, "zaa", EnumDataType.DistanceCote);
            // Prestress, maximum pressure and minimum pressure are all created with the
            // EnumDataType.Raideur type.
            PrecontrainteSurfacique = DataHelper.GetInitializedData(PrecontrainteSurfacique, "ps", EnumDataType.Raideur, true);
            PressionMaximale = DataHelper.GetInitializedData(PressionMaximale, "Pmax", EnumDataType.Raideur, true);
            PressionMinimale = DataHelper.GetInitializedData(PressionMinimale, "Pmin", EnumDataType.Raideur, true);
            Epaisseur = DataHelper.GetInitializedData(Epaisseur, "zab", EnumDataType.DistanceCote);
            RaideurSurfacique = DataHelper.GetInitializedData(RaideurSurfacique, "ks", EnumDataType.Rigidite, true);
        }

        /// <summary>
        /// Only the base level is shifted by the reference value. Thickness is a length and is not
        /// transposed, so the top level follows the base automatically.
        /// </summary>
        public override void Transpose(double refValue)
        {
            NiveauBaseDalle.Transpose(refValue);
        }

        #region DATAMEMBERS CHECKS

        public override bool CheckIntegrity()
        {
            // The base check runs first because it clears ErrorMessages. It may also switch a
            // Modifier or Desactiver action back to Activer, and the branches below depend on the
            // activation type it leaves.
            base.CheckIntegrity();
            // Makes sure every Data member exists before CheckDataFormat and CopyFrom are called
            // on it.
            InitDataMembers();

            if (TypeActivation != EnumActiverDesactiver.Desactiver)
            {
                if (TypeActivation == EnumActiverDesactiver.Activer)
                {
                    // CheckDataFormat returns a checked value and records format errors in
                    // ErrorMessages. A member is only overwritten when that value is neither null
                    // nor void.
                    Data niveau = DataHelper.CheckDataFormat(NiveauBaseDalle, ErrorMessages);
                    Data ep = DataHelper.CheckDataFormat(Epaisseur, ErrorMessages);
                    if (!DataHelper.IsNullOrVoid(niveau))
                    {
                        NiveauBaseDalle.CopyFrom(niveau);
                        // The base level must lie on the first screen at this phase's position in
                        // the ordered phase list.
                        if (!ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.DonneesProjet1.IsCoteOnEcran(niveau, ParentPhase.IndexInOrderedPhaseList))
                        {
                            AddError(NiveauBaseDalle, "CommonErrors.HorsEcran");
                        }
                        // In a double-screen project the base level must also lie on the second
                        // screen.
                        if (ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == DonneesInitiales.EnumTypeProjet.DoubleEcran && !ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.DonneesProjet2.IsCoteOnEcran(niveau, ParentPhase.IndexInOrderedPhaseList))
                        {
                            AddError(NiveauBaseDalle, "CommonErrors.HorsEcran");
                        }
                    }

                    if (!DataHelper.IsNullOrVoid(ep))
                    {
                        Epaisseur.CopyFrom(ep);
                        // A thickness of zero or less is rejected.
                        if (ep.Value <= 0)
                        {
                            AddError(Epaisseur, "AppuiSurfaciquePanel.KsInfZero");
                        }
                        //test si la dalle est sur l'ecran de travail
                        if (!ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.DonneesProjet1.IsCoteOnEcran(NiveauSuperieur, ParentPhase.IndexInOrderedPhaseList))
                        {
                            AddError(Epaisseur, "CommonErrors.HorsEcran");
                        }
                        if (ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == DonneesInitiales.EnumTypeProjet.DoubleEcran && !ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.DonneesProjet2.IsCoteOnEcran(NiveauSuperieur, ParentPhase.IndexInOrderedPhaseList))
                        {
                            AddError(Epaisseur, "CommonErrors.HorsEcran");
                        }
                    }
                }
                else if (ActionCible != null && ActionOriginelle != null)
                {
                    ActionDesactivable dalleTmp = ActionOriginelle;
                    NiveauBaseDalle.CopyFrom(((ActionDalle)dalleTmp).NiveauBaseDalle);
                    Epaisseur.CopyFrom(((ActionDalle)dalleTmp).Epaisseur);
                    TravailEnTraction = ((ActionDalle)dalleTmp).TravailEnTraction;
                    TravailEnCompression = ((ActionDalle)dalleTmp).TravailEnCompression;
                    ModeTravailUnilateral = ((ActionDalle)dalleTmp).ModeTravailUnilateral;
                    CoteApplication = dalleTmp.CoteApplication;
                    // Keeps a prestress this modification already changed. Otherwise it inherits
                    // the original's value.
                    if (!ChangePrecontrainte)
                    {
                        PrecontrainteSurfacique.CopyFrom(((ActionDalle)dalleTmp).PrecontrainteSurfacique);
                    }

                    if (!OptionElastoplastique)
                    {
                        OptionElastoplastique = ((ActionDalle)dalleTmp).OptionElastoplastique;
                        PressionMinimale.CopyFrom(((ActionDalle)dalleTmp).PressionMinimale);
                        PressionMaximale.CopyFrom(((ActionDalle)dalleTmp).PressionMaximale);
                    }
                }

                // Stiffness, pressures and prestress are checked for both activations and
                // modifications.
                Data raideur = DataHelper.CheckDataFormat(RaideurSurfacique, ErrorMessages);
                Data pressionMin = DataHelper.CheckDataFormat(PressionMinimale, ErrorMessages);
                Data pressionMax = DataHelper.CheckDataFormat(PressionMaximale, ErrorMessages);
                Data prec = DataHelper.CheckDataFormat(PrecontrainteSurfacique, ErrorMessages);

                if (!DataHelper.IsNullOrVoid(prec))
                {
                    // A prestress counts as changed when it is non-zero, or when it differs from
                    // the target's value. For example, entering 0 when the target has 5 still
                    // marks a change. Entering 0 with no target leaves ChangePrecontrainte false
                    // and does not copy the value.
                    if (prec.Value != 0 || (ActionCible != null && prec.Value != ((ActionDalle)ActionCible).PrecontrainteSurfacique.Value))
                    {
                        ChangePrecontrainte = true;
                        PrecontrainteSurfacique.CopyFrom(prec);
                    }

                }
                else if (!ChangePrecontrainte)
                {
                    PrecontrainteSurfacique.Value = 0;
                }

                if (!DataHelper.IsNullOrVoid(raideur))
                {
                    RaideurSurfacique.CopyFrom(raideur);
                    // Stiffness must be strictly positive.
                    if (raideur.Value <= 0)
                    {
                        AddError(RaideurSurfacique, "AncrageLiaisonPanel.KInfZero");
                    }
                }

                // Both directions are forced on and the elastoplastic option off here. The first
                // branch below therefore always runs and gives the pressures their elastic limit
                // values.
                TravailEnCompression = true;
                TravailEnTraction = true;
                OptionElastoplastique = false;
                if (!OptionElastoplastique)
                {
                    // affectation des valeurs minimales et maximales en compresion/traction.
                    if (TravailEnCompression)
                    {
                        PressionMaximale.Value = COMPORTEMENT_ELASTIQUE_MAX_VALUE;
                    }
                    else
                    {
                        PressionMaximale.Value = 0;
                    }

                    if (TravailEnTraction)
                    {
                        PressionMinimale.Value = COMPORTEMENT_ELASTIQUE_MIN_VALUE;
                    }
                    else
                    {
                        PressionMinimale.Value = 0;
                    }
                }
                else
                {

                    // Elastoplastic case: entered bounds are kept only for the directions that
                    // work, and a direction that does not work gets 0.
                    if (TravailEnCompression)
                    {
                        if (!DataHelper.IsNullOrVoid(pressionMax))
                        {
                            PressionMaximale.CopyFrom(pressionMax);
                        }
                    }
                    else
                    {
                        PressionMaximale.Value = 0;
                    }

                    if (TravailEnTraction)
                    {
                        if (!DataHelper.IsNullOrVoid(pressionMin))
                        {
                            PressionMinimale.CopyFrom(pressionMin);
                        }
                    }
                    else
                    {
                        PressionMinimale.Value = 0;
                    }
                }

            }
            //Si le type est Modifier ou Desactiver
            if (TypeActivation != EnumActiverDesactiver.Activer)
            {
                // on vrifie l'action supprime/modifie
                System.Collections.Generic.List<KReaAction> lstActionDalles = ActionHelper.GetActionsActivesAtPhase(EnumActions.Dalle, ParentPhase, true, this);
                // A target whose identifier is not found in that list is cleared, and the next
                // test then reports that nothing is selected.
                if (ActionCible != null && !SearchActionInListDesactivableByGuid(lstActionDalles, ActionCible.Identifiant))
                {
                    ActionCible = null;
                }
                if (ActionCible == null)
                {
                    AddError(null, "AncrageLiaisonPanel.AucuneSelection");
                }
            }

            // True only when neither the base check nor the steps above recorded an error.
            return !HasError;
        }



        #endregion

        /// <summary>
        /// Retourne une liste de string rcapitulant les informations de l'action
        /// Utile pour les aide au dimensionnement afin d'indiquer toutes les actions utilises lors du dimensionnement
        /// </summary>
        /// <param name="forElu">Dfini si l'on veut imprimer pour le moteur de calcul ou non ce qui modifie le format voir neuf pour compatibilit Elu</param>
        public override System.Collections.Generic.List<string> GetStringToPrint(bool forElu)
        {
            System.Collections.Generic.List<string> lstRetour = new();
            // Each line's label comes from the localizer, using a key built from the class name
            // and the activation type. Activations list both levels and the stiffness.
            // Deactivations print only their heading and number. Modifications add only the
            // stiffness.
            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    lstRetour.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{TypeActivation}", LocalizedGroup.Controls]} n°{NumeroAction}");
                    lstRetour.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.NiveauSuperieur", LocalizedGroup.Controls]} {NiveauSuperieur.DisplayUnitAndValue}");
                    lstRetour.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.NiveauInferieur", LocalizedGroup.Controls]} {NiveauBaseDalle.DisplayUnitAndValue}");
                    lstRetour.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.RaideurSurfacique", LocalizedGroup.Controls]} {RaideurSurfacique.DisplayUnitAndValue}");
                    break;
                case EnumActiverDesactiver.Desactiver:
                    lstRetour.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{TypeActivation}", LocalizedGroup.Controls]} n°{NumeroAction}");
                    break;
                case EnumActiverDesactiver.Modifier:
                    lstRetour.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{TypeActivation}", LocalizedGroup.Controls]} n°{NumeroAction}");
                    lstRetour.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.RaideurSurfacique", LocalizedGroup.Controls]} {RaideurSurfacique.DisplayUnitAndValue}");
                    break;
                default:
                    break;
            }
            return lstRetour;
        }

        /// <summary>
        /// Retourne la chane de caractre du nom de l'action
        /// </summary>
        /// <returns>Le nom de l'action</returns>
        public override string GetLocalizedActionName()
        {
            // Name taken from the action type, not from any user-defined name.
            return TypeAction.LocalizedString();
        }
    }
}
