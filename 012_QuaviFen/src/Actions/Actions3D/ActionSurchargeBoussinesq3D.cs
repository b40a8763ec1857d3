/*
 * Boussinesq surcharge for 3D projects. To the inherited surcharge it adds two corner points (XA,
 * YA) and (XB, YB), plus a list of target screens in which an empty list means every screen.
 * CheckIntegrity runs in a fixed order. First it validates the corner points for an activating
 * action, or copies them from the target action otherwise. Then it forces the correction parameter
 * to 1 in the initial phase. Finally, when there are no errors, it copies the screen list from the
 * originating action. GetStringToPrint builds localized report lines whose content depends on the
 * activation type.
 */
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales;
using System;
using System.Collections.Generic;

namespace QuaviFen.Actions.Actions3D
{
    public class ActionSurchargeBoussinesq3D : ActionSurchargeBoussinesq, IChoiceMultipleScreen
    {
        public Data XA { get; set; }
        public Data YA { get; set; }

        public Data XB { get; set; }
        public Data YB { get; set; }

        public List<int> NumerosEcrans { get; set; } = new List<int>();

        /// <summary>
        /// Leaves XA, YA, XB and YB null and does not set TypeAction; only the phase constructor
        /// creates the coordinate Data.
        /// </summary>
        public ActionSurchargeBoussinesq3D()

        {
        }

        public bool EstTousLesEcrans { get { return this.NumerosEcrans.Count == 0; } }

