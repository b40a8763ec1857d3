/*
 * Models a strut joining two screen nodes, which a phase can activate, deactivate or modify, and
 * validates and prints it. CheckIntegrity is the entry point. In Modifier mode it first pulls the
 * geometry and any unmodified values from the targeted strut. It then runs CheckGeomData and
 * CheckMechData for activation or modification, and ValidateTargetAction for deactivation or
 * modification, so validation sees the copied values. The Data properties are created by
 * InitDataMembers, which runs from the phase constructor and from GetInitialAction; the
 * parameterless constructor leaves them unset. ActionButon3DMultipleLine wraps one strut as a
 * table row whose columns return the strut's own Data objects.
 */
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales;
using QuaviFen.Localization;
using System.Xml.Serialization;

namespace QuaviFen.Actions.Actions3D
{
    /// <summary>
    /// A strut action whose two ends are Noeud1 and Noeud2. The ModifierPrecontrainte and
    /// ModifierComportementElasto flags decide which optional groups of values are validated and
    /// printed.
    /// </summary>
    [Serializable]
    public sealed class ActionButon3D : ActionDesactivable, IDoubleCoordinateAction
    {
        #region Constructors
        /// <summary>
        /// Leaves every Data property unset; GetInitialAction calls InitDataMembers right after
        /// using it.
        /// </summary>
        public ActionButon3D() { }
        /// <summary>
        /// Crée le butonsimplifie avec ses valeurs par défaut
        /// </summary>
        /// <param name="parentPhase">La phase auquel appartient le butonsimplifie</param>
        public ActionButon3D(Phase parentPhase)
        {
            this.ParentPhase = parentPhase;
            // Marks the action as an activation of a strut and creates its Data values.
            this.InitInfos();
        }
        #endregion

        #region Properties
        /// <summary>
        /// First end of the strut; its LevelPoint is the level for both ends, since CheckGeomData
        /// copies it onto Noeud2.
        /// </summary>
        public ScreenPointCoordinates Noeud1 { get; set; } = new ScreenPointCoordinates();

        /// <summary>
        /// Second end; CheckGeomData requires it to be on a different screen number than Noeud1.
        /// </summary>
        public ScreenPointCoordinates Noeud2 { get; set; } = new ScreenPointCoordinates();

        /// <summary>
        /// Reset to 20 by CheckIntegrity when thermal effects are off, except in Modifier mode,
        /// where an empty value is taken from the target strut.
        /// </summary>
        public Data Temperature { get; set; }

        public Data CoefficientDilatationThermiqueLineique { get; set; }

        /// <summary>
        /// When true, Precontrainte is validated and printed; in Modifier mode, when false, the
        /// target's prestress is copied in.
        /// </summary>
        public bool ModifierPrecontrainte { get; set; }

        public Data Precontrainte { get; set; }

        /// <summary>
        /// When false, EffortAdmissibleTraction is neither validated nor printed; in Modifier mode
        /// a target that does not work in tension forces this back to false.
        /// </summary>
        public bool TravailEnTraction { get; set; }

        /// <summary>
        /// Gates validation and printing of the admissible forces; when false in Modifier mode,
        /// both forces and TravailEnTraction come from the target.
        /// </summary>
        public bool ModifierComportementElasto { get; set; }

        public Data EffortAdmissibleCompression { get; set; }

        public Data EffortAdmissibleTraction { get; set; }

        /// <summary>
        /// Axial stiffness; in Modifier mode an invalid entry falls back to the target's value.
        /// </summary>
        public Data RigiditeAxiale { get; set; }

