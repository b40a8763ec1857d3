/*
 * Computes a Coulomb earth pressure coefficient, active (Poussee) or passive (Butee), from the
 * soil friction angle φ', the free-surface slope β, the wall angle λ and the ratio δ/φ'.
 * ValeurInclinee evaluates the Coulomb formula in radians through the helpers RadPhi and Delta.
 * ValeurHorizontale projects that result by cos δ. Both results are recomputed on each read and
 * are not serialized. CheckIntegrity writes the checked inputs back and flags β outside [−φ', φ']
 * and δ/φ' outside [−1, 1].
 */
using System.Xml.Serialization;
using QuaviFen.ConvertibleData;
using QuaviFen.Printing.LineToPrintWizards;

namespace QuaviFen.Assistants
{
    public class AssistantCoulomb : AssistantCoefficientPousseeButee
    {
        /// <summary>
        /// Butee selects the branch with (1 − share)² in ValeurInclinee, and Poussee the branch
        /// with (1 + share)².
        /// </summary>
        public enum EnumAssistantCoulombType
        {
            Butee = 0,
            Poussee = 1
        }

        public Data AngleFrottementSol { get; set; }

        public Data InclinaisonSurfaceLibreRapportHorizontale { get; set; }

        public Data AngleEcranVerticale { get; set; }

        public Data RapportObliquiteContraintesSurAngleFrottement { get; set; }

        public EnumAssistantCoulombType TypePousseeButee { get; set; }

        // ==================== 3.3. COEFFICIENT ARAP Dc ====================

        [XmlIgnore]
        public Data ValeurInclinee
        {
            get
            {
                Data result = new("kay/kpy", EnumDataType.SansUnite, false);
                // The value is computed only when all four inputs are set and φ', β and δ/φ' carry
                // no errors; otherwise the result stays void.
                if (!DataHelper.IsNullOrVoid(InclinaisonSurfaceLibreRapportHorizontale) &&
                    !DataHelper.IsNullOrVoid(AngleEcranVerticale) && !DataHelper.IsNullOrVoid(AngleFrottementSol) &&
                    !DataHelper.IsNullOrVoid(RapportObliquiteContraintesSurAngleFrottement) &&
                    !InclinaisonSurfaceLibreRapportHorizontale.HasErrors &&
                    !AngleFrottementSol.HasErrors &&
                    !RapportObliquiteContraintesSurAngleFrottement.HasErrors)
                {
                    // λ is used as α in the formula; both angles are converted to radians.
                    double radBeta = Tools.DegreesToRadians(InclinaisonSurfaceLibreRapportHorizontale.Value);
                    double alpha = Tools.DegreesToRadians(AngleEcranVerticale.Value);

                    double val = 0;
                    if (TypePousseeButee.Equals(EnumAssistantCoulombType.Butee))
                    {
                        // Butee example: φ'=30° and β=λ=δ=0 give num=cos²30°=0.75 and
                        // share=√0.25=0.5, so denom=(1−0.5)²=0.25 and the value is 3.0.
                        double num = System.Math.Pow(System.Math.Cos(alpha + RadPhi), 2);
                        double sqrtNum = System.Math.Sin(RadPhi - Delta) * System.Math.Sin(RadPhi + radBeta);
                        double sqrtDenom = System.Math.Cos(alpha + Delta) * System.Math.Cos(alpha - radBeta);

                        // If either denominator is zero, val stays 0 and, since 0 is not NaN, 0 is
                        // stored as the value.
                        if (sqrtDenom != 0)
                        {
                            double share = System.Math.Sqrt(sqrtNum / sqrtDenom);
                            double denom = System.Math.Pow(System.Math.Cos(alpha), 2) * System.Math.Cos(alpha + Delta) * System.Math.Pow(1 - share, 2);

                            if (denom != 0)
                            {
                                val = num / denom;
                            }
                        }
                    }
                    else
                    {
                        // Poussee example with the same inputs: num=0.75 and share=0.5 give
                        // denom=(1+0.5)²=2.25, so the value is about 0.333. If β exceeds φ',
                        // sin(φ'−β) is negative and the square root gives NaN.
                        double num = System.Math.Pow(System.Math.Cos(alpha - RadPhi), 2);
                        double sqrtNum = System.Math.Sin(RadPhi + Delta) * System.Math.Sin(RadPhi - radBeta);
                        double sqrtDenom = System.Math.Cos(alpha + Delta) * System.Math.Cos(alpha - radBeta);

                        if (sqrtDenom != 0)
                        {
                            double share = System.Math.Sqrt(sqrtNum / sqrtDenom);
                            double denom = System.Math.Pow(System.Math.Cos(alpha), 2) * System.Math.Cos(alpha + Delta) * System.Math.Pow(1 + share, 2);

                            if (denom != 0)
                            {
                                val = num / denom;
                            }
                        }
                    }

                    // NaN comes from the square root of a negative ratio. It is dropped, so the
                    // result stays void rather than holding NaN.
                    if (!double.IsNaN(val))
                    {
                        result.Value = val;
                    }
                }

                return result;
            }
        }

        // ==================== 3.4. COEFFICIENT ARAP Dc projeté sur l'horizontale ====================

