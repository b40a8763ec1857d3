/*
 * Wraps a single ActionPoutre3D so that one beam appears as one flat row of values: the beam's two
 * node coordinates, material, section, weight, boundary condition and thermal data. Nearly every
 * property reads from or writes to the wrapped action each time it is accessed, so this class
 * keeps no copy of its own apart from _number. GetStringToPrint reads those same properties to
 * build indented, localized report lines. PoutreAction must be assigned before most properties are
 * read. Only Nom, CheckIntegrity and GetStringToPrint handle a null PoutreAction.
 */
using System;
using System.Collections.Generic;
using QuaviFen.ConvertibleData;

namespace QuaviFen.Actions.Actions3D
{
    public class ActionPoutre3DMultipleLine
    {
        /// <summary>
        /// Row number owned by this wrapper itself, not by the wrapped beam action. It is an
        /// integer-typed Data named "Number", set up by the parameterless constructor.
        /// </summary>
        internal Data _number;
               
        public ActionPoutre3D PoutreAction { get; set; }

        /// <summary>
        /// Leaves PoutreAction null. Until it is assigned, Nom reads as an empty string,
        /// CheckIntegrity returns false and GetStringToPrint returns an empty list. The coordinate,
        /// material and flag properties throw NullReferenceException in that state.
        /// </summary>
        public ActionPoutre3DMultipleLine()
        {
            this._number = DataHelper.GetInitializedData(_number, "Number", EnumDataType.Entier);
        }

        /// <summary>
        /// Chains to the parameterless constructor first so that _number exists, then creates the
        /// wrapped beam action inside the given phase.
        /// </summary>
        public ActionPoutre3DMultipleLine(Phase parentPhase) : this()
        {
            this.PoutreAction = new ActionPoutre3D(parentPhase);
        }
        public Data Number { get { return this._number; } }
    
    /// <summary>
    /// Excluded from XML serialization because the name belongs to the wrapped action. The getter
    /// falls back to an empty string and the setter does nothing while PoutreAction is null.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
        public string Nom
        {
            get { return this.PoutreAction?.DisplayName ?? String.Empty; }
            set { this.PoutreAction?.SaveUserDefinedName(value); }
        }

        /// <summary>
        /// Coordinates are read live from the wrapped action's first and second nodes. Z is the
        /// node's LevelPoint, and X and Y are its global coordinates.
        /// </summary>
        public Data Z1 { get { return this.PoutreAction.Noeud1.LevelPoint; } }
        public Data X1 { get { return this.PoutreAction.Noeud1.GlobalX; } }
        public Data Y1 { get { return this.PoutreAction.Noeud1.GlobalY; } }

        public Data Z2 { get { return this.PoutreAction.Noeud2.LevelPoint; } }
        public Data X2 { get { return this.PoutreAction.Noeud2.GlobalX; } }
        public Data Y2 { get { return this.PoutreAction.Noeud2.GlobalY; } }

        public Data ModuleYoung { get { return this.PoutreAction.ModuleYoung; } }
        public Data CoefficientPoisson { get { return this.PoutreAction.CoefficientPoisson; } }
        public Data P { get { return this.PoutreAction.Precontrainte; } }

        public Data Section { get { return this.PoutreAction.Section; } }
        public Data InertieTorsion { get { return this.PoutreAction.InertieTorsion; } }

        public Data InertieFlexionHorizontale { get { return this.PoutreAction.InertieFlexionHorizontale; } }
        public Data InertieFlexionVerticale { get { return this.PoutreAction.InertieFlexionVerticale; } }

        public Data PoidsLineique { get { return this.PoutreAction.PoidsLineique; } }

        /// <summary>
        /// Both setters write straight through to the wrapped action, so there is nothing here to
        /// keep in sync.
        /// </summary>
        public EnumConditionBord ConditionBord { get { return this.PoutreAction.ConditionBord; } set { this.PoutreAction.ConditionBord = value; } }
        public bool TravailTraction { get { return this.PoutreAction.TravailTraction; } set { this.PoutreAction.TravailTraction = value; } }

        public Data Temperature { get { return this.PoutreAction.Temperature; } }
        public Data Alpha { get { return this.PoutreAction.CoefficientDilatationThermiqueLineique; } }
      
