/*
 * Deactivatable action tagged AncrageLiaison that carries an AssistantAncrageLiaison and can swap
 * sides through InverseCotes; it prints as its localized name alone, and its data-line and
 * transpose overrides have empty bodies.
 */
using QuaviFen.Assistants;
using System.Collections.Generic;
using QuaviFen.ConvertibleData;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Liaison entre les deux écrans
    /// </summary>
    public class ActionAncrageLiaison : ActionDesactivable
    {
        public ActionAncrageLiaison()
        {
            TypeAction = EnumActions.AncrageLiaison;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so TypeAction is set before the parent
        /// phase is attached.
        /// </summary>
        public ActionAncrageLiaison(Phase parentPhase) : this()
        {
            ParentPhase = parentPhase;
        }

        public AssistantAncrageLiaison AssistantAncrageLiaison { get; set; }

        /// <summary>
        /// Echange les côtés d'application sur les deux écrans
        /// </summary>
        public void InverseCotes()
        {
            InverseAction();
        }

        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            return !ErrorMessages.HasError;
        }

        public override string GetLocalizedActionName()
        {
            // The key is built from the runtime type, here "Actions.ActionAncrageLiaison", and
            // looked up in the Enumerations group.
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
