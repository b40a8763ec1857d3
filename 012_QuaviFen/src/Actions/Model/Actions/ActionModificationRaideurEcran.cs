/*
 * KReaAction tagged ModificationRaideurEcran that holds six Data values (upper and lower levels,
 * self weight, inertia product, radius, cylindrical stiffness), a flag for the deviation wizard
 * and its own AssistantParoi. Everything is created in the parameterless constructor, which the
 * phase overload runs first. Its validation, printing and localization add no checks or lines for
 * these values.
 */
using QuaviFen.Assistants.Paroi;
using System.Collections.Generic;
using QuaviFen.ConvertibleData;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Modification de la raideur de l'écran
    /// </summary>
    public class ActionModificationRaideurEcran : KReaAction
    {
        public ActionModificationRaideurEcran()
        {
            TypeAction = EnumActions.ModificationRaideurEcran;
            // Each property is still at its default here, so GetInitializedData receives that
            // default along with the symbol and data type; for example NouveauRayon gets "R" as
            // DistanceCote.
            NiveauSuperieur = DataHelper.GetInitializedData(NiveauSuperieur, "zs", EnumDataType.DistanceCote);
            NiveauInferieur = DataHelper.GetInitializedData(NiveauInferieur, "zi", EnumDataType.DistanceCote);
            NouveauPoidsPropre = DataHelper.GetInitializedData(NouveauPoidsPropre, "w", EnumDataType.PoidsSurfacique);
            NouveauProduitInertie = DataHelper.GetInitializedData(NouveauProduitInertie, "EI", EnumDataType.ProduitInertie);
            NouveauRayon = DataHelper.GetInitializedData(NouveauRayon, "R", EnumDataType.DistanceCote);
            NouvelleRigiditeCylindrique = DataHelper.GetInitializedData(NouvelleRigiditeCylindrique, "ES/R", EnumDataType.RigiditeCylindrique);
            // A new AssistantParoi per instance, so two actions share one only if a caller assigns
            // the same object.
            AssistantParoi = new AssistantParoi();
        }

        public ActionModificationRaideurEcran(Phase parentPhase) : this()
        {
            ParentPhase = parentPhase;
        }

        public Data NiveauSuperieur { get; set; }

        public Data NiveauInferieur { get; set; }

        public Data NouveauPoidsPropre { get; set; }

        public Data NouveauProduitInertie { get; set; }

        public Data NouveauRayon { get; set; }

        public Data NouvelleRigiditeCylindrique { get; set; }

        /// <summary>
        /// The constructor does not set it, so it starts false.
        /// </summary>
        public bool IsDeviationWizardActivated { get; set; }

        public AssistantParoi AssistantParoi { get; set; }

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
