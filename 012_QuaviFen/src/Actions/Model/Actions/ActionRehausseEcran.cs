/*
 * Describes a change to the wall's geometry during a phase: raising, deactivating or deepening it.
 * Its section data are base and top levels, self-weight, flexural stiffness, radius and
 * cylindrical stiffness, each held as a Data. The constructor gives each Data its symbol and data
 * type and creates a wall assistant. The phase constructor runs that constructor first and then
 * links the parent phase. Checking, printing, reading and transposing do no work on these values.
 */
using QuaviFen.Assistants.Paroi;
using System.Collections.Generic;
using QuaviFen.ConvertibleData;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Rehausse de l'écran
    /// </summary>
    public class ActionRehausseEcran : KReaAction
    {
        public ActionRehausseEcran()
        {
            TypeAction = EnumActions.RehausseEcran;
            // Each property is still null when it is passed in, because nothing has set it yet;
            // the helper's result replaces it, tagged with the given symbol and data type.
            NiveauBaseSection = DataHelper.GetInitializedData(NiveauBaseSection, "zb", EnumDataType.DistanceCote);
            NiveauTeteSection = DataHelper.GetInitializedData(NiveauTeteSection, "zt", EnumDataType.DistanceCote);
            PoidsPropreSection = DataHelper.GetInitializedData(PoidsPropreSection, "w", EnumDataType.PoidsSurfacique);
            ProduitInertieSection = DataHelper.GetInitializedData(ProduitInertieSection, "EI", EnumDataType.ProduitInertie);
            Rayon = DataHelper.GetInitializedData(Rayon, "R", EnumDataType.DistanceCote);
            RigiditeCylindriqueSection = DataHelper.GetInitializedData(RigiditeCylindriqueSection, "ES/R", EnumDataType.RigiditeCylindrique);
            AssistantParoi = new AssistantParoi();
        }

        public ActionRehausseEcran(Phase parentPhase) : this()
        {
            ParentPhase = parentPhase;
        }

        /// <summary>
        /// Modification de la géométrie de l'écran
        /// </summary>
        public enum EnumTypeModifGeometrieEcran
        {
            Rehausse,
            Desactivation,
            Approfondissement
        }

        /// <summary>
        /// Neither constructor sets this, so a new action starts as Rehausse, the enum's first
        /// value.
        /// </summary>
        public EnumTypeModifGeometrieEcran TypeModif { get; set; }

        public AssistantParoi AssistantParoi { get; set; }

        public Data NiveauBaseSection { get; set; }

        public Data NiveauTeteSection { get; set; }

        public Data PoidsPropreSection { get; set; }

        public Data ProduitInertieSection { get; set; }

        public Data Rayon { get; set; }

        public Data RigiditeCylindriqueSection { get; set; }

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

        /// <summary>
        /// Leaves every value as it is, including the two section levels typed DistanceCote.
        /// </summary>
        public override void Transpose(double refValue)
        {
        }
    }
}
