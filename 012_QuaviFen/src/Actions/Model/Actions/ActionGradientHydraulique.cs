/*
 * KReaAction in the Obsoletes namespace tagged GradientHydraulique that carries four level values,
 * for the current and previous phase and for their connection points, plus a reference to an
 * ActionExcavationEau. The levels are created at construction with their symbols, while the
 * excavation reference starts null. Validation, printing and localization follow the shared
 * pattern.
 */
using System.Collections.Generic;
using QuaviFen.ConvertibleData;
using QuaviFen.Actions;

namespace QuaviFen.Actions.Obsoletes
{
    /// <summary>
    /// Gradient hydraulique (obsolète)
    /// </summary>
    public class ActionGradientHydraulique : KReaAction
    {
        public ActionGradientHydraulique()
        {
            TypeAction = EnumActions.GradientHydraulique;
            // Symbols follow phase index n: zn and zn-1 for the two levels, zr,n and zr,n-1 for
            // the two connection points, all four as DistanceCote.
            NiveauPhaseActuelle = DataHelper.GetInitializedData(NiveauPhaseActuelle, "zn", EnumDataType.DistanceCote);
            NiveauPhasePrecedente = DataHelper.GetInitializedData(NiveauPhasePrecedente, "zn-1", EnumDataType.DistanceCote);
            NiveauPointRaccordPhaseActuelle = DataHelper.GetInitializedData(NiveauPointRaccordPhaseActuelle, "zr,n", EnumDataType.DistanceCote);
            NiveauPointRaccordPhasePrecedente = DataHelper.GetInitializedData(NiveauPointRaccordPhasePrecedente, "zr,n-1", EnumDataType.DistanceCote);
        }

        /// <summary>
        /// Chains to this(), so the four levels exist before ParentPhase is set.
        /// </summary>
        public ActionGradientHydraulique(Phase parentPhase) : this()
        {
            ParentPhase = parentPhase;
        }

        public Data NiveauPhaseActuelle { get; set; }

        public Data NiveauPhasePrecedente { get; set; }

        public Data NiveauPointRaccordPhaseActuelle { get; set; }

        public Data NiveauPointRaccordPhasePrecedente { get; set; }

        /// <summary>
        /// Excavation de la phase
        /// </summary>
        public ActionExcavationEau ActionExcavationEauPhaseN { get; set; }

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
            // None of the four levels is printed; the list holds only the localized name.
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