        /// <summary>
        /// True only when the project's anchoring method is EnDeuxTemps, the prestress is being
        /// modified and it holds a value; every other combination gives false.
        /// </summary>
        public override bool HasCurrentDoubleActivation 
        { 
            get 
            { 
                return ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.MethodeAncrageButonSimplifie == EnumMethodeAncrage.EnDeuxTemps && ModifierPrecontrainte && !DataHelper.IsNullOrVoid(Precontrainte);
            } 
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns false when any step recorded an error. Example in Modifier mode, against a
        /// target that works in tension, with ModifierPrecontrainte false and
        /// ModifierComportementElasto true: the nodes, prestress and thermal coefficient are copied
        /// from the target, while the user's admissible forces are kept and then validated.
        /// </summary>
        public override bool CheckIntegrity()
        {
            // Its return value is not used here; the result comes only from HasError at the end.
            base.CheckIntegrity();
            if (this.TypeActivation == EnumActiverDesactiver.Modifier)
            {
                // Copying happens only when the target is itself a strut; any other target leaves
                // this action's values as entered.
                if (this.ActionCible is ActionButon3D butonSImpliActionCible)
                {
                    // Geometry always follows the target, so a modification cannot move the strut.
                    this.Noeud1.CopyFrom(butonSImpliActionCible.Noeud1, this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject);
                    this.Noeud2.CopyFrom(butonSImpliActionCible.Noeud2, this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject);

                    if (!this.ModifierPrecontrainte)
                    {
                        this.Precontrainte.CopyFrom(butonSImpliActionCible.Precontrainte);
                    }
                    if (!this.ModifierComportementElasto)
                    {
                        this.EffortAdmissibleCompression.CopyFrom(butonSImpliActionCible.EffortAdmissibleCompression);
                        this.EffortAdmissibleTraction.CopyFrom(butonSImpliActionCible.EffortAdmissibleTraction);
                        this.TravailEnTraction = butonSImpliActionCible.TravailEnTraction;
                    }
                    // Even when the elasto values are being modified, a target that does not work
                    // in tension keeps this strut out of tension too, overriding the user's flag
                    // and tension force.
                    if (!butonSImpliActionCible.TravailEnTraction)
                    {
                        this.TravailEnTraction = butonSImpliActionCible.TravailEnTraction;
                        this.EffortAdmissibleTraction.CopyFrom(butonSImpliActionCible.EffortAdmissibleTraction);
                    }

                    // The thermal coefficient always comes from the target in this mode, which is
                    // why CheckMechData skips its check for Modifier.
                    this.CoefficientDilatationThermiqueLineique.CopyFrom(butonSImpliActionCible.CoefficientDilatationThermiqueLineique);

                    if (DataHelper.IsNullOrVoid(this.Temperature))
                    {
                        this.Temperature.CopyFrom(butonSImpliActionCible.Temperature);
                    }
                }
            }
            // Activation and modification need valid geometry and mechanics; deactivation only
            // needs a valid target.
            if (this.TypeActivation == EnumActiverDesactiver.Activer || this.TypeActivation == EnumActiverDesactiver.Modifier)
            {
                this.CheckGeomData();
                this.CheckMechData();
            }
            // Deactivation and modification both refer to an existing strut, which must still be
            // active at this phase.
            if (this.TypeActivation == EnumActiverDesactiver.Desactiver || this.TypeActivation == EnumActiverDesactiver.Modifier)
            {
                this.ValidateTargetAction();
            }

            // Outside Modifier mode, turning thermal effects off overwrites whatever was entered
            // with fixed defaults.
            if (!ActionHelper.IsThermalEnabled(this) && this.TypeActivation != EnumActiverDesactiver.Modifier)
            {
                this.Temperature.Value = 20; // Température de base pour le modèle thermique
                this.CoefficientDilatationThermiqueLineique.Value = 1e-5; // 10^-5°C^-1 de base
            }

            return !this.HasError;
        }

        /// <summary>
        /// Checks both nodes against the parent phase, rejects a duplicate of an active strut on
        /// activation, and rejects two ends on the same screen.
        /// </summary>
        private void CheckGeomData()
        {
            this.Noeud1.CheckIntegrity(this.ErrorMessages, this.ParentPhase, "");
            // Noeud2 takes Noeud1's level before its own check, so both ends share one level and
            // only Noeud1's is entered.
            this.Noeud2.LevelPoint.CopyFrom(this.Noeud1.LevelPoint);
            this.Noeud2.CheckIntegrity(this.ErrorMessages, this.ParentPhase, "");

            // Duplicate detection applies only when the strut is newly activated.
            if (this.TypeActivation == EnumActiverDesactiver.Activer)
            {
                List<ActionButon3D> actionsButonActives = ActionHelper.GetActionsActivesAtPhase(EnumActions.ActionButon3D, this.ParentPhase, true, this).Cast<ActionButon3D>().ToList();
                if (actionsButonActives != null && actionsButonActives.Count > 0)
                {
                    int i = 0;
                    bool coordForSure = true;
                    // Stops at the first active strut whose ends match this one in the same or
                    // swapped order. Example: an active strut A→B checked against this strut B→A
                    // makes the second clause false, so coordForSure becomes false and the
                    // duplicate error is added.
                    while (coordForSure && i < actionsButonActives.Count)
                    {
                        ScreenPointCoordinates noeud1Action = actionsButonActives[i].Noeud1;
                        ScreenPointCoordinates noeud2Action = actionsButonActives[i].Noeud2;
                        coordForSure = (!noeud1Action.AreSameCoordinates(this.Noeud1, this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject) || !noeud2Action.AreSameCoordinates(this.Noeud2, this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject)) && 
                            (!noeud1Action.AreSameCoordinates(this.Noeud2, this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject) || !noeud2Action.AreSameCoordinates(this.Noeud1, this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject));
                        i++;
                    }
                    if (!coordForSure)
                    {
                        this.AddError(null, "CommonErrors.AncrageDuplication");
                    }
                }
            }

            // A strut must join two different screens; equal screen numbers give an error even
            // when the coordinates differ.
            if (this.Noeud1.NumeroEcran == this.Noeud2.NumeroEcran)
            {
                this.AddError(null, "CommonErrors.EcransIdentiques");
            }
        }

        /// <summary>
        /// Each value goes through DataHelper.CheckDataFormat with ErrorMessages. Only a checked
        /// result that is not null or void replaces the stored value; otherwise the entry stays as
        /// typed.
        /// </summary>
        private void CheckMechData()
        {
            // Critères de validation identiques sur tous les données
            Data validData;
            validData = DataHelper.CheckDataFormat(this.Temperature, this.ErrorMessages);
            if (!DataHelper.IsNullOrVoid(validData)) this.Temperature.CopyFrom(validData);

            // Skipped in Modifier mode because CheckIntegrity has already copied the coefficient
            // from the target.
            if (this.TypeActivation != EnumActiverDesactiver.Modifier)
            {
                validData = DataHelper.CheckDataFormat(this.CoefficientDilatationThermiqueLineique, this.ErrorMessages);
                if (!DataHelper.IsNullOrVoid(validData)) this.CoefficientDilatationThermiqueLineique.CopyFrom(validData);
            }

            // If the check gives nothing usable, Modifier mode falls back to the target's
            // stiffness; the other modes keep the entered value.
            validData = DataHelper.CheckDataFormat(this.RigiditeAxiale, this.ErrorMessages);

            if (!DataHelper.IsNullOrVoid(validData))
            {
                this.RigiditeAxiale.CopyFrom(validData);
            }
            else if (this.TypeActivation == EnumActiverDesactiver.Modifier)
            {
                if (this.ActionCible is ActionButon3D butonSImpliActionCible)
                {
                    this.RigiditeAxiale.CopyFrom(butonSImpliActionCible.RigiditeAxiale);
                }
            }

            // Critères de validation précontrainte
            if (this.ModifierPrecontrainte)
            {
                validData = DataHelper.CheckDataFormat(this.Precontrainte, this.ErrorMessages);
                if (!DataHelper.IsNullOrVoid(validData)) this.Precontrainte.CopyFrom(validData);
            }

            // Critères de validation comportement élastoplastique
            if (this.ModifierComportementElasto)
            {
                validData = DataHelper.CheckDataFormat(this.EffortAdmissibleCompression, this.ErrorMessages);
                if (!DataHelper.IsNullOrVoid(validData)) this.EffortAdmissibleCompression.CopyFrom(validData);

                // The tension force is checked only when the strut works in tension.
                if (this.TravailEnTraction)
                {
                    validData = DataHelper.CheckDataFormat(this.EffortAdmissibleTraction, this.ErrorMessages);
                    if (!DataHelper.IsNullOrVoid(validData)) this.EffortAdmissibleTraction.CopyFrom(validData);
                }
            }
        }

        /// <summary>
        /// Clears ActionCible and adds an error when no target is set, or when its Identifiant is
        /// not among the struts that ActionHelper reports as active at this phase.
        /// </summary>
        private void ValidateTargetAction()
        {
            List<KReaAction> allStandardButons = ActionHelper.GetActionsActivesAtPhase(EnumActions.ActionButon3D, this.ParentPhase, true, this).OfType<KReaAction>().ToList();
            if (!(this.ActionCible != null && KReaAction.SearchActionInListDesactivableByGuid(allStandardButons, this.ActionCible.Identifiant)))
            {
                this.ActionCible = null;
                this.AddError(null, "ButonSimplifiePanel.AucuneSelection");
            }
        }

        /// <summary>
        /// New strut actions default to activation.
        /// </summary>
        private void InitInfos()
        {
            this.TypeAction = EnumActions.ActionButon3D;
            this.TypeActivation = EnumActiverDesactiver.Activer;
            this.InitDataMembers();
        }

        /// <summary>
        /// Builds each Data through DataHelper.GetInitializedData from its current value, a display
        /// symbol and a data type; Temperature also gets 0.0 as its starting value.
        /// </summary>
        private void InitDataMembers()
        {
            this.CoefficientDilatationThermiqueLineique = DataHelper.GetInitializedData(this.CoefficientDilatationThermiqueLineique, "α", EnumDataType.ParVariationTemperature, false);
            this.Temperature = DataHelper.GetInitializedData(this.Temperature, "T", 0.0, EnumDataType.Temperature, false);
            this.Precontrainte = DataHelper.GetInitializedData(this.Precontrainte, "P", EnumDataType.Effort, false);
            this.EffortAdmissibleCompression = DataHelper.GetInitializedData(this.EffortAdmissibleCompression, "Fadm,cp", EnumDataType.Effort, false);
            this.EffortAdmissibleTraction = DataHelper.GetInitializedData(this.EffortAdmissibleTraction, "Fadm,tr", EnumDataType.Effort, false);
            this.RigiditeAxiale = DataHelper.GetInitializedData(this.RigiditeAxiale, "ES", EnumDataType.Effort, false);
        }


        /// <summary>
        /// Builds indented report lines according to TypeActivation. Labels come from the
        /// localizer, with the shown symbol as the fallback when it returns null; the header lines
        /// have no fallback. Activation prints both nodes and every enabled group. Deactivation
        /// prints only its header with NumeroAction. Modification prints the stiffness, the enabled
        /// groups and the temperature, but not the thermal coefficient.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            ILocalizer localizer = Project.Localizer;
            List<string> lignes = new List<string> { };
            switch (this.TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    lignes.Add($"{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Activer", LocalizedGroup.Controls]} n°{this.NumeroAction}");
                    // One level line serves both nodes because CheckGeomData gives Noeud2 the
                    // level of Noeud1.
                    lignes.Add($"\t\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud.LevelPoint", LocalizedGroup.Controls] ?? "z"} = {this.Noeud1.LevelPoint.DisplayValueAndUnit}");

