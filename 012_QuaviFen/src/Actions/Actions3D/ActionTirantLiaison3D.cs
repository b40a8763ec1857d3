/*
 * Models a tie that links two wall screens in 3D, which a phase can activate, deactivate or
 * modify. CheckIntegrity is the central path: it re-initialises the data members and validates the
 * target action for a deactivation or modification. For a modification it then inherits the
 * geometry and any blank values from that target, before checking the geometric and mechanical
 * data and forcing thermal defaults when the thermal feature is off. The level of the first node
 * is copied to the second, and Transpose moves both nodes together. GetInitialAction builds a
 * zero-stiffness activation copy flagged as fake, and HasCurrentDoubleActivation is true only for
 * two-step anchoring with a prestress change.
 */
using QuaviFen.Assistants;
using QuaviFen.ConvertibleData;
using QuaviFen.Localization;
using System.Linq;
using System.Collections.Generic;

namespace QuaviFen.Actions.Actions3D
{
    /// <summary>
    /// Classe représentant le tirant de liaison 3D après transformation
    /// </summary>
    public sealed class ActionTirantLiaison3D : ActionDesactivable, IDoubleCoordinateAction
    {
        /// <summary>
        /// Rigidité axiale EA
        /// </summary>
        public Data RigiditeAxiale { get; set; }
        /// <summary>
        /// Flag pour indiquer si la précontrainte est modifiée par le tirant
        /// </summary>
        public bool ModifierPrecontrainte { get; set; }
        /// <summary>
        /// Précontrainte P
        /// </summary>
        public Data Precontrainte { get; set; }
        /// <summary>
        /// Flag pour indiquer si le comportement élasto-plastique modifié par le tirant (activation option et possibilité de changer l'effort admissible)
        /// </summary>
        public bool ModifierComportementElasto { get; set; }
        /// <summary>
        ///  Effort admissible en traction
        /// </summary>
        public Data EffortAdmissibleTraction { get; set; }
        /// <summary>
        /// Tempéraure 
        /// </summary>
        public Data Temperature { get; set; }
        /// <summary>
        /// Coefficient de dilatation thermique lineique
        /// </summary>
        public Data CoefficientDilatationThermiqueLineique { get; set; }
        /// <summary>
        /// Point d'ancrage du tirant dans l'écran 1
        /// </summary>
        public ScreenPointCoordinates Noeud1 { get; set; } = new ScreenPointCoordinates();
        /// <summary>
        /// Point d'ancrage du tirant dans l'écran 2
        /// </summary>
        public ScreenPointCoordinates Noeud2 { get; set; } = new ScreenPointCoordinates();

        /// <summary>
        /// Constructeur
        /// </summary>
        public ActionTirantLiaison3D()
        { }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="parentPhase"></param>
        public ActionTirantLiaison3D(Phase parentPhase)
        {
            // The phase is stored before InitInfos; every project lookup in this class goes
            // through ParentPhase, so an action built with the parameterless constructor needs it
            // assigned before CheckIntegrity.
            ParentPhase = parentPhase;
            InitInfos();
        }

