/*
 * Defines a bracon action in the 3D model that can be activated, modified or deactivated within a
 * phase. It holds a screen node, three footing coordinates (SemelleX/Y/Z), and material, section,
 * stiffness, load and thermal values as Data objects. CheckIntegrity is the central step: it makes
 * sure every Data member exists, parses and validates the values for the current activation type,
 * and copies them back. On Modifier it inherits everything else from ActionOriginelle, and for any
 * type other than Activer it requires ActionCible. GetStringToPrint then turns the checked values
 * into localized summary lines, which differ between Activer and Modifier.
 */
using QuaviFen.ConvertibleData;
using QuaviFen.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml.Serialization;

namespace QuaviFen.Actions.Actions3D
{
    /// <summary>
    /// Data members stay null after the parameterless constructor until InitDataMembers runs, which
    /// the phase constructor and every CheckIntegrity call both do. Code that reads them before
    /// that point must account for null.
    /// </summary>
    public class ActionBracon3D : ActionDesactivable, ISingleCoordinateAction
    {
        /// <summary>
        /// When thermal analysis is disabled for this action, CheckIntegrity overwrites this with
        /// 20, whatever the user entered.
        /// </summary>
        public Data Temperature { get; set; }
        public Data ModuleYoung { get; set; }
        public Data CoefficientPoisson { get; set; }
        public Data CoefficientDilatationThermiqueLineique { get; set; }
        public Data Section { get; set; }
        public Data InertieTorsion { get; set; }
        public Data InertieFlexionHorizontale { get; set; }
        public Data InertieFlexionVerticale { get; set; }
        public Data PoidsLineique { get; set; }
        public Data Precontrainte { get; set; }
        /// <summary>
        /// Initialized inline, so it exists even after the parameterless constructor. A NumeroEcran
        /// of -1 is what CheckIntegrity treats as "no screen selected".
        /// </summary>
        public ScreenPointCoordinates Noeud { get; set; } = new ScreenPointCoordinates();
        /// <summary>
        /// SemelleX and SemelleY are compared against the structure's X and Y lengths, and SemelleZ
        /// against slab and raft base levels, in CheckIntegrity.
        /// </summary>
        public Data SemelleX { get; set; }
        public Data SemelleY { get; set; }
        public Data SemelleZ { get; set; }
        public Data RigiditeNormale { get; set; }
        public Data RigiditeTangentielle { get; set; }
        public Data RigiditeRotationelle { get; set; }
        /// <summary>
        /// Printed through a localization key built from the enum member name, falling back to the
        /// member name itself.
        /// </summary>
        public EnumConditionBord ConditionBord { get; set; }
        /// <summary>
        /// On Modifier this is taken from the original action, and it is printed only when true.
        /// </summary>
        public bool TravailTraction { get; set; }
        /// <summary>
        /// A derived display string, excluded from XML serialization because it has no setter value
        /// of its own. If the localizer returns null, it falls back to the literals "oui" and
        /// "non".
        /// </summary>
        [XmlIgnore]
        public string TravailTractionDisplay
        {
            get
            {
                return TravailTraction ? Project.Localizer[$"KreaPrintDataGen.True", LocalizedGroup.Controls] ?? "oui" : Project.Localizer[$"KreaPrintDataGen.False", LocalizedGroup.Controls] ?? "non";
            }
        }
        public BeamData SelectedBeamData { get; set; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. This one sets nothing:
        /// ParentPhase, TypeAction and the Data members are filled by deserialization or later by
        /// CheckIntegrity.
        /// </summary>
        public ActionBracon3D()
        {
        }

        /// <summary>
        /// Builds a new action attached to parentPhase. It picks the side automatically: if the
        /// phase already has a Bracon action on Gauche, the new one goes on Droite; otherwise it
        /// goes on Gauche. For example, the first action lands on Gauche and the second on Droite.
        /// </summary>
        public ActionBracon3D(Phase parentPhase)
            : base()
        {
            // Runs first so every Data member is non-null before the rest of the object is used.
            InitDataMembers();
            ParentPhase = parentPhase;
            TypeAction = EnumActions.Bracon;
            if (ActionHelper.ExisteAction(parentPhase, EnumActions.Bracon, EnumCoteParoi.Gauche))
            {
                CoteApplication = EnumCoteParoi.Droite;
            }
            else
            {
                CoteApplication = EnumCoteParoi.Gauche;
            }
        } 

        /// <summary>
        /// Validates and normalizes the action and returns true only when no error was recorded. It
        /// runs base checks, then re-creates any missing Data members. For Activer it parses and
        /// checks all inputs; for Modifier it parses the four editable values and copies the rest
        /// from the original. For Desactiver and Modifier it checks the target. Thermal values are
        /// forced last.
        /// </summary>
        public override bool CheckIntegrity()
        {
            base.CheckIntegrity();
            InitDataMembers();
            // These lengths and the geometric precision are read on every call, whatever the
            // activation type, so the full parent chain up to the project must be set.
            double xlength = ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Structure3D.RectangularStructure.XLength.Value;
            double ylength = ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Structure3D.RectangularStructure.YLength.Value;
            double precision = ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.PrecisionGeometrie.Value;
            if (TypeActivation == EnumActiverDesactiver.Activer || TypeActivation == EnumActiverDesactiver.Modifier)
            {
                if (TypeActivation == EnumActiverDesactiver.Activer)
                {
                    // -1 is the "no screen chosen" value. The node's own integrity check still
                    // runs afterwards, so both sets of messages can be reported.
                    if (Noeud.NumeroEcran == -1)
                    {
                        AddError(null, "CommonErrors.EcranNonSelectionne");
                    }
                    Noeud.CheckIntegrity(ErrorMessages, ParentPhase, "");

                    // Each input is parsed into a separate Data object, with format errors
                    // appended to ErrorMessages. The result is written back to the property only
                    // further down, and only when it is neither null nor void, so an invalid or
                    // empty entry leaves the stored value unchanged.
                    Data tData = DataHelper.CheckDataFormat(Temperature, ErrorMessages);
                    Data modYoungData = DataHelper.CheckDataFormat(ModuleYoung, ErrorMessages);
                    Data poissonData = DataHelper.CheckDataFormat(CoefficientPoisson, ErrorMessages);
                    Data secData = DataHelper.CheckDataFormat(Section, ErrorMessages);
                    Data inerTorsionData = DataHelper.CheckDataFormat(InertieTorsion, ErrorMessages);
                    Data inerFlexHorData = DataHelper.CheckDataFormat(InertieFlexionHorizontale, ErrorMessages);
                    Data inerFlexVerData = DataHelper.CheckDataFormat(InertieFlexionVerticale, ErrorMessages);
                    Data coeffThermiqueData = DataHelper.CheckDataFormat(CoefficientDilatationThermiqueLineique, ErrorMessages);
                    Data poidsLineiqueData = DataHelper.CheckDataFormat(PoidsLineique, ErrorMessages);
                    Data precontrainteData = DataHelper.CheckDataFormat(Precontrainte, ErrorMessages);
                    Data xsemelleData = DataHelper.CheckDataFormat(SemelleX, ErrorMessages);
                    Data ysemelleData = DataHelper.CheckDataFormat(SemelleY, ErrorMessages);
                    Data zsemelleData = DataHelper.CheckDataFormat(SemelleZ, ErrorMessages);
                    Data rigNData = DataHelper.CheckDataFormat(RigiditeNormale, ErrorMessages);
                    Data rigTData = DataHelper.CheckDataFormat(RigiditeTangentielle, ErrorMessages);
                    Data rigRData = DataHelper.CheckDataFormat(RigiditeRotationelle, ErrorMessages);
                    // Collects the base level of every slab and raft action at this phase.
                    // SemelleZ is then compared against each of these levels.
                    List<ActionDalle3D> dalles = ActionHelper.GetAllActionsOfTypeAtPhase(EnumActions.Dalle3D, ParentPhase, true).OfType<ActionDalle3D>().ToList();
                    List<ActionRadier3D> radiers = ActionHelper.GetAllActionsOfTypeAtPhase(EnumActions.ActionRadier3D, ParentPhase, true).OfType<ActionRadier3D>().ToList();

                    List<double> allLevels = new List<double>();
                    if (dalles != null)
                    {
                        allLevels.AddRange(dalles.Select(d => d.NiveauBaseDalle.Value));
                    }
                    if (radiers != null)
                    {
                        allLevels.AddRange(radiers.Select(r => r.NiveauBaseDalle.Value));
                    }

                    // A footing lying on a wall is rejected. For example, with xlength = 10 and
                    // precision = 0.01, an x of 9.995 gives |9.995 − 10| = 0.005 < 0.01 and adds
                    // SemelleOnWall. An x of 0.004 matches the opposite wall at 0.
                    if (!DataHelper.IsNullOrVoid(xsemelleData))
                    {
                        SemelleX.CopyFrom(xsemelleData);
                        if (Math.Abs(xsemelleData.Value) < precision || Math.Abs(xsemelleData.Value - xlength) < precision)
                        {
                            AddError(SemelleX, "BraconPanel3D.SemelleOnWall");
                        }
                    }
                    // Same wall test as X, applied along Y against 0 and ylength.
                    if (!DataHelper.IsNullOrVoid(ysemelleData))
                    {
                        SemelleY.CopyFrom(ysemelleData);
                        if (Math.Abs(ysemelleData.Value) < precision || Math.Abs(ysemelleData.Value - ylength) < precision)
                        {
                            AddError(SemelleY, "BraconPanel3D.SemelleOnWall");
                        }
                    }
                    // Compared against every collected level, with one error added per level
                    // within precision. Two slabs at the same base level that match both report
                    // SemelleOnSoil.
                    if (!DataHelper.IsNullOrVoid(zsemelleData))
                    {
                        SemelleZ.CopyFrom(zsemelleData);
                        if (allLevels.Count > 0)
                        {
                            foreach (double level in allLevels)
                            {
                                if (Math.Abs(zsemelleData.Value - level) < precision)
                                {
                                    AddError(SemelleZ, "BraconPanel3D.SemelleOnSoil");
                                }
                            }
                        }
                    }
                    // The remaining parsed values are copied back one by one, each only when it
                    // parsed to a non-void value.
                    if (!DataHelper.IsNullOrVoid(modYoungData))
                    {
                        ModuleYoung.CopyFrom(modYoungData);
                    }
                    if (!DataHelper.IsNullOrVoid(poissonData))
                    {
                        CoefficientPoisson.CopyFrom(poissonData);
                    }
                    if (!DataHelper.IsNullOrVoid(secData))
                    {
                        Section.CopyFrom(secData);
                    }
                    if (!DataHelper.IsNullOrVoid(inerTorsionData))
                    {
                        InertieTorsion.CopyFrom(inerTorsionData);
                    }
                    if (!DataHelper.IsNullOrVoid(inerFlexHorData))
                    {
                        InertieFlexionHorizontale.CopyFrom(inerFlexHorData);
                    }
                    if (!DataHelper.IsNullOrVoid(inerFlexVerData))
                    {
                        InertieFlexionVerticale.CopyFrom(inerFlexVerData);
                    }
                    if (!DataHelper.IsNullOrVoid(tData))
                    {
                        Temperature.CopyFrom(tData);
                    }
                    if (!DataHelper.IsNullOrVoid(coeffThermiqueData))
                    {
                        CoefficientDilatationThermiqueLineique.CopyFrom(coeffThermiqueData);
                    }
                    if (!DataHelper.IsNullOrVoid(poidsLineiqueData))
                    {
                        PoidsLineique.CopyFrom(poidsLineiqueData);
                    }
                    if (!DataHelper.IsNullOrVoid(precontrainteData))
                    {
                        Precontrainte.CopyFrom(precontrainteData);
                    }
                    if (!DataHelper.IsNullOrVoid(rigNData))
                    {
                        RigiditeNormale.CopyFrom(rigNData);
                    }
                    if (!DataHelper.IsNullOrVoid(rigTData))
                    {
                        RigiditeTangentielle.CopyFrom(rigTData);
                    }
                    if (!DataHelper.IsNullOrVoid(rigRData))
                    {
                        RigiditeRotationelle.CopyFrom(rigRData);
                    }                   
                }
                else if (TypeActivation == EnumActiverDesactiver.Modifier)
                {
                    // Only temperature, Young's modulus, linear weight and prestress are editable
                    // on Modifier. Everything else comes from the original action.
                    Data tData = DataHelper.CheckDataFormat(Temperature, ErrorMessages);
                    Data modYoungData = DataHelper.CheckDataFormat(ModuleYoung, ErrorMessages);
                    Data poidsLineiqueData = DataHelper.CheckDataFormat(PoidsLineique, ErrorMessages);
                    Data precontrainteData = DataHelper.CheckDataFormat(Precontrainte, ErrorMessages);
                    // Nothing is copied unless both the target and the original are set and the
                    // original is an ActionBracon3D. Otherwise the editable values parsed above
                    // are discarded.
                    if (ActionCible != null && ActionOriginelle != null)
                    {
                        if (ActionOriginelle is ActionBracon3D braconOr)
                        {
                            // The side, node, footings, section and stiffness values are inherited
                            // unchanged from the original, so a modification cannot move the
                            // action or change its cross-section.
                            CoteApplication = braconOr.CoteApplication;
                            Noeud.CopyFrom(braconOr.Noeud, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject);
                            SemelleX.CopyFrom(braconOr.SemelleX);
                            SemelleY.CopyFrom(braconOr.SemelleY);
                            SemelleZ.CopyFrom(braconOr.SemelleZ);
                            CoefficientPoisson.CopyFrom(braconOr.CoefficientPoisson);
                            Section.CopyFrom(braconOr.Section);
                            InertieTorsion.CopyFrom(braconOr.InertieTorsion);
                            InertieFlexionHorizontale.CopyFrom(braconOr.InertieFlexionHorizontale);
                            InertieFlexionVerticale.CopyFrom(braconOr.InertieFlexionVerticale);
                            CoefficientDilatationThermiqueLineique.CopyFrom(braconOr.CoefficientDilatationThermiqueLineique);
                            RigiditeNormale.CopyFrom(braconOr.RigiditeNormale);
                            RigiditeTangentielle.CopyFrom(braconOr.RigiditeTangentielle);
                            RigiditeRotationelle.CopyFrom(braconOr.RigiditeRotationelle);
                            ConditionBord = braconOr.ConditionBord;
                            TravailTraction = braconOr.TravailTraction;
                            // Each editable value falls back to the original's value when the user
                            // left it empty. For example, an empty E field keeps the original
                            // modulus, while a typed value replaces it.
                            if (DataHelper.IsNullOrVoid(modYoungData))
                            {
                                ModuleYoung.CopyFrom(braconOr.ModuleYoung);
                            }
                            else
                            {
                                ModuleYoung.CopyFrom(modYoungData);
                            }
                            if (DataHelper.IsNullOrVoid(tData))
                            {
                                Temperature.CopyFrom(braconOr.Temperature);
                            }
                            else
                            {
                                Temperature.CopyFrom(tData);
                            }
                            if (DataHelper.IsNullOrVoid(poidsLineiqueData))
                            {
                                PoidsLineique.CopyFrom(braconOr.PoidsLineique);
                            }
                            else
                            {
                                PoidsLineique.CopyFrom(poidsLineiqueData);
                            }
                            if (DataHelper.IsNullOrVoid(precontrainteData))
                            {
                                Precontrainte.CopyFrom(braconOr.Precontrainte);
                            }
                            else
                            {
                                Precontrainte.CopyFrom(precontrainteData);
                            }
                        }
                    }
                }
            }
            // For Desactiver and Modifier, the target must be among the active Bracon actions at
            // this phase, excluding this one. A target that is no longer active is cleared, which
            // then triggers the "no selection" error.
            if (TypeActivation != EnumActiverDesactiver.Activer)
            {
                var actions = ActionHelper.GetActionsActivesAtPhase(EnumActions.Bracon, ParentPhase, true, this).OfType<KReaAction>().ToList();
                if (ActionCible != null && !KReaAction.SearchActionInListDesactivableByGuid(actions, ActionCible.Identifiant))
                {
                    ActionCible = null;
                }
                if (ActionCible == null)
                {
                    AddError(null, "LiernePanel3D.AucuneSelection");
                }
            }
            // Runs after all copying, so with thermal analysis disabled the stored T is always 20
            // and α is always 0.00001, even if inherited or typed values differ.
            if (!ActionHelper.IsThermalEnabled(this))
            {
                Temperature.Value = 20;
                CoefficientDilatationThermiqueLineique.Value = 0.00001d;
            }
            // Errors added anywhere above, including by base.CheckIntegrity and
            // Noeud.CheckIntegrity through ErrorMessages, make this return false.
            return !HasError;
        }


        /// <summary>
        /// Each member is passed through GetInitializedData with its display symbol and data type,
        /// and the result is reassigned. This lets the method run repeatedly, from the phase
        /// constructor and from every CheckIntegrity call, without the caller testing for null
        /// first.
        /// </summary>
        private void InitDataMembers()
        {
            SemelleX = DataHelper.GetInitializedData(SemelleX, "Sx", EnumDataType.DistanceCote);
            SemelleY = DataHelper.GetInitializedData(SemelleY, "Sy", EnumDataType.DistanceCote);
            SemelleZ = DataHelper.GetInitializedData(SemelleZ, "Sz", EnumDataType.DistanceCote);
            ModuleYoung = DataHelper.GetInitializedData(ModuleYoung, "E", EnumDataType.Rigidite);
            CoefficientPoisson = DataHelper.GetInitializedData(CoefficientPoisson, "ν", EnumDataType.SansUnite);
            // An empty Poisson coefficient defaults to 0.2, so a freshly created action already
            // has a value here.
            if (DataHelper.IsNullOrVoid(CoefficientPoisson))
            {
                CoefficientPoisson.Value = 0.2d;
            }
            Section = DataHelper.GetInitializedData(Section, "S", EnumDataType.AireCentimetres);
            InertieTorsion = DataHelper.GetInitializedData(InertieTorsion, "J", EnumDataType.Inertie);
            InertieFlexionHorizontale = DataHelper.GetInitializedData(InertieFlexionHorizontale, "Iy", EnumDataType.Inertie);
            InertieFlexionVerticale = DataHelper.GetInitializedData(InertieFlexionVerticale, "Iz", EnumDataType.Inertie);
            Temperature = DataHelper.GetInitializedData(Temperature, "T", EnumDataType.Temperature);
            CoefficientDilatationThermiqueLineique = DataHelper.GetInitializedData(CoefficientDilatationThermiqueLineique, "α", EnumDataType.ParVariationTemperature);
            PoidsLineique = DataHelper.GetInitializedData(PoidsLineique, "w", EnumDataType.PoidsLineique);
            Precontrainte = DataHelper.GetInitializedData(Precontrainte, "P", EnumDataType.Effort);
            RigiditeNormale = DataHelper.GetInitializedData(RigiditeNormale, "Kn", EnumDataType.Raideur);
            RigiditeTangentielle = DataHelper.GetInitializedData(RigiditeTangentielle, "Kt", EnumDataType.Raideur);
            RigiditeRotationelle = DataHelper.GetInitializedData(RigiditeRotationelle, "Kc", EnumDataType.RaideurEnRotation);
        }
        /// <summary>
        /// The display name depends only on TypeAction, so every Bracon action shares the same
        /// name.
        /// </summary>
        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
        /// <summary>
        /// Builds the phase summary lines. The first line is keyed by runtime type name and
        /// activation type, for example "KreaPrintSynthPhas.ActionBracon3D.Activer", and is
        /// followed by the side label and action number. Desactiver prints only that header line.
        /// Activer and Modifier add the indented property lines.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            ILocalizer localizer = Project.Localizer;
            List<string> list = new List<string>();
            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    // The side label key is built from the enum member name, for example
                    // "KreaPrintSynthPhas.Action.Gauche".
                    list.Add($"{localizer["KreaPrintSynthPhas." + GetType().Name + ".Activer", LocalizedGroup.Controls]} {localizer[$"KreaPrintSynthPhas.Action.{CoteApplication}", LocalizedGroup.Controls]} n°{NumeroAction}");
                    AddBraconPropertiesToPrint(list, ActionHelper.IsThermalEnabled(this));
                    break;
                case EnumActiverDesactiver.Desactiver:
                    list.Add($"{localizer["KreaPrintSynthPhas." + GetType().Name + ".Desactiver", LocalizedGroup.Controls]} n°{NumeroAction}");
                    break;
                case EnumActiverDesactiver.Modifier:
                    list.Add($"{localizer["KreaPrintSynthPhas." + GetType().Name + ".Modifier", LocalizedGroup.Controls]} {localizer[$"KreaPrintSynthPhas.Action.{CoteApplication}", LocalizedGroup.Controls]} n°{NumeroAction}");
                    AddBraconPropertiesToPrint(list, ActionHelper.IsThermalEnabled(this));
                    break;
            }
            return list;
        }
        /// <summary>
        /// Appends one tab-indented "label = value" line per property. Each label falls back to the
        /// symbol shown in the code when the localizer returns null. Node, footings, Poisson,
        /// section and inertias are listed only for Activer, since Modifier inherits them
        /// unchanged; the other values appear in both cases.
        /// </summary>
        private void AddBraconPropertiesToPrint(List<string> list, bool thermalEnabled)
        {
            ILocalizer localizer = Project.Localizer;
            if (TypeActivation == EnumActiverDesactiver.Activer)
            {
                list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud.AbscissePoint", LocalizedGroup.Controls] ?? "ξ") + " = " + Noeud.AbscissePoint.DisplayValueAndUnit);
                list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud.LevelPoint", LocalizedGroup.Controls] ?? "z") + " = " + Noeud.LevelPoint.DisplayValueAndUnit);
                list.Add($"\t{(localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud.NumeroEcran", LocalizedGroup.Controls] ?? "Écran")} = {Noeud.NumeroEcran}");
                list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".SemelleX", LocalizedGroup.Controls] ?? "Sx") + " = " + SemelleX.DisplayValueAndUnit);
                list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".SemelleY", LocalizedGroup.Controls] ?? "Sy") + " = " + SemelleY.DisplayValueAndUnit);
                list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".SemelleZ", LocalizedGroup.Controls] ?? "Sz") + " = " + SemelleZ.DisplayValueAndUnit);
            }
            list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".ModuleYoung", LocalizedGroup.Controls] ?? "E") + " = " + ModuleYoung.DisplayValueAndUnit);
            if (TypeActivation == EnumActiverDesactiver.Activer)
            {
                list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".CoefficientPoisson", LocalizedGroup.Controls] ?? "ν") + " = " + CoefficientPoisson.DisplayValueAndUnit);
                list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Section", LocalizedGroup.Controls] ?? "S") + " = " + Section.DisplayValueAndUnit);
                list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".InertieTorsion", LocalizedGroup.Controls] ?? "J") + " = " + InertieTorsion.DisplayValueAndUnit);
                list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".InertieFlexionHorizontale", LocalizedGroup.Controls] ?? "Iy") + " = " + InertieFlexionHorizontale.DisplayValueAndUnit);
                list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".InertieFlexionVerticale", LocalizedGroup.Controls] ?? "Iz") + " = " + InertieFlexionVerticale.DisplayValueAndUnit);
            }
            list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".PoidsLineique", LocalizedGroup.Controls] ?? "w") + " = " + PoidsLineique.DisplayValueAndUnit);
            // Prestress is printed only when it is set and non-zero. For example, P = 0 produces
            // no line, while P = 50 does.
            if (!DataHelper.IsNullOrVoid(Precontrainte) && Precontrainte.Value != 0)
            {
                list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Precontrainte", LocalizedGroup.Controls] ?? "P") + " = " + Precontrainte.DisplayValueAndUnit);
            }
            list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".RigiditeNormale", LocalizedGroup.Controls] ?? "kn") + " = " + RigiditeNormale.DisplayValueAndUnit);
            list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".RigiditeTangentielle", LocalizedGroup.Controls] ?? "kt") + " = " + RigiditeTangentielle.DisplayValueAndUnit);
            list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".RigiditeRotationelle", LocalizedGroup.Controls] ?? "kc") + " = " + RigiditeRotationelle.DisplayValueAndUnit);
            // The condition type is looked up under a per-member key, for example
            // "...ConditionBord.<member>", and falls back to the enum name when no translation
            // exists.
            string kind = localizer[$"KreaPrintSynthPhas.{GetType().Name}.ConditionBord.{ConditionBord}", LocalizedGroup.Controls] ?? ConditionBord.ToString();
            list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".ConditionBord", LocalizedGroup.Controls] ?? "Type de liaison") + " = " + kind);
            // Only a true value produces a line, and that line is a bare label with no "= value"
            // part.
            if (TravailTraction)
            {
                list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".TravailTraction", LocalizedGroup.Controls] ?? "Travail en traction"));
            }
            // The thermal lines follow the flag passed in. When thermal analysis is disabled they
            // are omitted, which hides the forced 20 and 0.00001 set by CheckIntegrity.
            if (thermalEnabled)
            {
                list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Temperature", LocalizedGroup.Controls] ?? "T") + " = " + Temperature.DisplayValueAndUnit);
                list.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".CoefficientDilatationThermiqueLineique", LocalizedGroup.Controls] ?? "α") + " = " + CoefficientDilatationThermiqueLineique.DisplayValueAndUnit);
            }
        }

        /// <summary>
        /// Only the node's LevelPoint receives refValue. SemelleZ and the other values are left as
        /// they are.
        /// </summary>
        public override void Transpose(double refValue)
        {
            this.Noeud.LevelPoint.Transpose(refValue);
        }
    }
}