                    lignes.Add($"\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud1", LocalizedGroup.Controls] ?? "Nœud 1"}:");
                    lignes.Add($"\t\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud1.GlobalX", LocalizedGroup.Controls] ?? "xA"} = {this.Noeud1.GlobalX.DisplayUnitAndValue}");
                    lignes.Add($"\t\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud1.GlobalY", LocalizedGroup.Controls] ?? "yA"} = {this.Noeud1.GlobalY.DisplayUnitAndValue}");
                    lignes.Add($"\t\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud.NumeroEcran", LocalizedGroup.Controls] ?? "Écran"} = {this.Noeud1.NumeroEcran}");

                    lignes.Add($"\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud2", LocalizedGroup.Controls] ?? "Nœud 2"}:");
                    lignes.Add($"\t\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud2.GlobalX", LocalizedGroup.Controls] ?? "xB"} = {this.Noeud2.GlobalX.DisplayValueAndUnit}");
                    lignes.Add($"\t\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud2.GlobalY", LocalizedGroup.Controls] ?? "yB"} = {this.Noeud2.GlobalY.DisplayValueAndUnit}");
                    lignes.Add($"\t\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Noeud.NumeroEcran", LocalizedGroup.Controls] ?? "Écran"} = {this.Noeud2.NumeroEcran}");

                    lignes.Add($"\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.RigiditeAxiale", LocalizedGroup.Controls] ?? "ES"} = {this.RigiditeAxiale.DisplayValueAndUnit}");
                    if (this.ModifierPrecontrainte)
                    {
                        lignes.Add($"\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Precontrainte", LocalizedGroup.Controls] ?? "P"} = {this.Precontrainte.DisplayValueAndUnit}");
                    }
                    if (this.ModifierComportementElasto)
                    {
                        lignes.Add($"\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.EffortAdmissibleCompression", LocalizedGroup.Controls] ?? "Fadm,cp"} = {this.EffortAdmissibleCompression.DisplayValueAndUnit}");
                        if (this.TravailEnTraction)
                        {
                            lignes.Add($"\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.EffortAdmissibleTraction", LocalizedGroup.Controls] ?? "Fadm,tr"} = {this.EffortAdmissibleTraction.DisplayValueAndUnit}");
                        }
                    }
                    // Thermal values appear only when ActionHelper reports thermal effects enabled
                    // for this action.
                    if (ActionHelper.IsThermalEnabled(this))
                    {
                        lignes.Add($"\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Temperature", LocalizedGroup.Controls] ?? "T"} = {this.Temperature.DisplayValueAndUnit}");
                        lignes.Add($"\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.CoefficientDilatationThermiqueLineique", LocalizedGroup.Controls] ?? "α"} = {this.CoefficientDilatationThermiqueLineique.DisplayValueAndUnit}");
                    }
                    break;
                case EnumActiverDesactiver.Desactiver:
                    lignes.Add($"{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Desactiver", LocalizedGroup.Controls]} n°{this.NumeroAction}");
                    break;
                case EnumActiverDesactiver.Modifier:
                    lignes.Add($"{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Modifier", LocalizedGroup.Controls]} n°{this.NumeroAction}");
                    lignes.Add($"\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.RigiditeAxiale", LocalizedGroup.Controls] ?? "ES"} = {this.RigiditeAxiale.DisplayValueAndUnit}");
                    if (this.ModifierPrecontrainte)
                    {
                        lignes.Add($"\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Precontrainte", LocalizedGroup.Controls] ?? "P"} = {this.Precontrainte.DisplayValueAndUnit}");
                    }
                    if (this.ModifierComportementElasto)
                    {
                        lignes.Add($"\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.EffortAdmissibleCompression", LocalizedGroup.Controls] ?? "Fadm,cp"} = {this.EffortAdmissibleCompression.DisplayValueAndUnit}");
                        if (this.TravailEnTraction)
                        {
                            lignes.Add($"\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.EffortAdmissibleTraction", LocalizedGroup.Controls] ?? "Fadm,tr"} = {this.EffortAdmissibleTraction.DisplayValueAndUnit}");
                        }
                    }
                    if (ActionHelper.IsThermalEnabled(this))
                    {
                        lignes.Add($"\t{localizer[$"KreaPrintSynthPhas.{GetType().Name}.Temperature", LocalizedGroup.Controls] ?? "T"} = {this.Temperature.DisplayValueAndUnit}");
                    }
                    break;
            }
            return lignes;
        }

        /// <summary>
        /// Only the node levels are transposed with refValue; the plan coordinates are left as they
        /// are.
        /// </summary>
        public override void Transpose(double refValue)
        {
            this.Noeud1.LevelPoint.Transpose(refValue);
            this.Noeud2.LevelPoint.Transpose(refValue);
        }
        public override string GetLocalizedActionName()
        {
            return this.TypeAction.LocalizedString();
        }

        /// <summary>
        /// Builds a separate activation of this strut with the same Identifiant. It carries copies
        /// of the nodes, prestress, elasto settings and thermal values, and is flagged with
        /// IsFakeActivation.
        /// </summary>
        public override KReaAction GetInitialAction()
        {
            ActionButon3D newAction = new ActionButon3D();
            // Must come before the CopyFrom calls because the parameterless constructor leaves the
            // Data properties unset.
            newAction.InitDataMembers();

            newAction.ParentPhase = this.ParentPhase;
            newAction.Identifiant = this.Identifiant;
            newAction.TypeActivation = EnumActiverDesactiver.Activer;
            newAction.TypeAction = this.TypeAction;
            newAction.Noeud1.CopyFrom(this.Noeud1, this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject);
            newAction.Noeud2.CopyFrom(this.Noeud2, this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject);
            newAction.ModifierPrecontrainte = this.ModifierPrecontrainte;
            newAction.Precontrainte.CopyFrom(this.Precontrainte);
            newAction.ModifierComportementElasto = this.ModifierComportementElasto;
            newAction.EffortAdmissibleCompression.CopyFrom(this.EffortAdmissibleCompression);
            newAction.EffortAdmissibleTraction.CopyFrom(this.EffortAdmissibleTraction);
            newAction.TravailEnTraction = this.TravailEnTraction;
            newAction.CoefficientDilatationThermiqueLineique.CopyFrom(this.CoefficientDilatationThermiqueLineique);
            newAction.Temperature.CopyFrom(this.Temperature);
            newAction.IsFakeActivation = true;

            return newAction;
        }
        #endregion
    }

    /// <summary>
    /// Row wrapper for editing several struts in a table. Each column property returns the strut's
    /// own Data object, so editing a cell changes that strut.
    /// </summary>
    public class ActionButon3DMultipleLine
    {
        public ActionButon3D ButonAction { get; set; }
        /// <summary>
        /// Row number shown in the table; CheckIntegrity refreshes it from the strut's
        /// NumeroAction.
        /// </summary>
        internal Data _number;

        public ActionButon3DMultipleLine()
        {
            _number = DataHelper.GetInitializedData(this._number, "Number", EnumDataType.Entier, false);
        }
        /// <summary>
        /// Table rows start with prestress, elasto behaviour and tension all enabled, so every
        /// column applies.
        /// </summary>
        public ActionButon3DMultipleLine(Phase parentPhase) : this()
        {
            ButonAction = new ActionButon3D(parentPhase);
            ButonAction.ModifierPrecontrainte = true;
            ButonAction.TravailEnTraction = true;
            ButonAction.ModifierComportementElasto = true;
        }
        #region Properties Tableau 
        public Data Number { get { return this._number; } }

        /// <summary>
        /// Not serialized; reading gives an empty string and writing does nothing when no strut is
        /// attached.
        /// </summary>
        [XmlIgnore]
        public string Nom { get { return this.ButonAction?.DisplayName ?? string.Empty; } set { this.ButonAction?.SaveUserDefinedName(value); } }
        /// <summary>
        /// One level column serves both ends, matching the shared level set by CheckGeomData.
        /// </summary>
        public Data Z { get { return this.ButonAction.Noeud1.LevelPoint; } }
        public Data X1 { get { return this.ButonAction.Noeud1.GlobalX; } }
        public Data Y1 { get { return this.ButonAction.Noeud1.GlobalY; } }
        public Data X2 { get { return this.ButonAction.Noeud2.GlobalX; } }
        public Data Y2 { get { return this.ButonAction.Noeud2.GlobalY; } }
        public Data ES { get { return this.ButonAction.RigiditeAxiale; } }
        public Data P { get { return this.ButonAction.Precontrainte; } }
        public bool TravailTraction { get { return this.ButonAction.TravailEnTraction; } set { this.ButonAction.TravailEnTraction = value; } }
        public Data FadmCp { get { return this.ButonAction.EffortAdmissibleCompression; } }
        public Data FadmTr { get { return this.ButonAction.EffortAdmissibleTraction; } }
        public Data Temperature { get { return this.ButonAction.Temperature; } }
        public Data Alpha { get { return this.ButonAction.CoefficientDilatationThermiqueLineique; } }
        #endregion

        /// <summary>
        /// Returns false when there is no strut. Both Modifier flags are forced to true before
        /// delegating, so the strut's CheckMechData validates the prestress and admissible forces
        /// of every row.
        /// </summary>
        public bool CheckIntegrity()
        {
            if (this.ButonAction == null) { return false; }
            this.Number.Value = this.ButonAction.NumeroAction;
            this.ButonAction.ModifierPrecontrainte = true;
            this.ButonAction.ModifierComportementElasto = true;
            if (!this.ButonAction.CheckIntegrity()) { return false; }

            return true;
        }

        /// <summary>
        /// Uses fixed labels instead of the localizer and always prints P. Admissible forces and
        /// thermal values follow the same conditions as the strut's own report.
        /// </summary>
        public List<string> GetStringToPrint()
        {
            if (this.ButonAction == null) return new List<string>();
            List<string> lignes = new List<string> { };

            lignes.Add($"\tButon n°{this.ButonAction.NumeroAction} :");
            lignes.Add($"\t\tz = {this.Z?.DisplayValueAndUnit ?? this.ButonAction.Noeud1.LevelPoint.DisplayValueAndUnit}");
            lignes.Add($"\t\tx1 = {this.ButonAction.Noeud1.GlobalX.DisplayValueAndUnit}");
            lignes.Add($"\t\ty1 = {this.ButonAction.Noeud1.GlobalY.DisplayValueAndUnit}");

            lignes.Add($"\t\tx2 = {this.ButonAction.Noeud2.GlobalX.DisplayValueAndUnit}");
            lignes.Add($"\t\ty2 = {this.ButonAction.Noeud2.GlobalY.DisplayValueAndUnit}");

            lignes.Add($"\t\tES = {this.ButonAction.RigiditeAxiale.DisplayValueAndUnit}");
            lignes.Add($"\t\tP = {this.ButonAction.Precontrainte.DisplayValueAndUnit}");
            if (this.ButonAction.ModifierComportementElasto)
            {
                lignes.Add($"\t\tFadm,cp = {this.ButonAction.EffortAdmissibleCompression.DisplayValueAndUnit}");
                if (this.ButonAction.TravailEnTraction)
                {
                    lignes.Add($"\t\tFadm,tr = {this.ButonAction.EffortAdmissibleTraction.DisplayValueAndUnit}");
                }
            }
            if (ActionHelper.IsThermalEnabled(this.ButonAction))
            {
                lignes.Add($"\t\tT = {this.ButonAction.Temperature.DisplayValueAndUnit}");
                lignes.Add($"\t\tα = {this.ButonAction.CoefficientDilatationThermiqueLineique.DisplayValueAndUnit}");
            }
            return lignes;
        }
    }
}
