/*
 * Computes the coefficients Kac and Kpc from the friction angle φ' and the ratios δa/φ and δp/φ.
 * The obliquity angles are derived on every read. Kac and Kpc are stored and rebuilt only by
 * RefreshCoefficients, which the constructors, CopyFrom and CheckIntegrity call. After an input is
 * changed any other way, RefreshCoefficients must run for the stored results to follow. The
 * numbers themselves come from KacKpcCalculator.
 */
using System;
using System.Xml.Serialization;
using QuaviFen.ConvertibleData;
using QuaviFen.Printing.LineToPrintWizards;

namespace QuaviFen.Assistants
{
    public class AssistantKacKpc : Assistant
    {
        #region Properties

        public Data AngleFrottement { get; set; }

        public Data ObliquiteContraintePoussee { get; set; }

        public Data ObliquteContrainteButee { get; set; }


        // ==================== 3.6. COEFFICIENT ARAP Ka ====================

        [XmlIgnore]
        public Data ObliquiteContraintePousseeRapportNormaleEcran
        {
            get
            {
                Data result = new("δa", EnumDataType.Angle);

                // δa in degrees is the ratio times φ', e.g. −2/3 × 30° = −20°. It stays void
                // unless both are set.
                if (!DataHelper.IsNullOrVoid(ObliquiteContraintePoussee) && !DataHelper.IsNullOrVoid(AngleFrottement))
                {
                    result.Value = ObliquiteContraintePoussee.Value * AngleFrottement.Value;
                }

                return result;
            }
        }
        #endregion

        // ==================== 3.7. COEFFICIENT ARAP Kp ====================

        [XmlIgnore]
        public Data ObliquiteContrainteButeeRapportNormaleEcran
        {
            get
            {
                Data result = new("δp", EnumDataType.Angle);

                // Same rule for δp: e.g. 1/2 × 30° = 15°.
                if (!DataHelper.IsNullOrVoid(ObliquteContrainteButee) && !DataHelper.IsNullOrVoid(AngleFrottement))
                {
                    result.Value = ObliquteContrainteButee.Value * AngleFrottement.Value;
                }

                return result;
            }
        }

        // ==================== RESULTATS ====================

        [XmlIgnore]
        public Data Kac { get; set; }

        [XmlIgnore]
        public Data Kpc { get; set; }

        #region Constructors

        public AssistantKacKpc()
        {
            AngleFrottement = new("φ'", EnumDataType.Angle);
            ObliquiteContraintePoussee = new("δa/φ", EnumDataType.SansUnite);
            ObliquteContrainteButee = new("δp/φ", EnumDataType.SansUnite);
            RefreshCoefficients();
        }

        /// <summary>
        /// Keeps the given Data objects themselves, not copies, so later edits by the caller reach
        /// this assistant. Kac and Kpc follow only after RefreshCoefficients.
        /// </summary>
        public AssistantKacKpc(Data angleFrottement, Data obliquiteContraintePoussee, Data obliquteContrainteButee)
        {
            AngleFrottement = angleFrottement;
            ObliquiteContraintePoussee = obliquiteContraintePoussee;
            ObliquteContrainteButee = obliquteContrainteButee;
            RefreshCoefficients();
        }

        #endregion
        #region Methods

        /// <summary>
        /// Copies into this instance's input objects, which with the second constructor are also
        /// the caller's objects.
        /// </summary>
        public void CopyFrom(AssistantKacKpc source)
        {
            AngleFrottement.CopyFrom(source.AngleFrottement);
            ObliquiteContraintePoussee.CopyFrom(source.ObliquiteContraintePoussee);
            ObliquteContrainteButee.CopyFrom(source.ObliquteContrainteButee);
            ErrorMessages.CopyFrom(source.ErrorMessages);
            RefreshCoefficients();
        }

        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            Data angleFrottement = DataHelper.CheckDataFormat(
                AngleFrottement, ErrorMessages);
            Data obliquiteContraintePoussee = DataHelper.CheckDataFormat(
                ObliquiteContraintePoussee, ErrorMessages);
            Data obliquteContrainteButee = DataHelper.CheckDataFormat(
                ObliquteContrainteButee, ErrorMessages);

            if (!DataHelper.IsNullOrVoid(angleFrottement))
            {
                AngleFrottement.CopyFrom(angleFrottement);
            }

            if (!DataHelper.IsNullOrVoid(obliquiteContraintePoussee))
            {
                ObliquiteContraintePoussee.CopyFrom(obliquiteContraintePoussee);
                // Both ratios must lie in [−1, 1]. An out-of-range value is still copied back
                // before its error is added.
                if (obliquiteContraintePoussee.Value is < -1 or > 1)
                {
                    AddError(ObliquiteContraintePoussee, "AssistantKacKpcForm.DeltaAPhiHorsLimite");
                }
            }

            if (!DataHelper.IsNullOrVoid(obliquteContrainteButee))
            {
                ObliquteContrainteButee.CopyFrom(obliquteContrainteButee);
                if (obliquteContrainteButee.Value is < -1 or > 1)
                {
                    AddError(ObliquteContrainteButee, "AssistantKacKpcForm.DeltaPPhiHorsLimite");
                }
            }

            // Refreshing after the write-back makes Kac and Kpc reflect the checked inputs, even
            // when errors were found.
            RefreshCoefficients();
            return !HasError;
        }

        public void RefreshCoefficients()
        {
            Kac = BuildCoefficient("kac", ObliquiteContraintePousseeRapportNormaleEcran, KacKpcCalculator.ComputeKac);
            Kpc = BuildCoefficient("Kpc", ObliquiteContrainteButeeRapportNormaleEcran, KacKpcCalculator.ComputeKpc);
        }

        /// <summary>
        /// φ' and both ratios must be set, although each coefficient uses only one ratio. compute
        /// receives φ' and the obliquity angle in degrees as stored. A void input or a null from
        /// compute leaves the result void.
        /// </summary>
        private Data BuildCoefficient(string name, Data obliquiteRapportNormaleEcran, Func<double, double, double?> compute)
        {
            Data result = new(name, EnumDataType.SansUnite);

            if (DataHelper.IsNullOrVoid(ObliquiteContraintePoussee) ||
                DataHelper.IsNullOrVoid(ObliquteContrainteButee) ||
                DataHelper.IsNullOrVoid(AngleFrottement))
            {
                return result;
            }

            double? val = compute(AngleFrottement.Value, obliquiteRapportNormaleEcran.Value);

            if (val.HasValue)
            {
                result.Value = val.Value;
            }

            return result;
        }
        /// <summary>
        /// isKac picks the label, the ratio and the value together, so a Kac line prints δa/φ with
        /// Kac and a Kpc line prints δp/φ with Kpc.
        /// </summary>
        public LineToPrintWizardKacKpc GetLineToPrintWizard(bool isKac, string libelle, string nomSol)
        {
            LineToPrintWizardKacKpc lineToPrintWizardKacKpc = new()
            {
                Action = libelle,
                NomCouche = nomSol,
                Coefficient =
                    Project.Localizer[
                        isKac ? "KReaPrintAssistantsTab.Kac" : "KReaPrintAssistantsTab.Kpc",
                        Localization.LocalizedGroup.Controls],
                Phi = new(AngleFrottement),
                DeltaSurPhi = new(isKac
                    ? ObliquiteContraintePoussee
                    : ObliquteContrainteButee),
                Valeur = new(isKac ? Kac : Kpc)
            };
            return lineToPrintWizardKacKpc;
        }
        #endregion
    }
}
