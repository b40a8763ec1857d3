/*
 * Combinable, deactivatable action tagged ForcePonctuelle3D with no fields of its own; validation
 * clears its messages, printing returns only its localized name, and the data-line and transpose
 * overrides do nothing.
 */
using System.Collections.Generic;
using QuaviFen.ConvertibleData;
using QuaviFen.Actions;

namespace QuaviFen.Actions.Actions3D
{
    /// <summary>
    /// Force ponctuelle (3D)
    /// </summary>
    public class ActionForcePonctuelle3D : ActionDesactivableCombinable
    {
        public ActionForcePonctuelle3D()
        {
            TypeAction = EnumActions.ForcePonctuelle3D;
        }

        /// <summary>
        /// Chains to this() so the type tag is set before ParentPhase, as when
        /// ActionForcePonctuelle3DMultipleLine builds one with the parameterless constructor and an
        /// object initializer.
        /// </summary>
        public ActionForcePonctuelle3D(Phase parentPhase) : this()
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
