/*
 * Holds a phased Caquot surcharge with the same data as the plain one: level, pressure,
 * permanent-or-variable nature and an automatic-creation flag. Construction sets the type and both
 * Data values through InitValues before any parent phase is linked. It adds CheckInitial, a
 * virtual check of the initial surcharge data that is separate from CheckIntegrity.
 */
using System.Collections.Generic;
using QuaviFen.ConvertibleData;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Surcharge de Caquot phasée
    /// </summary>
    public class ActionSurchargeCaquotPhasage : ActionDesactivableCombinable
    {
        public ActionSurchargeCaquotPhasage()
        {
            TypeAction = EnumActions.SurchargeCaquotPhasage;
            InitValues();
        }

        public ActionSurchargeCaquotPhasage(Phase parentPhase) : this()
        {
            ParentPhase = parentPhase;
        }

        public Data NiveauApplication { get; set; }

        public Data ValeurSurcharge { get; set; }

        public EnumNatureChargePermanenteVariable NatureSurchargePermanenteVariable { get; set; }

        /// <summary>
        /// Surcharge créée automatiquement par le programme
        /// </summary>
        public bool IsAutomaticallyGenerated { get; set; }

        /// <summary>
        /// Valeurs initiales
        /// </summary>
        protected void InitValues()
        {
                NiveauApplication = DataHelper.GetInitializedData(NiveauApplication, "z", EnumDataType.DistanceCote);
                ValeurSurcharge = DataHelper.GetInitializedData(ValeurSurcharge, "q", EnumDataType.Pression);
        }

        /// <summary>
        /// Contrôle des données initiales de la surcharge
        /// </summary>
        public virtual bool CheckInitial()
        {
            // Always true and writes nothing to ErrorMessages; because the method is virtual, a
            // subclass can replace the test.
            return true;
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
            // Returns a new list on each call, holding only the localized name whatever forElu is.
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
