/*
 * KReaAction tagged ExcavationEau holding a level with symbol zh and an OptionTalusRisberme, both
 * prepared by InitValues during construction; validation, printing and localization follow the
 * shared pattern, and data lines and transposition have no effect.
 */
using System.Collections.Generic;
using QuaviFen.ConvertibleData;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Excavation et niveau d'eau
    /// </summary>
    public class ActionExcavationEau : KReaAction
    {
        public ActionExcavationEau()
        {
            TypeAction = EnumActions.ExcavationEau;
            // Called from the constructor so both members are prepared before any phase is
            // attached.
            InitValues();
        }

        public ActionExcavationEau(Phase parentPhase) : this()
        {
            ParentPhase = parentPhase;
        }

        public Data NiveauExcavation { get; set; }

        /// <summary>
        /// Talus ou risberme associé
        /// </summary>
        public OptionTalusRisberme optionTalusRisberme { get; set; }

        /// <summary>
        /// Valeurs initiales
        /// </summary>
        protected void InitValues()
        {
            NiveauExcavation = DataHelper.GetInitializedData(NiveauExcavation, "zh", EnumDataType.DistanceCote);
            // Creates an option only when none exists, so calling InitValues again keeps an option
            // already set, while the level is passed back through GetInitializedData each time.
            if (optionTalusRisberme == null) optionTalusRisberme = new OptionTalusRisberme();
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
