/*
 * Lets the user obtain the reaction coefficient kh from one of three sub-assistants (Balay,
 * Schmitt, Chadeisson), and every operation goes through AssistantSelectionne. CoefficientReaction
 * copies the chosen sub-assistant's value into a fresh Data. IsFromThisAssistant tells whether a
 * given kh matches that value. CheckIntegrity validates and writes back the inputs of the selected
 * sub-assistant only, and GetLineToPrintWizard builds its print line. All three sub-assistants are
 * kept, so switching the selection does not lose the others' inputs, and CopyFrom deep-copies each
 * of them.
 */
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales;
using QuaviFen.Printing.LineToPrintWizards;
using System.Xml.Serialization;

namespace QuaviFen.Assistants
{
    public class AssistantCoefficientReaction : Assistant
    {
        #region Enums

        public enum EnumAssistantCoefficientReaction
        {
            Balay,
            Schmitt,
            Chadeisson
        }
        #endregion

        #region Attributes
        /// <summary>
        /// Private copy of the soil given to the second constructor, or an empty Soil when there is
        /// none.
        /// </summary>
        private readonly Soil _selectedSoil;
        #endregion

        #region Properties

        /// <summary>
        /// Picks the sub-assistant that every switch below reads. A value outside the three cases
        /// matches no case and leaves the result void, false or null.
        /// </summary>
        public EnumAssistantCoefficientReaction AssistantSelectionne { get; set; }

        public AssistantBalay AssistantBalay { get; set; }

        public AssistantSchmitt AssistantSchmitt { get; set; }

        public AssistantChadeisson AssistantChadeisson { get; set; }

