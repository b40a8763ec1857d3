/*
 * Describes a 3D beam action between two screen nodes in a phase, with its material, section and
 * load values held as Data objects, and validates, completes and prints it. Building it with a
 * parent phase initializes the Data members and picks the application side. CheckIntegrity then
 * works by TypeActivation: for an activation it checks the two nodes, rejects duplicates of other
 * active beams and beams lying on a wall, and normalizes the Data values; for a modification it
 * fills the action from the original action. GetStringToPrint turns the current state into
 * localized report lines, and Transpose moves the node levels. Errors collect through AddError and
 * ErrorMessages, and HasError decides the validation result.
 */
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales;
using QuaviFen.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace QuaviFen.Actions.Actions3D;
#pragma warning disable S2365

/// <summary>
/// Action poutre 3D
/// </summary>
/// <seealso cref="QuaviFen.Actions.ActionDesactivable" />
/// <seealso cref="QuaviFen.Actions.IDoubleCoordinateAction" />
public class ActionPoutre3D : ActionDesactivable, IDoubleCoordinateAction
{
    /// <summary>
    /// Gets or sets the temperature.
    /// </summary>
    /// <value>
    /// The temperature.
    /// </value>
    public Data Temperature
    {
        // Like the other Data properties, it stays null after the parameterless constructor until
        // InitDataMembers runs. When thermal effects are disabled, CheckIntegrity overwrites its
        // value with 20.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the module young.
    /// </summary>
    /// <value>
    /// The module young.
    /// </value>
    public Data ModuleYoung
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the coefficient poisson.
    /// </summary>
    /// <value>
    /// The coefficient poisson.
    /// </value>
    public Data CoefficientPoisson
    {
        // Set to 0.2 in InitDataMembers when it is null or void. In a modification it is always
        // taken from the original action.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the coefficient dilatation thermique lineique.
    /// </summary>
    /// <value>
    /// The coefficient dilatation thermique lineique.
    /// </value>
    public Data CoefficientDilatationThermiqueLineique
    {
        // Forced to 1e-05 by CheckIntegrity when ActionHelper.IsThermalEnabled returns false, so
        // an entered value survives validation only when thermal effects are enabled.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the section.
    /// </summary>
    /// <value>
    /// The section.
    /// </value>
    public Data Section
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the inertie torsion.
    /// </summary>
    /// <value>
    /// The inertie torsion.
    /// </value>
    public Data InertieTorsion
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the inertie flexion horizontale.
    /// </summary>
    /// <value>
    /// The inertie flexion horizontale.
    /// </value>
    public Data InertieFlexionHorizontale
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the inertie flexion verticale.
    /// </summary>
    /// <value>
    /// The inertie flexion verticale.
    /// </value>
    public Data InertieFlexionVerticale
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the poids lineique.
    /// </summary>
    /// <value>
    /// The poids lineique.
    /// </value>
    public Data PoidsLineique
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the condition bord.
    /// </summary>
    /// <value>
    /// The condition bord.
    /// </value>
    public EnumConditionBord ConditionBord
    {
        // Not validated in this class. GetStringToPrint looks up a localized label keyed by its
        // enum name and falls back to ToString.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets whether the structure works uniquely in traction.
    /// </summary>
    /// <value>
    ///   <c>true</c> if the structure works uniquely in traction; otherwise, <c>false</c>.
    /// </value>
    public bool TravailTraction
    {
        // Feeds TravailTractionDisplay, which is the text the printed report shows.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the selected beam data.
    /// </summary>
    /// <value>
    /// The selected beam data.
    /// </value>
    public BeamData SelectedBeamData { get; set; }

    /// <summary>
    /// Gets or sets the precontrainte.
    /// </summary>
    /// <value>
    /// The precontrainte.
    /// </value>
    public Data Precontrainte
    {
        // Printed in an activation only when it is non-zero, but in a modification whenever it is
        // not void, so a zero prestress appears only in the second case.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the first node.
    /// </summary>
    /// <value>
    /// The first node.
    /// </value>
    public ScreenPointCoordinates Noeud1 { get; set; } = new();

    /// <summary>
    /// Gets or sets the second node.
    /// </summary>
    /// <value>
    /// The second node.
    /// </value>
    public ScreenPointCoordinates Noeud2 { get; set; } = new();

    /// <summary>
    /// Gets the temporary travail traction.
    /// </summary>
    /// <value>
    /// The temporary travail traction.
    /// </value>
    [XmlIgnore]
    public string TravailTractionDisplay => TravailTraction ? Project.Localizer["KreaPrintDataGen.True", LocalizedGroup.Controls] ?? "oui" : Project.Localizer["KreaPrintDataGen.False", LocalizedGroup.Controls] ?? "non";

    /// <summary>
    /// Initializes a new instance of the <see cref="ActionPoutre3D"/> class.
    /// </summary>
    public ActionPoutre3D()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ActionPoutre3D" /> class.
    /// </summary>
    /// <param name="parentPhase">The parent phase.</param>
    public ActionPoutre3D(Phase parentPhase)
    {
        // InitDataMembers runs first so every Data property is assigned before the phase and type
        // are set. The parameterless constructor skips this step and leaves those properties null.
        InitDataMembers();
        ParentPhase = parentPhase;
        TypeAction = EnumActions.Poutre3D;

        // The side defaults to the left. It switches to the right only when
        // ActionHelper.ExisteAction finds a Poutre3D action on the left side in the parent phase,
        // so a second beam in a phase goes to the right.
        if (ActionHelper.ExisteAction(parentPhase, EnumActions.Poutre3D, EnumCoteParoi.Gauche, null))
        {
            CoteApplication = EnumCoteParoi.Droite;
        }
        else
        {
            CoteApplication = EnumCoteParoi.Gauche;
        }
    }

    /// <summary>
    /// Checks the integrity.
    /// </summary>
    /// <returns></returns>
    public override bool CheckIntegrity()
    {
        // The base result is discarded, but errors added by the base class still count, because
        // the return value comes from HasError at the end.
        _ = base.CheckIntegrity();

        // Run again here so that an object built by the parameterless constructor has every Data
        // property assigned before the checks below read them.
        InitDataMembers();
        if (TypeActivation is EnumActiverDesactiver.Activer or EnumActiverDesactiver.Modifier)
        {
            if (TypeActivation == EnumActiverDesactiver.Activer)
            {
                // Both nodes must sit on different screens. An identical NumeroEcran adds an
                // error, but validation goes on so that all problems are reported together.
                if (Noeud1.NumeroEcran == Noeud2.NumeroEcran)
                {
                    AddError(null, "CommonErrors.EcransIdentiques");
                }

                // Node errors go straight into ErrorMessages with an empty prefix.
                Noeud1.CheckIntegrity(ErrorMessages, ParentPhase, "");
                Noeud2.CheckIntegrity(ErrorMessages, ParentPhase, "");

                // Gathers the Poutre3D actions active at this phase, passing checkCurrent and this
                // instance. The list must hold only ActionPoutre3D objects, since Cast throws on
                // any other type.
                List<ActionPoutre3D> oAncrages = ActionHelper.GetActionsActivesAtPhase(EnumActions.Poutre3D, ParentPhase, checkCurrent: true, this).Cast<ActionPoutre3D>().ToList();
                if (oAncrages is { Count: > 0 })
                {
                    int i = 0;
                    var conditionOk = true;
                    // Scans until the first duplicate is found. Because conditionOk starts true,
                    // an empty list reports nothing.
                    while (conditionOk && i < oAncrages.Count)
                    {
                        ScreenPointCoordinates ns1 = oAncrages[i].Noeud1;
                        ScreenPointCoordinates ns2 = oAncrages[i].Noeud2;

                        // A beam is a duplicate when its nodes match an existing beam's nodes in
                        // the same order or in reverse. Example: the existing beam runs A to B and
                        // this one runs B to A. The first clause is true because ns1 (A) differs
                        // from Noeud1 (B). The second clause is false because ns1 equals Noeud2
                        // and ns2 equals Noeud1. So conditionOk becomes false and the loop stops.
                        conditionOk = (!ns1.AreSameCoordinates(Noeud1, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject) ||
                            !ns2.AreSameCoordinates(Noeud2, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject)) &&
                            (!ns1.AreSameCoordinates(Noeud2, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject) ||
                            !ns2.AreSameCoordinates(Noeud1, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject));
                        i++;
                    }
                    if (!conditionOk)
                    {
                        AddError(null, "CommonErrors.AncrageDuplication");
                    }
                }

                // A beam whose two nodes coincide in plan with a wall's two end nodes, in either
                // order and within the project's geometric precision, lies along that wall and is
                // rejected. Only 2D coordinates are compared, so levels are ignored. Each matching
                // wall adds its own error.
                List<WallStructure> aWalls = ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Structure3D.GetWalls();
                var precision = ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.PrecisionGeometrie.Value;
                foreach (WallStructure wll in aWalls)
                {
                    if ((Noeud1.AreSameCoordinates2D(wll.Node1, precision) && Noeud2.AreSameCoordinates2D(wll.Node2, precision))
                        || (Noeud2.AreSameCoordinates2D(wll.Node1, precision) && Noeud1.AreSameCoordinates2D(wll.Node2, precision)))
                    {
                        AddError(null, "CommonErrors.AlongPolyline");
                    }
                }

                if (Noeud1.NumeroEcran == Noeud2.NumeroEcran)
                {
                    AddError(null, "CommonErrors.EcransIdentiques");
                }

                // Each property is checked with DataHelper.CheckDataFormat, which writes its
                // errors into ErrorMessages. The returned Data is copied back into the property
                // only when it is not null or void; otherwise the stored property keeps its
                // current content.
                Data temperature = DataHelper.CheckDataFormat(Temperature, ErrorMessages, "");
                Data moduleYoung = DataHelper.CheckDataFormat(ModuleYoung, ErrorMessages, "");
                Data coefficientPoisson = DataHelper.CheckDataFormat(CoefficientPoisson, ErrorMessages, "");
                Data section = DataHelper.CheckDataFormat(Section, ErrorMessages, "");
                Data inertieTorsion = DataHelper.CheckDataFormat(InertieTorsion, ErrorMessages, "");
                Data inertieFlexionHorizontale = DataHelper.CheckDataFormat(InertieFlexionHorizontale, ErrorMessages, "");
                Data inertieFlexionVerticale = DataHelper.CheckDataFormat(InertieFlexionVerticale, ErrorMessages, "");
                Data coefficientDilatationThermiqueLineique = DataHelper.CheckDataFormat(CoefficientDilatationThermiqueLineique, ErrorMessages, "");
                Data poidsLineique = DataHelper.CheckDataFormat(PoidsLineique, ErrorMessages, "");
                Data precontrainte = DataHelper.CheckDataFormat(Precontrainte, ErrorMessages, "");

                if (!DataHelper.IsNullOrVoid(moduleYoung))
                {
                    ModuleYoung.CopyFrom(moduleYoung);
                }

                if (!DataHelper.IsNullOrVoid(coefficientPoisson))
                {
                    CoefficientPoisson.CopyFrom(coefficientPoisson);
                }

                if (!DataHelper.IsNullOrVoid(section))
                {
                    Section.CopyFrom(section);
                }

                if (!DataHelper.IsNullOrVoid(inertieTorsion))
                {
                    InertieTorsion.CopyFrom(inertieTorsion);
                }

                if (!DataHelper.IsNullOrVoid(inertieFlexionHorizontale))
                {
                    InertieFlexionHorizontale.CopyFrom(inertieFlexionHorizontale);
                }

                if (!DataHelper.IsNullOrVoid(inertieFlexionVerticale))
                {
                    InertieFlexionVerticale.CopyFrom(inertieFlexionVerticale);
                }

                if (!DataHelper.IsNullOrVoid(temperature))
                {
                    Temperature.CopyFrom(temperature);
                }

                if (!DataHelper.IsNullOrVoid(coefficientDilatationThermiqueLineique))
                {
                    CoefficientDilatationThermiqueLineique.CopyFrom(coefficientDilatationThermiqueLineique);
                }

                if (!DataHelper.IsNullOrVoid(poidsLineique))
                {
                    PoidsLineique.CopyFrom(poidsLineique);
                }

                if (!DataHelper.IsNullOrVoid(precontrainte))
                {
                    Precontrainte.CopyFrom(precontrainte);
                }
            }
            else
            {
                // A modification checks only the four values it may override; the rest is taken
                // from the original action below.
                Data temperature = DataHelper.CheckDataFormat(Temperature, ErrorMessages, "");
                Data moduleYoung = DataHelper.CheckDataFormat(ModuleYoung, ErrorMessages, "");
                Data poidsLineique = DataHelper.CheckDataFormat(PoidsLineique, ErrorMessages, "");
                Data precontrainte = DataHelper.CheckDataFormat(Precontrainte, ErrorMessages, "");

                // Copying needs both a target and an original. When either is missing, nothing is
                // filled here, and a missing target is reported by the check after this block.
                if (ActionCible != null && ActionOriginelle != null)
                {
                    if (ActionOriginelle is ActionPoutre3D oAncrageBase)
                    {
                        // Side, nodes and section properties always come from the original, so any
                        // values entered on the modification for them are overwritten.
                        CoteApplication = oAncrageBase.CoteApplication;
                        Noeud1.CopyFrom(oAncrageBase.Noeud1, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject);
                        Noeud2.CopyFrom(oAncrageBase.Noeud2, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject);
                        CoefficientPoisson.CopyFrom(oAncrageBase.CoefficientPoisson);
                        Section.CopyFrom(oAncrageBase.Section);
                        InertieTorsion.CopyFrom(oAncrageBase.InertieTorsion);
                        InertieFlexionHorizontale.CopyFrom(oAncrageBase.InertieFlexionHorizontale);
                        InertieFlexionVerticale.CopyFrom(oAncrageBase.InertieFlexionVerticale);
                        CoefficientDilatationThermiqueLineique.CopyFrom(oAncrageBase.CoefficientDilatationThermiqueLineique);
                        // Each overridable value uses the checked entry when it is not void and
                        // otherwise falls back to the original's value. Example: if E is left void
                        // and T is entered, E keeps the original's modulus and T takes the new
                        // temperature.
                        if (DataHelper.IsNullOrVoid(moduleYoung))
                        {
                            ModuleYoung.CopyFrom(oAncrageBase.ModuleYoung);
                        }
                        else
                        {
                            ModuleYoung.CopyFrom(moduleYoung);
                        }

                        if (DataHelper.IsNullOrVoid(temperature))
                        {
                            Temperature.CopyFrom(oAncrageBase.Temperature);
                        }
                        else
                        {
                            Temperature.CopyFrom(temperature);
                        }

                        if (DataHelper.IsNullOrVoid(poidsLineique))
                        {
                            PoidsLineique.CopyFrom(oAncrageBase.PoidsLineique);
                        }
                        else
                        {
                            PoidsLineique.CopyFrom(poidsLineique);
                        }

                        if (DataHelper.IsNullOrVoid(precontrainte))
                        {
                            Precontrainte.CopyFrom(oAncrageBase.Precontrainte);
                        }
                        else
                        {
                            Precontrainte.CopyFrom(precontrainte);
                        }
                    }
                }
            }
        }

        // Deactivations and modifications must point at a Poutre3D action still active at this
        // phase. A target whose Identifiant is not found among those actions is cleared, so a
        // stale reference ends in the same no-selection error as an empty one.
        if (TypeActivation != EnumActiverDesactiver.Activer)
        {
            List<KReaAction> aAncrage = ActionHelper.GetActionsActivesAtPhase(EnumActions.Poutre3D, ParentPhase, checkCurrent: true, this).OfType<KReaAction>().ToList();
            if (ActionCible != null && !SearchActionInListDesactivableByGuid(aAncrage, ActionCible.Identifiant))
            {
                ActionCible = null;
            }

            if (ActionCible == null)
            {
                AddError(null, "LiernePanel3D.AucuneSelection");
            }
        }

        // Runs for every activation type and after all the copies above. With thermal effects off,
        // the temperature is therefore always 20 and the expansion coefficient 1e-05, whatever was
        // entered or inherited.
        if (!ActionHelper.IsThermalEnabled(this))
        {
            Temperature.Value = 20d;
            CoefficientDilatationThermiqueLineique.Value = 1e-05;
        }

        // True only when no error was recorded, either by the base class or by this method.
        return !HasError;
    }

    private void InitDataMembers()
    {
        // Each Data property goes through GetInitializedData with its current value, display
        // symbol and EnumDataType, and the result is stored back. This runs from the parent-phase
        // constructor and at the start of each CheckIntegrity.
        ModuleYoung = DataHelper.GetInitializedData(ModuleYoung, "E", EnumDataType.Rigidite);
        CoefficientPoisson = DataHelper.GetInitializedData(CoefficientPoisson, "ν", EnumDataType.SansUnite);
        // Only the Poisson coefficient gets a default here, 0.2, when it is null or void; other
        // void values stay void.
        if (DataHelper.IsNullOrVoid(CoefficientPoisson))
        {
            CoefficientPoisson.Value = 0.2;
        }

        Section = DataHelper.GetInitializedData(Section, "S", EnumDataType.AireCentimetres);
        InertieTorsion = DataHelper.GetInitializedData(InertieTorsion, "J", EnumDataType.Inertie);
        InertieFlexionHorizontale = DataHelper.GetInitializedData(InertieFlexionHorizontale, "Iy", EnumDataType.Inertie);
        InertieFlexionVerticale = DataHelper.GetInitializedData(InertieFlexionVerticale, "Iz", EnumDataType.Inertie);
        Temperature = DataHelper.GetInitializedData(Temperature, "T", EnumDataType.Temperature);
        CoefficientDilatationThermiqueLineique = DataHelper.GetInitializedData(CoefficientDilatationThermiqueLineique, "α", EnumDataType.ParVariationTemperature);
        PoidsLineique = DataHelper.GetInitializedData(PoidsLineique, "w", EnumDataType.PoidsLineique);
        Precontrainte = DataHelper.GetInitializedData(Precontrainte, "P", EnumDataType.Effort);
    }

    /// <summary>
    /// Gets the name of the localized action.
    /// </summary>
    /// <returns></returns>
    public override string GetLocalizedActionName()
    {
        // The name depends only on the action type, so it is the same for every TypeActivation.
        return TypeAction.LocalizedString();
    }

    /// <summary>
    /// Gets the string to print.
    /// </summary>
    /// <param name="forElu">if set to <c>true</c> [for eLU].</param>
    /// <returns></returns>
    public override List<string> GetStringToPrint(bool forElu)
    {
        // Every label is looked up with a key built from the runtime type name. Where a lookup
        // returns null, the literal after ?? is printed instead.
        ILocalizer localizer = Project.Localizer;
        List<string> oRetour = new();
        string sConditionBord = "";
        switch (TypeActivation)
        {
            case EnumActiverDesactiver.Activer:
                // The header joins the activation label, the localized side and the action number.
                // Unlike the lines below it, it has no fallback when a lookup returns null.
                oRetour.Add(localizer["KreaPrintSynthPhas." + GetType().Name + ".Activer", LocalizedGroup.Controls] + " " + localizer[$"KreaPrintSynthPhas.Action.{CoteApplication}", LocalizedGroup.Controls] + " n°" + NumeroAction);
                oRetour.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud1", LocalizedGroup.Controls] ?? "Nœud 1") + ":");
                // The first node lists its level, X and Y; the second node below lists X and Y.
                oRetour.Add("\t\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud.LevelPoint", LocalizedGroup.Controls] ?? "z") + " = " + Noeud1.LevelPoint.DisplayValueAndUnit);
                oRetour.Add("\t\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud.GlobalX", LocalizedGroup.Controls] ?? "X") + " = " + Noeud1.GlobalX.DisplayValueAndUnit);
                oRetour.Add("\t\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud.GlobalY", LocalizedGroup.Controls] ?? "Y") + " = " + Noeud1.GlobalY.DisplayValueAndUnit);
                oRetour.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud2", LocalizedGroup.Controls] ?? "Nœud 2") + ":");
                oRetour.Add("\t\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud.GlobalX", LocalizedGroup.Controls] ?? "X") + " = " + Noeud2.GlobalX.DisplayValueAndUnit);
                oRetour.Add("\t\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Noeud.GlobalY", LocalizedGroup.Controls] ?? "Y") + " = " + Noeud2.GlobalY.DisplayValueAndUnit);
                oRetour.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".ModuleYoung", LocalizedGroup.Controls] ?? "E") + " = " + ModuleYoung.DisplayValueAndUnit);
                oRetour.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".CoefficientPoisson", LocalizedGroup.Controls] ?? "ν") + " = " + CoefficientPoisson.DisplayValueAndUnit);
                oRetour.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Section", LocalizedGroup.Controls] ?? "S") + " = " + Section.DisplayValueAndUnit);
                oRetour.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".InertieTorsion", LocalizedGroup.Controls] ?? "J") + " = " + InertieTorsion.DisplayValueAndUnit);
                oRetour.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".InertieFlexionHorizontale", LocalizedGroup.Controls] ?? "Iy") + " = " + InertieFlexionHorizontale.DisplayValueAndUnit);
                oRetour.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".InertieFlexionVerticale", LocalizedGroup.Controls] ?? "Iz") + " = " + InertieFlexionVerticale.DisplayValueAndUnit);
                oRetour.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".PoidsLineique", LocalizedGroup.Controls] ?? "w") + " = " + PoidsLineique.DisplayValueAndUnit);
                // The boundary condition label is looked up for each enum value and falls back to
                // the enum name.
                sConditionBord = localizer[$"KreaPrintSynthPhas.{GetType().Name}.ConditionBord.{ConditionBord}", LocalizedGroup.Controls] ?? ConditionBord.ToString();
                oRetour.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".ConditionBord", LocalizedGroup.Controls] ?? "Condition de bord") + " = " + sConditionBord);
                oRetour.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".TravailTraction", LocalizedGroup.Controls] ?? "Travail en traction") + " : " + TravailTractionDisplay);
                // Prestress is listed only when it is set and non-zero, and the thermal pair only
                // when thermal effects are enabled.
                if (Precontrainte != null && !DataHelper.IsNullOrVoid(Precontrainte) && Precontrainte.Value != 0)
                {
                    oRetour.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Precontrainte", LocalizedGroup.Controls] ?? "P") + " = " + Precontrainte.DisplayValueAndUnit);
                }

                if (ActionHelper.IsThermalEnabled(this))
                {
                    oRetour.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Temperature", LocalizedGroup.Controls] ?? "T") + " = " + Temperature.DisplayValueAndUnit);
                    oRetour.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".CoefficientDilatationThermiqueLineique", LocalizedGroup.Controls] ?? "α") + " = " + CoefficientDilatationThermiqueLineique.DisplayValueAndUnit);
                }
                break;
            // A deactivation prints only its header line.
            case EnumActiverDesactiver.Desactiver:
                oRetour.Add(localizer["KreaPrintSynthPhas." + GetType().Name + ".Desactiver", LocalizedGroup.Controls] + " n°" + NumeroAction);
                break;
            case EnumActiverDesactiver.Modifier:
                // A modification prints only the values it may override. Its prestress line
                // appears even when the value is zero, and under thermal effects only the
                // temperature is added, not the expansion coefficient.
                oRetour.Add(localizer["KreaPrintSynthPhas." + GetType().Name + ".Modifier", LocalizedGroup.Controls] + " " + localizer[$"KreaPrintSynthPhas.Action.{CoteApplication}", LocalizedGroup.Controls] + " n°" + NumeroAction);
                oRetour.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".ModuleYoung", LocalizedGroup.Controls] ?? "E") + " = " + ModuleYoung.DisplayValueAndUnit);
                oRetour.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".PoidsLineique", LocalizedGroup.Controls] ?? "w") + " = " + PoidsLineique.DisplayValueAndUnit);
                if (Precontrainte != null && !DataHelper.IsNullOrVoid(Precontrainte))
                {
                    oRetour.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Precontrainte", LocalizedGroup.Controls] ?? "P") + " = " + Precontrainte.DisplayValueAndUnit);
                }

                if (ActionHelper.IsThermalEnabled(this))
                {
                    oRetour.Add("\t" + (localizer["KreaPrintSynthPhas." + GetType().Name + ".Temperature", LocalizedGroup.Controls] ?? "T") + " = " + Temperature.DisplayValueAndUnit);
                }
                break;
        }
        return oRetour;
    }

    /// <summary>
    /// Transposes the specified reference value.
    /// </summary>
    /// <param name="refValue">The reference value.</param>
    public override void Transpose(double refValue)
    {
        // Only each node's level is passed refValue; global X and Y and all Data properties are
        // left as they are.
        Noeud1.LevelPoint.Transpose(refValue);
        Noeud2.LevelPoint.Transpose(refValue);
    }
}