        /// <summary>
        /// Vérification de l'intégrité de l'action
        /// Valeurs par défaut modification si identique à la valeur précédente
        /// </summary>
        /// <returns></returns>
        public override bool CheckIntegrity()
        {
            base.CheckIntegrity();
            // Data members are initialised again here because the parameterless constructor does
            // not do it, and the CopyFrom calls below act on these members.
            InitDataMembers();

            // Deactivation and modification both need a valid target; ValidateTargetAction clears
            // ActionCible when it is not an active 3D link tie, so the Modifier block below then
            // copies nothing.
            if (TypeActivation == EnumActiverDesactiver.Desactiver
                || TypeActivation == EnumActiverDesactiver.Modifier)
                ValidateTargetAction();

            if (TypeActivation == EnumActiverDesactiver.Modifier)
            {
                if (ActionCible is ActionTirantLiaison3D tirantAction)
                {
                    // On a modification the geometry always comes from the target, overwriting any
                    // nodes set on this action.
                    Noeud1.CopyFrom(tirantAction.Noeud1, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject);
                    Noeud2.CopyFrom(tirantAction.Noeud2, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject);
                    // Stiffness is inherited only when left blank, meaning no usable value and no
                    // typed text, so a badly formatted entry is kept and reported by CheckMechData
                    // rather than replaced.
                    if (DataHelper.IsNullOrVoid(RigiditeAxiale) && string.IsNullOrEmpty(RigiditeAxiale?.InputString))
                        RigiditeAxiale.CopyFrom(tirantAction.RigiditeAxiale);

                    // Inheritance of the prestress and admissible-tension options is one-way: if
                    // the target sets them and this action does not, both the flag and the value
                    // are taken over; if this action already sets its own, its value stays.
                    if (tirantAction.ModifierPrecontrainte && !ModifierPrecontrainte)
                    {
                        ModifierPrecontrainte = true;
                        Precontrainte.CopyFrom(tirantAction.Precontrainte);
                    }
                    if (tirantAction.ModifierComportementElasto && !ModifierComportementElasto)
                    {
                        ModifierComportementElasto = true;
                        EffortAdmissibleTraction.CopyFrom(tirantAction.EffortAdmissibleTraction);
                    }
                    // Unlike the other values, the dilatation coefficient is always overwritten by
                    // the target's, while the temperature is inherited only when blank.
                    CoefficientDilatationThermiqueLineique.CopyFrom(tirantAction.CoefficientDilatationThermiqueLineique);
                    if (DataHelper.IsNullOrVoid(Temperature) && string.IsNullOrEmpty(Temperature?.InputString))
                        Temperature.CopyFrom(tirantAction.Temperature);
                }
            }

            // A deactivation skips the data checks; only the target validation above applies to
            // it.
            if (TypeActivation == EnumActiverDesactiver.Activer || TypeActivation == EnumActiverDesactiver.Modifier)
            {
                CheckGeomData();
                CheckMechData();
            }

            // Modifications are excluded because their thermal values were just taken from the
            // target; for any other activation type with the thermal feature off, these fixed
            // defaults replace even entered values.
            if (!this.IsThermalEnabled() && TypeActivation != EnumActiverDesactiver.Modifier)
            {
                // Auto values when not displayed
                Temperature.Value = 20;
                CoefficientDilatationThermiqueLineique.Value = 1e-5;
            }

            // True only when no step above has recorded an error on the action.
            return !HasError;
        }

        /// <summary>
        ///  Vérification données géométriques
        /// </summary>
        private void CheckGeomData()
        {
            // Both nodes are checked with an empty prefix; the level is then validated once, on
            // Noeud1.
            Noeud1.CheckIntegrity(ErrorMessages, ParentPhase, "");
            Noeud2.CheckIntegrity(ErrorMessages, ParentPhase, "");
            var dataLevel = DataHelper.CheckDataFormat(Noeud1.LevelPoint, ErrorMessages);
            // Allowed range runs from the top of the wall in the 3D structure down to the wall
            // bottom valid at this phase.
            Data zTop = ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Structure3D.CoteTete;
            Data zBottom = ProjectHelper.GetWallBottomAtPhase(ParentPhase);

            if (!DataHelper.IsNullOrVoid(dataLevel))
            {
                // Copying the one validated level into both nodes makes the two anchors share a
                // height.
                Noeud1.LevelPoint.CopyFrom(dataLevel);
                Noeud2.LevelPoint.CopyFrom(dataLevel);
                // Example: top 0, bottom -12: a level of -5 passes, while 1 or -15 adds the
                // out-of-wall error on Noeud1's level.
                if (!IsBetween(dataLevel, zTop, zBottom))
                    AddError(Noeud1.LevelPoint, "TirantLiaisonPanel.ZHorsEcran");
            }
        }

