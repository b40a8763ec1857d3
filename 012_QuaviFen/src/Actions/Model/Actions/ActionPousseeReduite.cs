/*
 * KReaAction tagged PousseeReduite holding an upper and a lower level, both created at
 * construction with symbols zs and zi as DistanceCote values. Validation, printing and
 * localization follow the shared pattern, and data lines and transposition leave the levels
 * untouched.
 */
using System.Collections.Generic;
using QuaviFen.ConvertibleData;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Poussée réduite
    /// </summary>
    public class ActionPousseeReduite : KReaAction
    {
        public ActionPousseeReduite()
        {
            TypeAction = EnumActions.PousseeReduite;
            NiveauSuperieur = DataHelper.GetInitializedData(NiveauSuperieur, "zs", EnumDataType.DistanceCote);
            NiveauInferieur = DataHelper.GetInitializedData(NiveauInferieur, "zi", EnumDataType.DistanceCote);
        }

        /// <summary>
        /// Runs this() first, so both levels exist before ParentPhase is set.
        /// </summary>
        public ActionPousseeReduite(Phase parentPhase) : this()
        {
            ParentPhase = parentPhase;
        }

        public Data NiveauSuperieur { get; set; }

        public Data NiveauInferieur { get; set; }

        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            return !ErrorMessages.HasError;
        }

        public override string GetLocalizedActionName()
        {
            return Project.Localizer[string.Format("Actions.{0}", GetType().Name), Localization.LocalizedGroup.Enumerations];
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            // Neither level appears in the printout; the list holds only the localized name.
            return new List<string> { GetLocalizedActionName() };
        }

        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
        }

        public override void Transpose(double refValue)
        {
        }
    }
}