        /// <summary>
        /// Only a missing wrapped action is detected here. Every other rule is left to the wrapped
        /// action's own CheckIntegrity.
        /// </summary>
        public bool CheckIntegrity()
        {
            if (this.PoutreAction == null) return false;
            if (!this.PoutreAction.CheckIntegrity()) return false;
          return true;
        }
        /// <summary>
        /// Each label is looked up in the Controls group under a key of the form
        /// "KreaPrintSynthPhas.&lt;runtime type name&gt;.&lt;field&gt;". When the lookup yields
        /// null, a hard-coded literal is used instead. For this class, E is labelled by the key
        /// "KreaPrintSynthPhas.ActionPoutre3DMultipleLine.ModuleYoung", or by "E" if that key is
        /// absent. Because GetType() returns the runtime type, a subclass would look up its own
        /// keys.
        /// </summary>
        public List<string> GetStringToPrint()
        {
            if (this.PoutreAction == null) return new List<string>();
            List<string> lstStringPrint = new List<string>();

            lstStringPrint.Add($"\tPoutre n°{this.PoutreAction.NumeroAction} :");

            lstStringPrint.Add($"\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Noeud1", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "Nœud 1"}:");
            lstStringPrint.Add($"\t\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Noeud.LevelPoint", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "z"} = {this.PoutreAction.Noeud1.LevelPoint.DisplayValueAndUnit}");
            lstStringPrint.Add($"\t\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Noeud.GlobalX", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "X"} = {this.PoutreAction.Noeud1.GlobalX.DisplayValueAndUnit}");
            lstStringPrint.Add($"\t\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Noeud.GlobalY", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "Y"} = {this.PoutreAction.Noeud1.GlobalY.DisplayValueAndUnit}");

            lstStringPrint.Add($"\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Noeud2", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "Nœud 2"}:");
            lstStringPrint.Add($"\t\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Noeud.GlobalX", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "X"} = {this.PoutreAction.Noeud2.GlobalX.DisplayValueAndUnit}");
            lstStringPrint.Add($"\t\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Noeud.GlobalY", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "Y"} = {this.PoutreAction.Noeud2.GlobalY.DisplayValueAndUnit}");

            lstStringPrint.Add($"\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.ModuleYoung", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "E"} = {this.ModuleYoung.DisplayValueAndUnit}");
            lstStringPrint.Add($"\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.CoefficientPoisson", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "ν"} = {this.CoefficientPoisson.DisplayValueAndUnit}");

            lstStringPrint.Add($"\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Section", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "S"} = {this.Section.DisplayValueAndUnit}");
            lstStringPrint.Add($"\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.InertieTorsion", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "J"} = {this.InertieTorsion.DisplayValueAndUnit}");
            lstStringPrint.Add($"\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.InertieFlexionHorizontale", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "Iy"} = {this.InertieFlexionHorizontale.DisplayValueAndUnit}");
            lstStringPrint.Add($"\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.InertieFlexionVerticale", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "Iz"} = {this.InertieFlexionVerticale.DisplayValueAndUnit}");

            lstStringPrint.Add($"\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.PoidsLineique", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "w"} = {this.PoidsLineique.DisplayValueAndUnit}");

            // The key ends with the enum value's name, so each boundary condition can have its own
            // translation. When none is found, the raw enum name is printed.
            string conditionBordString = Project.Localizer[$"KreaPrintSynthPhas.{this.GetType().Name}.ConditionBord.{this.ConditionBord}", Localization.LocalizedGroup.Controls] ?? ConditionBord.ToString();

            lstStringPrint.Add($"\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.ConditionBord", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "Condition de bord"} = {conditionBordString}");

            // Both branches use the same label. The value is the localized text for "True" or
            // "False", and it has no literal fallback.
            if (this.TravailTraction)
            {
                var txtTravailtraction = Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.TravailTraction", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "Travail en traction";
                var txtTravailtraction2 = Project.Localizer["True", Localization.LocalizedGroup.Controls];
                lstStringPrint.Add($"\t{txtTravailtraction} : {txtTravailtraction2}");
            }
            else
            {
                var txtTravailtraction = Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.TravailTraction", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "Travail en traction";
                var txtTravailtraction2 = Project.Localizer["False", Localization.LocalizedGroup.Controls];
                lstStringPrint.Add($"\t{txtTravailtraction} : {txtTravailtraction2}");
            }

            // Prestress is printed only when it exists, holds a value and is nonzero. For example,
            // P = 0 produces no line at all.
            if (this.P != null && !DataHelper.IsNullOrVoid(this.P) && this.P.Value != 0)
            {
                lstStringPrint.Add($"\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Precontrainte", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "P"} = {this.P.DisplayValueAndUnit}");
            }

            // The temperature and expansion coefficient lines appear only when ActionHelper
            // reports thermal effects as enabled for the wrapped beam.
            if (ActionHelper.IsThermalEnabled(this.PoutreAction))
            {
                lstStringPrint.Add($"\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Temperature", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "T"} = {this.Temperature.DisplayValueAndUnit}");
                lstStringPrint.Add($"\t{Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.CoefficientDilatationThermiqueLineique", this.GetType().Name), Localization.LocalizedGroup.Controls] ?? "α"} = {this.Alpha.DisplayValueAndUnit}");
            }
            
            return lstStringPrint;
        }
    }
}
