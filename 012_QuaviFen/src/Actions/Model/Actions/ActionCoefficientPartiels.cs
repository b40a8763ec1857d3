/*
 * KReaAction tagged CoefficientPartiels with no fields of its own; its constructors set the type
 * and optionally the parent phase, and its other overrides follow the shared pattern:
 * clear-then-read validation, a one-line localized print, and empty data-line and transpose hooks.
 */
using System.Collections.Generic;
using QuaviFen.ConvertibleData;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Coefficients partiels
    /// </summary>
    public class ActionCoefficientPartiels : KReaAction
    {
        public ActionCoefficientPartiels()
        {
            TypeAction = EnumActions.CoefficientPartiels;
        }

        /// <summary>
        /// Runs the parameterless constructor first, so the type tag is in place before ParentPhase
        /// is set.
        /// </summary>
        public ActionCoefficientPartiels(Phase parentPhase) : this()
        {
            ParentPhase = parentPhase;
        }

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