        /// <summary>
        /// Vérification données mécaniques
        /// </summary>
        private void CheckMechData()
        {
            // Each formatted value is copied back only when usable, so an invalid entry keeps its
            // original data and text, with the format error recorded in ErrorMessages.
            Data dataAxialStiffness = DataHelper.CheckDataFormat(RigiditeAxiale, ErrorMessages);
            Data dataTemp = DataHelper.CheckDataFormat(Temperature, ErrorMessages);
            Data dataDilat = DataHelper.CheckDataFormat(CoefficientDilatationThermiqueLineique, ErrorMessages);

            if (!DataHelper.IsNullOrVoid(dataAxialStiffness))
                RigiditeAxiale.CopyFrom(dataAxialStiffness);

            if (!DataHelper.IsNullOrVoid(dataTemp))
                Temperature.CopyFrom(dataTemp);

            if (!DataHelper.IsNullOrVoid(dataDilat))
                CoefficientDilatationThermiqueLineique.CopyFrom(dataDilat);

            // Prestress and admissible tension are required only when their option flag is set;
            // otherwise they are neither checked here nor printed.
            if (ModifierPrecontrainte)
            {
                var dataPrestress = DataHelper.CheckDataFormat(Precontrainte, ErrorMessages);
                if (!DataHelper.IsNullOrVoid(dataPrestress))
                    Precontrainte.CopyFrom(dataPrestress);
                else
                    AddMandatoryErrorIfMissing(Precontrainte);
            }

            if (ModifierComportementElasto)
            {
                var dataAF = DataHelper.CheckDataFormat(EffortAdmissibleTraction, ErrorMessages);
                if (!DataHelper.IsNullOrVoid(dataAF))
                    EffortAdmissibleTraction.CopyFrom(dataAF);
                else
                    AddMandatoryErrorIfMissing(EffortAdmissibleTraction);
            }
        }

        /// <summary>
        /// Ajouter erreur avec message par défaut si vide (IG : permettre case vide)
        /// </summary>
        /// <param name="data"></param>
        private void AddMandatoryErrorIfMissing(Data data)
        {
            // Adds the generic mandatory-field error only when the data holds no message yet, so a
            // field that already has one is not reported twice.
            if (data.ErrorMessages.Count == 0)
                AddError(data, "CommonErrors.ErreurChampObligatoire");
        }

        /// <summary>
        /// Valide l'action cible
        /// </summary>
        private void ValidateTargetAction()
        {
            // Candidates are the 3D link ties that ActionHelper returns as active at this phase,
            // with this action passed in; the target must match one of them by identifier.
            List<KReaAction> tirants3DActifs = [.. ActionHelper.GetActionsActivesAtPhase(EnumActions.ActionTirantLiaison3D, ParentPhase, true, this).OfType<KReaAction>()];
            if (ActionCible == null || !SearchActionInListDesactivableByGuid(tirants3DActifs, ActionCible.Identifiant))
            {
                // Clearing the target means later steps see no selection, alongside the
                // no-selection error.
                ActionCible = null;
                AddError(null, "TirantLiaisonPanel.AucuneSelection");
            }
        }

        /// <summary>
        /// Vérifie si une valeur est entre deux autres
        /// </summary>
        /// <param name="val">Donnée à vérifier</param>
        /// <param name="sup">Valeur borne supérieure</param>
        /// <param name="inf">Valeur borne inférieure</param>
        private static bool IsBetween(Data val, Data sup, Data inf)
        {
            // A missing value or bound counts as inside, so an unset wall top or bottom never
            // raises the range error.
            if (DataHelper.IsNullOrVoid(val) || DataHelper.IsNullOrVoid(sup) || DataHelper.IsNullOrVoid(inf))
                return true;
            // Inclusive at both ends, with sup as the upper bound: with sup 0 and inf -12, val -5
            // and val 0 both give true.
            return sup.Value >= val.Value && val.Value >= inf.Value;
        }

        /// <summary>
        /// Initialise les informations pour l'action
        /// </summary>
        private void InitInfos()
        {
            // A tie created for a phase starts as an activation.
            TypeAction = EnumActions.ActionTirantLiaison3D;
            TypeActivation = EnumActiverDesactiver.Activer;
            InitDataMembers();
        }

        /// <summary>
        /// Initialisation des données
        /// </summary>
        private void InitDataMembers()
        {
            // The symbols are the labels given to each Data; "ES" matches the stiffness label in
            // the printed summary.
            Temperature = DataHelper.GetInitializedData(Temperature, "T", EnumDataType.Temperature);
            CoefficientDilatationThermiqueLineique = DataHelper.GetInitializedData(CoefficientDilatationThermiqueLineique, "α", EnumDataType.ParVariationTemperature);
            RigiditeAxiale = DataHelper.GetInitializedData(RigiditeAxiale, "ES", EnumDataType.Effort);
            Precontrainte = DataHelper.GetInitializedData(Precontrainte, "P", EnumDataType.Effort);
            EffortAdmissibleTraction = DataHelper.GetInitializedData(EffortAdmissibleTraction, "Fadm,tr", EnumDataType.Effort);
        }

