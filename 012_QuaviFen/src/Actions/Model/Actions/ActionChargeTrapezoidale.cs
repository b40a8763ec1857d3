/*
 * Combinable, deactivatable action tagged ChargesTrapezoidales, described by five Data values: a
 * top and a bottom level, a load value for each of them, and an angle, each created with its
 * symbol and data type at construction. It also keeps a nature flag of type
 * EnumNatureChargePermanenteVariable; validation, printing and the data-line and transpose hooks
 * add nothing beyond the localized name.
 */
using System.Collections.Generic;
using QuaviFen.ConvertibleData;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Charge trapézoïdale
    /// </summary>
    public class ActionChargeTrapezoidale : ActionDesactivableCombinable
    {
        public ActionChargeTrapezoidale()
        {
            TypeAction = EnumActions.ChargesTrapezoidales;
            // The properties have no initializer, so the current value passed to
            // GetInitializedData is their default on first construction; the two levels use
            // DistanceCote and the two loads Pression.
            NiveauHautTrapeze = DataHelper.GetInitializedData(NiveauHautTrapeze, "zt", EnumDataType.DistanceCote);
            NiveauBasTrapeze = DataHelper.GetInitializedData(NiveauBasTrapeze, "zb", EnumDataType.DistanceCote);
            ValeurChargeZt = DataHelper.GetInitializedData(ValeurChargeZt, "qt", EnumDataType.Pression);
            ValeurChargeZb = DataHelper.GetInitializedData(ValeurChargeZb, "qb", EnumDataType.Pression);
            Angle = DataHelper.GetInitializedData(Angle, "α", EnumDataType.Angle);
        }

        public ActionChargeTrapezoidale(Phase parentPhase) : this()
        {
            ParentPhase = parentPhase;
        }

        public Data NiveauHautTrapeze { get; set; }

        public Data NiveauBasTrapeze { get; set; }

        public Data ValeurChargeZt { get; set; }

        public Data ValeurChargeZb { get; set; }

        public Data Angle { get; set; }

        /// <summary>
        /// No constructor sets it, so it starts at the enum's value 0.
        /// </summary>
        public EnumNatureChargePermanenteVariable NatureChargePermanenteVariable { get; set; }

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
