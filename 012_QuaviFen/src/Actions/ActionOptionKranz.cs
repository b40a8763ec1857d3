/*
 * Holds a phase's options for the Kranz calculation assistant. These are whether the zD level is
 * placed automatically or given by hand, plus a right and a left over-excavation distance. The
 * constructor sets defaults. InitFromDataLineDescriptor reads values from a project data line.
 * CheckIntegrity validates the values and writes the normalised ones back into the same Data
 * objects. GetStringToPrint builds synthesis lines from localizer keys derived from the runtime
 * class name. The calculation method is not stored here: it is read from the project options
 * through the phase's parent chain.
 */
using QuaviFen.ConvertibleData;
using QuaviFen.Localization;
using System.Collections.Generic;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Represents an action to fill in Kranz calculation assistant data, except from the "BHN" data wich are filled in multiple places. For Kanz assistant phases.
    /// </summary>
    public class ActionOptionKranz : KReaAction, IAutomaticAction
    {
        /// <summary>
        /// The selected value is held in the project options and read back through MethodeCalcul,
        /// not stored on the action.
        /// </summary>
        public enum EnumMethodeCalculKranz { Bishop, CalculRupture, CalculRuptureMultiSpirale }

        public bool IsPositionZdAutomatique { get; set; }
        /// <summary>
        /// Fixed to true and excluded from XML serialization, so it cannot be switched per action.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool PriseEnCompteScellement => true;
        public Data PointEffortTanchantNul { get; set; }
        public Data SurExcavationDroite { get; set; }
        public Data SurExcavationGauche { get; set; }
        /// <summary>
        /// Evaluated on every read through ParentPhase and its parents, so the whole chain must be
        /// set before it is read; it is not serialized.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public EnumMethodeCalculKranz MethodeCalcul { get { return ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.MethodeCalculKranz; } }

        /// <summary>
        /// Leaves every Data property null; XmlSerializer needs a public parameterless constructor,
        /// and CheckIntegrity recreates the two over-excavation values if they stay null.
        /// </summary>
        public ActionOptionKranz()
        {
        }
        public ActionOptionKranz(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            TypeAction = EnumActions.OptionsKranz;
            IsPositionZdAutomatique = true;
            // zD starts with no value, while both over-excavations start at 0.
            PointEffortTanchantNul = new Data("zD", EnumDataType.DistanceCote);
            SurExcavationDroite = new Data("δa,d", 0, EnumDataType.DistanceCote);
            SurExcavationGauche = new Data("δa,g", 0, EnumDataType.DistanceCote);
        }

        /// <summary>
        /// After the base inversion, the right and left over-excavation values are exchanged.
        /// </summary>
        public override void InverseAction()
        {
            base.InverseAction();

            (SurExcavationDroite.Value, SurExcavationGauche.Value) = (SurExcavationGauche.Value, SurExcavationDroite.Value);
        }

        /// <summary>
        /// Only zD is shifted by refValue; the two over-excavation values are left as they are.
        /// </summary>
        public override void Transpose(double refValue)
        {
            PointEffortTanchantNul.Transpose(refValue);
        }

        /// <summary>
        /// Check if input data are valid.
        /// </summary>
        public override bool CheckIntegrity()
        {
            // Cleared first so the result reflects only this run, since the return value is read
            // from HasError.
            ErrorMessages.Clear();

            // The manual zD is validated only when automatic placement is off; an automatic zD is
            // never checked.
            if (!IsPositionZdAutomatique)
            {
                // CheckDataFormat returns a checked copy and appends any format error to
                // ErrorMessages; a null or void copy leaves the stored value untouched.
                Data newZd = DataHelper.CheckDataFormat(PointEffortTanchantNul, ErrorMessages);
                if (!DataHelper.IsNullOrVoid(newZd))
                {
                    PointEffortTanchantNul.CopyFrom(newZd);
                    // A hand-entered zD must lie on the wall at this phase's position in the
                    // ordered phase list.
                    if (!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(PointEffortTanchantNul, ParentPhase.IndexInOrderedPhaseList))
                        AddError(PointEffortTanchantNul, "CommonErrors.HorsEcran");
                }
            }

            // Recreated with 0 here so that instances built by the parameterless constructor can
            // be checked without a null dereference.
            if (SurExcavationDroite == null)
                SurExcavationDroite = new Data("δa,d", 0, EnumDataType.DistanceCote);
            if (SurExcavationGauche == null)
                SurExcavationGauche = new Data("δa,g", 0, EnumDataType.DistanceCote);

            Data surexcG = DataHelper.CheckDataFormat(SurExcavationGauche, ErrorMessages);
            Data surexcD = DataHelper.CheckDataFormat(SurExcavationDroite, ErrorMessages);
            if (!DataHelper.IsNullOrVoid(surexcG))
            {
                SurExcavationGauche.CopyFrom(surexcG);
                // Negative values are rejected, while 0 is accepted.
                if (surexcG.Value < 0)
                    AddError(SurExcavationGauche, "AssistantCoefReactionForm.DataSuperieurZero");
            }

            if (!DataHelper.IsNullOrVoid(surexcD))
            {
                SurExcavationDroite.CopyFrom(surexcD);
                if (surexcD.Value < 0)
                    AddError(SurExcavationDroite, "AssistantCoefReactionForm.DataSuperieurZero");
            }
            return !HasError;
        }

        /// <summary>
        /// Get the informations to print in the synhtetis.
        /// </summary>
        /// <param name="forElu">If mode "compact" is on.</param>
        /// <returns>A list of string with printing lines</returns>
        public override List<string> GetStringToPrint(bool forElu)
        {
            // Keys are built from the runtime type name, so for this class the title key is
            // "KreaPrintSynthPhas.ActionOptionKranz".
            List<string> result = new() { string.Format("{0} ", Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}", GetType().Name.ToString())]) };
            result.Add(Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.SurExcavation", GetType().Name.ToString())]);

            result.Add(string.Format("\t{0} {1}\t{2} {3}"
                    , Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.SurExcavationGauche", GetType().Name.ToString())]
                    , SurExcavationGauche.DisplayUnitAndValue
                    , Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.SurExcavationDroite", GetType().Name.ToString())]
                    , SurExcavationDroite.DisplayUnitAndValue
                    ));

            result.Add(string.Format("\t{0} {1}"
                    , Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.PointEffortPosition", GetType().Name.ToString())]
                    , Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.PointEffortPositionAuto.{1}", GetType().Name.ToString(), IsPositionZdAutomatique)]
                    ));

            // The zD value line is printed only when the position is manual.
            if (!IsPositionZdAutomatique)
                result.Add(string.Format("\t{0} {1}"
                        , Project.Localizer[string.Format(@"KreaPrintSynthPhas.{0}.PointEffortTanchantNul", GetType().Name.ToString())]
                        , PointEffortTanchantNul.DisplayUnitAndValue
                        ));

            return result;
        }

        /// <summary>
        /// Init data from string
        /// </summary>
        /// <param name="oLine">The project data line descriptor which holds the data</param>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            // KranzData :	#KranzData			zD		Δa,d	Δa,g
            // KranzData:       #KranzData  9999    0       0

            if (oLine.Parametres(1) == "9999")
                IsPositionZdAutomatique = true;
            else
            {
                // Parameter 1 holds zD; the two over-excavation columns are read below.
                IsPositionZdAutomatique = false;
                // Parameter 1 holds either the "9999" marker or the zD value, never both.
                PointEffortTanchantNul.Value = oLine.ParametreValueConverted(1, EnumDataType.DistanceCote);
            }
            // Column 2 goes to the right side and column 3 to the left, following the δa,d then
            // δa,g order of the header line.
            SurExcavationDroite.Value = oLine.ParametreValueConverted(2, EnumDataType.DistanceCote);
            SurExcavationGauche.Value = oLine.ParametreValueConverted(3, EnumDataType.DistanceCote);

        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
    }
}