        [XmlIgnore]
        public Data CoefficientReaction
        {
            get
            {
                // Starts as a new Data and keeps no value when the selected sub-assistant is null.
                // Only the numeric Value is copied, so changing the result never touches the
                // sub-assistant's own Data.
                Data result = new("kh", EnumDataType.CoefficientReaction, true);

                switch (AssistantSelectionne)
                {
                    case EnumAssistantCoefficientReaction.Balay:
                        if (AssistantBalay != null)
                        {
                            result.Value = AssistantBalay.CoefficientReaction.Value;
                        }

                        break;
                    case EnumAssistantCoefficientReaction.Schmitt:
                        if (AssistantSchmitt != null)
                        {
                            result.Value = AssistantSchmitt.CoefficientReaction.Value;
                        }

                        break;
                    case EnumAssistantCoefficientReaction.Chadeisson:
                        if (AssistantChadeisson != null)
                        {
                            result.Value = AssistantChadeisson.CoefficientReaction.Value;
                        }

                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// Schmitt is the default, the same selection both constructors set.
        /// </summary>
        public const EnumAssistantCoefficientReaction AssistantSelectionneDefaultValue =
            EnumAssistantCoefficientReaction.Schmitt;

        #endregion

        #region Constructors

        /// <summary>
        /// Parameterless constructor, which XmlSerializer needs to rebuild instances. It creates
        /// all three sub-assistants with their own defaults and selects Schmitt.
        /// </summary>
        public AssistantCoefficientReaction()
        {
            _selectedSoil = new Soil();
            AssistantBalay = new AssistantBalay();
            AssistantChadeisson = new AssistantChadeisson();
            AssistantSchmitt = new AssistantSchmitt();
            AssistantSelectionne = EnumAssistantCoefficientReaction.Schmitt;
        }

        /// <summary>
        /// A call with no argument binds to the parameterless constructor, so this body runs only
        /// with an explicit argument, possibly null. A supplied soil is copied through CopyFrom and
        /// also seeds the Chadeisson defaults. Balay and Schmitt are not seeded from it.
        /// </summary>
        public AssistantCoefficientReaction(Soil? selectedSoil = null)
        {
            _selectedSoil = new Soil();
            AssistantBalay = new AssistantBalay();
            AssistantChadeisson = new AssistantChadeisson();
            AssistantSchmitt = new AssistantSchmitt();
            if (selectedSoil != null)
            {
                _selectedSoil.CopyFrom(selectedSoil, true, true);
                AssistantChadeisson.UpdateDefaultValuesFromSoil(selectedSoil);
            }

            AssistantSelectionne = EnumAssistantCoefficientReaction.Schmitt;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Compares displayed values, not raw doubles, so a kh counts as coming from this assistant
        /// when its text matches the selected coefficient's text. A void kh, or a void coefficient
        /// in the selected sub-assistant, gives false.
        /// </summary>
        public bool IsFromThisAssistant(Data dataKH)
        {
            bool result = false;

            if (!dataKH.IsVoid)
            {
                switch (AssistantSelectionne)
                {
                    case EnumAssistantCoefficientReaction.Balay:
                        result = AssistantBalay.CoefficientReaction.IsVoid
                            ? false
                            : (AssistantBalay.CoefficientReaction.DisplayValue == dataKH.DisplayValue);
                        break;
                    case EnumAssistantCoefficientReaction.Schmitt:
                        result = AssistantSchmitt.CoefficientReaction.IsVoid
                            ? false
                            : (AssistantSchmitt.CoefficientReaction.DisplayValue == dataKH.DisplayValue);
                        break;
                    case EnumAssistantCoefficientReaction.Chadeisson:
                        result = AssistantChadeisson.CoefficientReaction.IsVoid
                            ? false
                            : (AssistantChadeisson.CoefficientReaction.DisplayValue == dataKH.DisplayValue);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Each sub-assistant is rebuilt as a new instance and then filled by its own CopyFrom, so
        /// afterwards none is shared with source. A null sub-assistant in source becomes null here.
        /// The private soil copy is left as it was.
        /// </summary>
        public void CopyFrom(AssistantCoefficientReaction source)
        {
            if (source.AssistantBalay != null)
            {
                AssistantBalay = new();
                AssistantBalay.CopyFrom(source.AssistantBalay);
            }
            else
            {
                AssistantBalay = null;
            }

            if (source.AssistantChadeisson != null)
            {
                AssistantChadeisson = new();
                AssistantChadeisson.CopyFrom(source.AssistantChadeisson);
            }
            else
            {
                AssistantChadeisson = null;
            }

            if (source.AssistantSchmitt != null)
            {
                AssistantSchmitt = new();
                AssistantSchmitt.CopyFrom(source.AssistantSchmitt);
            }
            else
            {
                AssistantSchmitt = null;
            }

            // Error messages are copied as well, so the copy shows the same validation state
            // without running CheckIntegrity again.
            AssistantSelectionne = source.AssistantSelectionne;
			ErrorMessages.CopyFrom(source.ErrorMessages);
		}

        public override bool CheckIntegrity()
        {
            // Clearing first makes ErrorMessages hold only the errors found in this pass.
            ErrorMessages.Clear();

            // Only the locals used by the selected branch are assigned; the others stay null.
            Data dataModuleDeformationPressiometreZ = null;
            Data dataAlphaZ = null;
            Data dataD = null;
            Data dataAngleFrottement = null;
            Data dataCohesion = null;
            Data dataProduitInertie = null;
            switch (AssistantSelectionne)
            {
                case EnumAssistantCoefficientReaction.Balay:
                    if (AssistantBalay != null)
                    {
                        // CheckDataFormat appends any format error to ErrorMessages and returns a
                        // checked Data. That Data is copied back into the input only when it is
                        // neither null nor void, so a failed check leaves the input holding what
                        // it had.
                        dataModuleDeformationPressiometreZ = DataHelper.CheckDataFormat(
                            AssistantBalay.ModuleDeformationPressiometriqueCouche,
                            ErrorMessages);
                        dataAlphaZ = DataHelper.CheckDataFormat(AssistantBalay.CoefficientRheologiqueCouche, ErrorMessages);
                        dataD = DataHelper.CheckDataFormat(AssistantBalay.ParametreDimensionnel, ErrorMessages);
                        if (!DataHelper.IsNullOrVoid(dataModuleDeformationPressiometreZ))
                        {
                            AssistantBalay.ModuleDeformationPressiometriqueCouche.CopyFrom(dataModuleDeformationPressiometreZ);
                        }

                        if (!DataHelper.IsNullOrVoid(dataAlphaZ))
                        {
                            AssistantBalay.CoefficientRheologiqueCouche.CopyFrom(dataAlphaZ);
                        }

                        if (!DataHelper.IsNullOrVoid(dataD))
                        {
                            AssistantBalay.ParametreDimensionnel.CopyFrom(dataD);
                        }
                    }

                    break;
                case EnumAssistantCoefficientReaction.Schmitt:
                    if (AssistantSchmitt != null)
                    {
                        dataModuleDeformationPressiometreZ = DataHelper.CheckDataFormat(
                            AssistantSchmitt.ModuleDeformationPressiometriqueCouche,
                            ErrorMessages);
                        dataAlphaZ = DataHelper.CheckDataFormat(
                            AssistantSchmitt.CoefficientRheologiqueCouche,
                            ErrorMessages);
                        dataProduitInertie = DataHelper.CheckDataFormat(
                            AssistantSchmitt.ProduitInertieMoyenEcran,
                            ErrorMessages);
                        if (!DataHelper.IsNullOrVoid(dataModuleDeformationPressiometreZ))
                        {
                            AssistantSchmitt.ModuleDeformationPressiometriqueCouche.CopyFrom(
                                dataModuleDeformationPressiometreZ);
                        }

                        if (!DataHelper.IsNullOrVoid(dataAlphaZ))
                        {
                            AssistantSchmitt.CoefficientRheologiqueCouche.CopyFrom(dataAlphaZ);
                        }

                        if (!DataHelper.IsNullOrVoid(dataProduitInertie))
                        {
                            AssistantSchmitt.ProduitInertieMoyenEcran.CopyFrom(dataProduitInertie);
                        }
                    }

                    break;
                // For Chadeisson only the friction angle and cohesion are checked; its defaults
                // may already come from the soil given to the constructor.
                case EnumAssistantCoefficientReaction.Chadeisson:
                    if (AssistantChadeisson != null)
                    {
                        dataAngleFrottement = DataHelper.CheckDataFormat(
                            AssistantChadeisson.AngleFrottement, ErrorMessages);
                        dataCohesion = DataHelper.CheckDataFormat(
                            AssistantChadeisson.Cohesion, ErrorMessages);


                        if (!DataHelper.IsNullOrVoid(dataAngleFrottement))
                        {
                            AssistantChadeisson.AngleFrottement.CopyFrom(dataAngleFrottement);
                        }

                        if (!DataHelper.IsNullOrVoid(dataCohesion))
                        {
                            AssistantChadeisson.Cohesion.CopyFrom(dataCohesion);
                        }
                    }

                    break;
            }

            // The result is the negation of the base class HasError, computed after all messages
            // for the selected branch were added.
            return !HasError;
        }

        /// <summary>
        /// Takes the selected sub-assistant's print line, then stamps the action label and layer
        /// name on it.
        /// </summary>
        public LineToPrintWizard GetLineToPrintWizard(string libelle, string nomSol)
        {
            LineToPrintWizardSols line = null;
            switch (AssistantSelectionne)
            {
                case EnumAssistantCoefficientReaction.Balay:
                    line = AssistantBalay.GetLineToPrintWizard();
                    break;
                case EnumAssistantCoefficientReaction.Schmitt:
                    line = AssistantSchmitt.GetLineToPrintWizard();
                    break;
                case EnumAssistantCoefficientReaction.Chadeisson:
                    line = AssistantChadeisson.GetLineToPrintWizard();
                    break;
            }

            // When no case matches, or the sub-assistant returns null, null is returned with no
            // labels set.
            if (line != null)
            {
                line.Action = libelle;
                line.NomCouche = nomSol;
            }

            return line;
        }

        #endregion
    }
}