        [XmlIgnore]
        public Data ValeurHorizontale
        {
            get
            {
                Data result = new("kay/kpy", EnumDataType.SansUnite, false);
                // Reads ValeurInclinee, so every condition that leaves that void also leaves this
                // void.
                if (!DataHelper.IsNullOrVoid(ValeurInclinee) && !DataHelper.IsNullOrVoid(AngleFrottementSol) &&
                    !DataHelper.IsNullOrVoid(RapportObliquiteContraintesSurAngleFrottement))
                {
                    // With δ/φ'=0.5 and φ'=30°, δ=15° and cos δ≈0.966, so a ValeurInclinee of 0.40
                    // becomes about 0.386.
                    result.Value = ValeurInclinee.Value * System.Math.Cos(Delta);
                }

                return result;
            }
        }


        // ==================== METHODES UTILITAIRES ====================

        private double RadPhi => Tools.DegreesToRadians(AngleFrottementSol.Value);
        /// <summary>
        /// Delta is in radians: the ratio times φ' in radians, e.g. 2/3 × 30° = 20° ≈ 0.349 rad.
        /// RadPhi and Delta both read AngleFrottementSol.Value.
        /// </summary>
        private double Delta => RapportObliquiteContraintesSurAngleFrottement.Value * RadPhi;

        public const EnumAssistantCoulombType TypePousseeButeeDefaultValue = EnumAssistantCoulombType.Poussee;

        #region Constructors

        /// <summary>
        /// Each input is created with its symbol and unit type; Poussee is the default, the same as
        /// TypePousseeButeeDefaultValue.
        /// </summary>
        public AssistantCoulomb()
        {
            AngleFrottementSol = new Data("φ'", EnumDataType.Angle);
            InclinaisonSurfaceLibreRapportHorizontale = new Data("β", EnumDataType.Angle);
            AngleEcranVerticale = new Data("λ", EnumDataType.Angle);
            RapportObliquiteContraintesSurAngleFrottement = new Data("δ/φ'", EnumDataType.SansUnite);
            TypePousseeButee = EnumAssistantCoulombType.Poussee;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Values are copied into the existing Data instances, so references to these inputs held
        /// elsewhere stay valid.
        /// </summary>
        public void CopyFrom(AssistantCoulomb source)
        {
            AngleEcranVerticale.CopyFrom(source.AngleEcranVerticale);
            AngleFrottementSol.CopyFrom(source.AngleFrottementSol);
            InclinaisonSurfaceLibreRapportHorizontale.CopyFrom(source.InclinaisonSurfaceLibreRapportHorizontale);
            RapportObliquiteContraintesSurAngleFrottement.CopyFrom(source.RapportObliquiteContraintesSurAngleFrottement);
            TypePousseeButee = source.TypePousseeButee;
            ErrorMessages.CopyFrom(source.ErrorMessages);
        }

        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            // All four inputs are checked before any is written back, so every format error is
            // collected in one pass.
            Data data = DataHelper.CheckDataFormat(AngleEcranVerticale, ErrorMessages);
            Data data2 = DataHelper.CheckDataFormat(AngleFrottementSol, ErrorMessages);
            Data data3 = DataHelper.CheckDataFormat(InclinaisonSurfaceLibreRapportHorizontale, ErrorMessages);
            Data data4 = DataHelper.CheckDataFormat(RapportObliquiteContraintesSurAngleFrottement, ErrorMessages);
            if (!DataHelper.IsNullOrVoid(data))
            {
                AngleEcranVerticale.CopyFrom(data);
            }

            if (!DataHelper.IsNullOrVoid(data2))
            {
                AngleFrottementSol.CopyFrom(data2);
            }

            if (!DataHelper.IsNullOrVoid(data3))
            {
                InclinaisonSurfaceLibreRapportHorizontale.CopyFrom(data3);
                // β is compared in degrees against the checked φ', e.g. φ'=30 with β=35 or β=−35
                // adds the error. The test is skipped when φ' is void, and β is copied back even
                // when out of range.
                if (!DataHelper.IsNullOrVoid(data2) && (data3.Value > data2.Value || data3.Value < -1.0 * data2.Value))
                {
                    AddError(InclinaisonSurfaceLibreRapportHorizontale, "CoulombForm.BetaHorsLimite");
                }
            }

            if (!DataHelper.IsNullOrVoid(data4))
            {
                RapportObliquiteContraintesSurAngleFrottement.CopyFrom(data4);
                // The ratio δ/φ' is allowed in [−1, 1]; an out-of-range value is still copied back
                // before the error is added.
                if (data4.Value is < -1 or > 1)
                {
                    AddError(RapportObliquiteContraintesSurAngleFrottement, "CoulombForm.DeltaPhiHorsLimite");
                }
            }

            return !HasError;
        }

        /// <summary>
        /// Prints only the four inputs, each wrapped from its Data; the computed coefficients are
        /// not part of this line.
        /// </summary>
        public LineToPrintWizardCoulomb GetLineToPrintWizard()
        {
            LineToPrintWizardCoulomb lineToPrintWizardCoulomb = new()
            {
                Phi = new(AngleFrottementSol),
                Beta = new(InclinaisonSurfaceLibreRapportHorizontale),
                Lambda = new(AngleEcranVerticale),
                DeltaSurPhi = new(RapportObliquiteContraintesSurAngleFrottement)
            };
            return lineToPrintWizardCoulomb;
        }
        #endregion
    }
}
