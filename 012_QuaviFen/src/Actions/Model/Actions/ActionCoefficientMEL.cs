/*
 * KReaAction tagged CoefficientMEL whose only state is the choice among three calculation methods
 * held in CalculMEL; it validates, prints and localizes like the other actions, and ignores data
 * lines and transposition.
 */
using System.Collections.Generic;
using QuaviFen.ConvertibleData;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Coefficients de la méthode MEL
    /// </summary>
    public class ActionCoefficientMEL : KReaAction
    {
        public ActionCoefficientMEL()
        {
            TypeAction = EnumActions.CoefficientMEL;
        }

        public ActionCoefficientMEL(Phase parentPhase) : this()
        {
            ParentPhase = parentPhase;
        }

        /// <summary>
        /// Méthode de calcul de l'écran en console (MEL)
        /// </summary>
        public enum EnumCalculMEL
        {
            Standard,
            MethodeD,
            KZT
        }

        /// <summary>
        /// No constructor sets it, so a new action starts on Standard, the enum member with value
        /// 0.
        /// </summary>
        public EnumCalculMEL CalculMEL { get; set; }

        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            return !ErrorMessages.HasError;
        }

        public override string GetLocalizedActionName()
        {
            // Uses the runtime type name, giving the key "Actions.ActionCoefficientMEL" in the
            // Enumerations group.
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