        /// <summary>
        /// The action defaults to the right side. The four coordinates are created as
        /// elevation/distance Data named xa, ya, xb and yb before InitValues runs.
        /// </summary>
        public ActionSurchargeBoussinesq3D(Phase parentPhase) : base(parentPhase)
        {

            this.TypeAction = EnumActions.ActionSurchargeBoussinesq3D;
            this.CoteApplication = EnumCoteParoi.Droite;

            this.XA = DataHelper.GetInitializedData(this.XA, "xa", EnumDataType.DistanceCote);
            this.YA = DataHelper.GetInitializedData(this.YA, "ya", EnumDataType.DistanceCote);
            this.XB = DataHelper.GetInitializedData(this.XB, "xb", EnumDataType.DistanceCote);
            this.YB = DataHelper.GetInitializedData(this.YB, "yb", EnumDataType.DistanceCote);

            this.InitValues();
        }
        /// <summary>
        /// Excavation or backfill never deactivates this 3D surcharge.
        /// </summary>
        protected override bool IsDesactivatedByExcRemb()
        {
            return false;
        }
        public override bool CheckIntegrity()
        {
            base.CheckIntegrity();
            // Each coordinate is checked for format, and problems are recorded in ErrorMessages.
            // The checked value is copied back only when it is present, so an empty coordinate is
            // left unchanged.
            if (this.TypeActivation == EnumActiverDesactiver.Activer)
            {
                Data xa = DataHelper.CheckDataFormat(this.XA, this.ErrorMessages, "");
                if (!DataHelper.IsNullOrVoid(xa))
                {
                    this.XA.CopyFrom(xa);
                }
                Data ya = DataHelper.CheckDataFormat(this.YA, this.ErrorMessages, "");
                if (!DataHelper.IsNullOrVoid(ya))
                {
                    this.YA.CopyFrom(ya);
                }
                Data xb = DataHelper.CheckDataFormat(this.XB, this.ErrorMessages, "");
                if (!DataHelper.IsNullOrVoid(xb))
                {
                    this.XB.CopyFrom(xb);
                }
                Data yb = DataHelper.CheckDataFormat(this.YB, this.ErrorMessages, "");
                if (!DataHelper.IsNullOrVoid(yb))
                {
                    this.YB.CopyFrom(yb);
                }

            }
            else if (ActionCible != null)
            {
                this.XA.CopyFrom(((ActionSurchargeBoussinesq3D)this.ActionCible).XA);
                this.YA.CopyFrom(((ActionSurchargeBoussinesq3D)this.ActionCible).YA);
                this.XB.CopyFrom(((ActionSurchargeBoussinesq3D)this.ActionCible).XB);
                this.YB.CopyFrom(((ActionSurchargeBoussinesq3D)this.ActionCible).YB);

            }

            // Within the initial phase the correction parameter is forced to the input "1",
            // whatever was entered.
            Phase initialPhase = this.ParentPhase?.ParentPhasage?.InitialPhase;
            if (initialPhase != null && this.ParentPhase == initialPhase)
            {
                this.ParametreCorrecteur.SaveInputValue("1");
            }

            // A fresh list is built with the original action's screen numbers, so later edits to
            // one list do not change the other. This runs only when no errors were recorded
            // earlier in the check.
            if (!this.HasError)
            {
                ActionSurchargeBoussinesq3D actionOriginelle = this.ActionOriginelle as ActionSurchargeBoussinesq3D;
                if (actionOriginelle != null)
                {
                    this.NumerosEcrans = new List<int>();
                    foreach (int numEcran in actionOriginelle.NumerosEcrans)
                    {
                        this.NumerosEcrans.Add(numEcran);
                    }
                }
            }

            return !this.HasError;
        }
        /// <summary>
        /// Activate prints the full set of values, and the load nature is added only for the
        /// ultimate limit state (forElu). Deactivate prints a single line naming the target action.
        /// Modify prints a header for the target action and the new surcharge value. Any other
        /// activation value gives an empty list.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> toReturn = new List<string>();
            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    toReturn.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}", Localization.LocalizedGroup.Controls]} {Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.{this.CoteApplication}", Localization.LocalizedGroup.Controls]} n°{NumeroAction}");
                    toReturn.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.NiveauApplication", Localization.LocalizedGroup.Controls]} {this.NiveauApplication.DisplayUnitAndValue}");
                    // The lines come in the order XA, XB, YA, YB. XB is labelled as a screen
                    // distance and YB as an application width.
                    toReturn.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.DistanceEcranXA", Localization.LocalizedGroup.Controls]} {this.XA.DisplayUnitAndValue}");
                    toReturn.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.DistanceEcranXB", Localization.LocalizedGroup.Controls]} {this.XB.DisplayUnitAndValue}");
                    toReturn.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.DistanceEcranYA", Localization.LocalizedGroup.Controls]} {this.YA.DisplayUnitAndValue}");
                    toReturn.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.LargeurApplicationYB", Localization.LocalizedGroup.Controls]} {this.YB.DisplayUnitAndValue}");
                    toReturn.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.ValeurSurcharge", Localization.LocalizedGroup.Controls]} {this.ValeurSurcharge.DisplayUnitAndValue}");
                    toReturn.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name.ToString()}.ParametreCorrecteur", Localization.LocalizedGroup.Controls]} {this.ParametreCorrecteur.DisplayUnitAndValue}");
                    if (forElu)
                    {
                        toReturn.Add($"\t{Project.Localizer["KreaPrintSynthPhas.Action.Nature", Localization.LocalizedGroup.Controls]} {this.NatureSurcharge.LocalizedString()}");
                    }
                    break;
                case EnumActiverDesactiver.Desactiver:
                    // Uses ActionCible's number, so a deactivation without a target throws here.
                    toReturn.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{this.GetType().Name.ToString()}.{EnumActiverDesactiver.Desactiver}", Localization.LocalizedGroup.Controls]} n°{this.ActionCible.NumeroAction}");
                    break;
                case EnumActiverDesactiver.Modifier:
                    toReturn.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{this.GetType().Name.ToString()}", Localization.LocalizedGroup.Controls]} {Project.Localizer[$"KreaPrintSynthPhas.{this.GetType().Name.ToString()}.{this.CoteApplication}", Localization.LocalizedGroup.Controls]} n°{ActionCible.NumeroAction}");
                    toReturn.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{this.GetType().Name.ToString()}.ValeurSurcharge", Localization.LocalizedGroup.Controls]} {this.ValeurSurcharge.DisplayUnitAndValue}");
                    break;
            }

            return toReturn;
        }
    }
}