        /// <summary>
        /// Obtenir la liste des caractéristiques d'une action pour affichage
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            var localizer = Project.Localizer;

            var list = new List<string>();
            // Activer and Modifier print the same values under different headers; Desactiver
            // prints only its header with the action number.
            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    list.Add($"{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Activer", LocalizedGroup.Controls]} n°{NumeroAction}");
                    list.Add("\tES = " + RigiditeAxiale.DisplayValueAndUnit);
                    if (ModifierPrecontrainte)
                        list.Add("\tP = " + Precontrainte.DisplayValueAndUnit);
                    if (ModifierComportementElasto)
                        list.Add("\tFadm,tr = " + EffortAdmissibleTraction.DisplayValueAndUnit);
                    break;
                case EnumActiverDesactiver.Desactiver:
                    list.Add($"{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Desactiver", LocalizedGroup.Controls]} n°{NumeroAction}");
                    break;
                case EnumActiverDesactiver.Modifier:
                    list.Add($"{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Modifier", LocalizedGroup.Controls]} n°{NumeroAction}");
                    list.Add("\tES = " + RigiditeAxiale.DisplayValueAndUnit);
                    if (ModifierPrecontrainte)
                        list.Add("\tP = " + Precontrainte.DisplayValueAndUnit);
                    if (ModifierComportementElasto)
                        list.Add("\tFadm,tr = " + EffortAdmissibleTraction.DisplayValueAndUnit);
                    break;
            }
            return list;
        }

        /// <summary>
        /// Transposition de l'action
        /// </summary>
        /// <param name="refValue">Valeur de la transposition</param>
        public override void Transpose(double refValue)
        {
            // Both node levels are transposed by the same value, so the shared height set by
            // CheckGeomData is kept.
            Noeud1.LevelPoint.Transpose(refValue);
            Noeud2.LevelPoint.Transpose(refValue);
        }

        /// <summary>
        /// Obtenir le nom localisé de l'action
        /// </summary>
        /// <returns></returns>
        public override string GetLocalizedActionName() => TypeAction.LocalizedString();

        /// <summary>
        /// Méthode de production de l'action initiale pour la solution
        /// </summary>
        public override KReaAction GetInitialAction()
        {
            // The copy is an activation with the same identifier, nodes, side, options and values,
            // except that axial stiffness is zero and IsFakeActivation is set.
            ActionTirantLiaison3D actionTirant3D = new();
            actionTirant3D.InitDataMembers();
            actionTirant3D.Identifiant = Identifiant;
            actionTirant3D.ParentPhase = ParentPhase;

            actionTirant3D.Noeud1.CopyFrom(Noeud1, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject);
            actionTirant3D.Noeud2.CopyFrom(Noeud2, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject);
            actionTirant3D.TypeActivation = EnumActiverDesactiver.Activer;
            actionTirant3D.Identifiant = Identifiant;
            actionTirant3D.CoteApplication = CoteApplication;
            actionTirant3D.TypeAction = EnumActions.ActionTirantLiaison3D;
            actionTirant3D.ModifierPrecontrainte = ModifierPrecontrainte;
            actionTirant3D.Precontrainte.CopyFrom(Precontrainte);
            actionTirant3D.ModifierComportementElasto = ModifierComportementElasto;
            actionTirant3D.EffortAdmissibleTraction.CopyFrom(EffortAdmissibleTraction);
            actionTirant3D.Temperature.CopyFrom(Temperature);
            actionTirant3D.CoefficientDilatationThermiqueLineique.CopyFrom(CoefficientDilatationThermiqueLineique);
            actionTirant3D.RigiditeAxiale.Value = 0;
            actionTirant3D.IsFakeActivation = true;
            return actionTirant3D;
        }

        /// <summary>
        /// Indique si montage en deux fois
        /// </summary>
        public override bool HasCurrentDoubleActivation
            => ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.MethodeAncrageTirantLiaison == DonneesInitiales.EnumMethodeAncrage.EnDeuxTemps && ModifierPrecontrainte;
    }
}
