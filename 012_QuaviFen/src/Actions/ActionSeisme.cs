/*
 * Represents a seismic action within a phase. It holds the vertical and horizontal accelerations,
 * a bearing limitation factor, optional advanced parameters and one seismic data entry per soil.
 * Update and GlobalInit rebuild that per-soil list from the project's soils on the left and right
 * of the wall, and a soil found on both sides gets a single bilateral entry. CheckIntegrity
 * validates each input and every soil entry, collecting their messages. The Zwf getters choose
 * between the user-entered water levels and levels read from the phase or project. Update,
 * CheckIntegrity, the Zwf getters and the print methods dereference ParentPhase and its parents,
 * so ParentPhase must be assigned before they run.
 */
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales;
using QuaviFen.Helpers;
using QuaviFen.Localization;
using MessagePack;
using static QuaviFen.Project;

namespace QuaviFen.Actions
{
    public class ActionSeisme : KReaAction, IAutomaticAction
    {
        #region --- Variables ---

        /// <summary>
        /// Backing list for SeismeSoilsData. GetSubStringToPrint reads it directly, so reading it
        /// there does not renumber the entries.
        /// </summary>
        private List<SeismeSoilData> _seismeSoilData;

        /// <summary>
        /// Written back into the anchor stiffness input by CheckIntegrity whenever the advanced
        /// parameters are hidden.
        /// </summary>
        private const double AnchorConstantStiffnessDefaultValue = 1.5;
        /// <summary>
        /// Written back into the variable-load reduction input by CheckIntegrity whenever the
        /// advanced parameters are hidden.
        /// </summary>
        private const double ReducCoefVariableLoadsDefaultValue = 0;

        #endregion Variables

        #region --- Parameters ---

        public Data AccelerationVerticale { get; set; }

        public Data AccelerationHorizontale { get; set; }

        /// <summary>
        /// InitializeDefaultValues gives it a value of 1, while the two accelerations start with no
        /// value.
        /// </summary>
        public Data FacteurLimitationButee { get; set; }

        /// <summary>
        /// Controls IsUserDefined, the resetting of the anchor stiffness and the reduction
        /// coefficient to their defaults in CheckIntegrity, and the extra lines printed by
        /// GetStringToPrint.
        /// </summary>
        public bool ShowAdvancedParameters { get; set; }

        /// <summary>
        /// Only takes effect while ShowAdvancedParameters is true. With UserDefinedWaterLevel
        /// selected but the advanced parameters hidden, IsUserDefined stays false.
        /// </summary>
        public SeismicCalculationMode CalculationMode { get; set; }

        /// <summary>
        /// User-entered levels are returned by the matching Zwf getters, and validated, only while
        /// IsUserDefined is true.
        /// </summary>
        public Data UserDefinedZwfG1 { get; set; }

        public Data UserDefinedZwfG2 { get; set; }

        public Data UserDefinedZwfD1 { get; set; }

        public Data UserDefinedZwfD2 { get; set; }

        public Data AnchorConstantStiffness { get; set; }

        public Data ReducCoefVariableLoads { get; set; }

        /// <summary>
        /// Each read renumbers the entries from 1 in their current list order, so NumeroSol follows
        /// the order left by the last sort in Update. The setter does not renumber.
        /// </summary>
        public List<SeismeSoilData> SeismeSoilsData
        {
            get
            {
                NumerotationSols();
                return _seismeSoilData;
            }

            set => _seismeSoilData = value;
        }

        public enum SeismicCalculationMode
        {
            DefaultMode,
            WithoutHydroDynamicPressure,
            UserDefinedWaterLevel
        };

        /// <summary>
        /// Leaves ParentPhase to the base constructor, so it must be set before any method that
        /// walks the phase hierarchy is called.
        /// </summary>
        public ActionSeisme()
            : base()
        {
            InitializeDefaultValues();
        }

        public ActionSeisme(Phase parentPhase)
            : base()
        {
            ParentPhase = parentPhase;
            InitializeDefaultValues();
        }

        /// <summary>
        /// Shared by both constructors so that each new action starts from the same default inputs.
        /// </summary>
        private void InitializeDefaultValues()
        {
            TypeAction = EnumActions.Seisme;

            AccelerationVerticale = new Data("kv", EnumDataType.SansUnite2Decimales);
            AccelerationHorizontale = new Data("kh", EnumDataType.SansUnite2Decimales);

            FacteurLimitationButee = new Data("XP", 1, EnumDataType.SansUnite2Decimales);
            ShowAdvancedParameters = false;
            CalculationMode = SeismicCalculationMode.DefaultMode;
            UserDefinedZwfG1 = new Data("ZwfG1", EnumDataType.DistanceCote);
            UserDefinedZwfG2 = new Data("ZwfG2", EnumDataType.DistanceCote);
            UserDefinedZwfD1 = new Data("ZwfD1", EnumDataType.DistanceCote);
            UserDefinedZwfD2 = new Data("ZwfD2", EnumDataType.DistanceCote);
            // Assigned through the property setter, which stores the empty list without numbering
            // it.
            SeismeSoilsData = [];
            AnchorConstantStiffness = new Data("ccTir", AnchorConstantStiffnessDefaultValue, EnumDataType.SansUnite2Decimales);
            ReducCoefVariableLoads = new Data("crSurVar", ReducCoefVariableLoadsDefaultValue, EnumDataType.SansUnite2Decimales);
        }

        [Ignore]
        public Data ZwfG1
        {
            get
            {
                // When the level is not user defined, the left-side water table level comes from
                // the parent phase.
                return IsUserDefined ? UserDefinedZwfG1 : ParentPhase.GetNiveauNappe(EnumCoteParoi.Gauche);
            }
        }

        [Ignore]
        public Data ZwfG2
        {
            get
            {
                // When not user defined, ZwfG2 and ZwfD2 both return the wall toe level from the
                // screen properties, so on both sides this lower level is the same.
                return IsUserDefined ? UserDefinedZwfG2 : ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.GetNiveauPiedEcran();
            }
        }

        [Ignore]
        public Data ZwfD1
        {
            get
            {
                return IsUserDefined ? UserDefinedZwfD1 : ParentPhase.GetNiveauNappe(EnumCoteParoi.Droite);
            }
        }

        [Ignore]
        public Data ZwfD2
        {
            get
            {
                return IsUserDefined ? UserDefinedZwfD2 : ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.GetNiveauPiedEcran();
            }
        }

        /// <summary>
        /// Both conditions are required. For example, ShowAdvancedParameters false together with
        /// UserDefinedWaterLevel gives false, and the computed levels are used.
        /// </summary>
        [Ignore]
        public bool IsUserDefined => ShowAdvancedParameters && CalculationMode == SeismicCalculationMode.UserDefinedWaterLevel;

        #endregion Parameters

        #region --- Process ---

        /// <summary>
        /// For each input, CheckDataFormat returns a checked copy that is copied back when it is
        /// not void. Per-field messages end up in ErrorMessages, which is cleared first, and the
        /// result is true only if HasError is false afterwards.
        /// </summary>
        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();

            Data checkHorizontalAccelerationData = DataHelper.CheckDataFormat(AccelerationHorizontale, ErrorMessages, GetPrintLocalization(nameof(AccelerationHorizontale)));

            if (!DataHelper.IsNullOrVoid(checkHorizontalAccelerationData))
                AccelerationHorizontale.CopyFrom(checkHorizontalAccelerationData);

            Data checkVerticalAccelerationData = DataHelper.CheckDataFormat(AccelerationVerticale, ErrorMessages, GetPrintLocalization(nameof(AccelerationVerticale)));

            if (!DataHelper.IsNullOrVoid(checkVerticalAccelerationData))
                AccelerationVerticale.CopyFrom(checkVerticalAccelerationData);

            // Fails only when both values are zero. For example, kh = 0.10 and kv = 0 passes. The
            // same message is attached to both fields so each one shows it.
            if (AccelerationHorizontale.Value == 0 && AccelerationVerticale.Value == 0)
            {
                string checkErrorMessage = Project.Localizer["SeismePanel.KhOrKvShouldBeNotNull", LocalizedGroup.Erreurs];
                ErrorMessages.Add(checkErrorMessage);
                AccelerationHorizontale.ErrorMessages.Add(checkErrorMessage);
                AccelerationVerticale.ErrorMessages.Add(checkErrorMessage);
            }

            // The factor is recreated without a value when null, so the format check below always
            // has an object to work on.
            if (FacteurLimitationButee is null)
                FacteurLimitationButee = new Data("XP", EnumDataType.SansUnite2Decimales);

            Data checkBearingLimitData = DataHelper.CheckDataFormat(FacteurLimitationButee, ErrorMessages, string.Empty);

            if (!DataHelper.IsNullOrVoid(checkBearingLimitData))
                FacteurLimitationButee.CopyFrom(checkBearingLimitData);

            // The user-entered levels are only checked while they are actually used by the Zwf
            // getters.
            if (IsUserDefined)
            {
                Data checkUserDefinedGaucheStabData = DataHelper.CheckDataFormat(UserDefinedZwfG1, ErrorMessages, string.Empty);

                if (!DataHelper.IsNullOrVoid(checkUserDefinedGaucheStabData))
                    UserDefinedZwfG1.CopyFrom(checkUserDefinedGaucheStabData);

                Data checkUserDefinedDroiteStabData = DataHelper.CheckDataFormat(UserDefinedZwfD1, ErrorMessages, string.Empty);

                if (!DataHelper.IsNullOrVoid(checkUserDefinedDroiteStabData))
                    UserDefinedZwfD1.CopyFrom(checkUserDefinedDroiteStabData);

                Data checkUserDefinedGaucheBearingData = DataHelper.CheckDataFormat(UserDefinedZwfG2, ErrorMessages, string.Empty);

                if (!DataHelper.IsNullOrVoid(checkUserDefinedGaucheBearingData))
                    UserDefinedZwfG2.CopyFrom(checkUserDefinedGaucheBearingData);

                Data checkUserDefinedDroiteBearingData = DataHelper.CheckDataFormat(UserDefinedZwfD2, ErrorMessages, string.Empty);

                if (!DataHelper.IsNullOrVoid(checkUserDefinedDroiteBearingData))
                    UserDefinedZwfD2.CopyFrom(checkUserDefinedDroiteBearingData);
            }

            // When the advanced parameters are hidden, the inputs are rewritten in the current
            // culture's number format so that the check below parses them. Any value hidden from
            // the user therefore reverts to its default.
            if (!ShowAdvancedParameters)
            {
                AnchorConstantStiffness.InputString = AnchorConstantStiffnessDefaultValue.ToString(System.Globalization.CultureInfo.CurrentCulture);
                ReducCoefVariableLoads.InputString = ReducCoefVariableLoadsDefaultValue.ToString(System.Globalization.CultureInfo.CurrentCulture);
            }

            Data checkAnchorConstantStiffnessData = DataHelper.CheckDataFormat(AnchorConstantStiffness, ErrorMessages, string.Empty);

            if (!DataHelper.IsNullOrVoid(checkAnchorConstantStiffnessData))
                AnchorConstantStiffness.CopyFrom(checkAnchorConstantStiffnessData);

            // The reduction coefficient is checked only when ULS verifications are enabled in the
            // project options, which is the same condition under which it is printed.
            if (ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.EffectuerVerificationsELU)
            {
                Data checkVariableLoadsReductionData = DataHelper.CheckDataFormat(ReducCoefVariableLoads, ErrorMessages, string.Empty);

                if (!DataHelper.IsNullOrVoid(checkVariableLoadsReductionData))
                    ReducCoefVariableLoads.CopyFrom(checkVariableLoadsReductionData);
            }

            // Reading SeismeSoilsData renumbers the entries. ParentAction is set before each entry
            // checks itself, and every entry's messages are merged into this action's messages.
            foreach (SeismeSoilData seismeData in SeismeSoilsData)
            {
                seismeData.ParentAction = this;
                seismeData.CheckIntegrity(this);
                ErrorMessages.AddRange(seismeData.ErrorMessages);
            }

            return !HasError;
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }

        /// <summary>
        /// Builds the key from the runtime type name. For example, for ActionSeisme and
        /// "AccelerationVerticale" the key is
        /// "KreaPrintSynthPhas.ActionSeisme.AccelerationVerticale".
        /// </summary>
        private string GetPrintLocalization(string printKey)
        {
            return Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}." + printKey, LocalizedGroup.Controls];
        }
        /// <summary>
        /// Returns a title, one tab-separated line with kv, kh and the bearing factor, and a line
        /// whose value is localized from the key "KreaPrintDataGen.True" or
        /// "KreaPrintDataGen.False", depending on ShowAdvancedParameters.
        /// </summary>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> toReturn =
            [
                Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}", LocalizedGroup.Controls],
                $"{GetPrintLocalization(nameof(AccelerationVerticale))} {AccelerationVerticale.DisplayUnitAndValue}\t{GetPrintLocalization(nameof(AccelerationHorizontale))} {AccelerationHorizontale.DisplayUnitAndValue}\t{GetPrintLocalization(nameof(FacteurLimitationButee))} {FacteurLimitationButee.DisplayUnitAndValue}",
                $"{GetPrintLocalization("ModeAutomatique")} {Project.Localizer[$"KreaPrintDataGen.{ShowAdvancedParameters}", LocalizedGroup.Controls]}",
            ];

            // If the advanced parameters are shown, add them to the printed string.
            if (ShowAdvancedParameters)
            {
                toReturn.Add($"{GetPrintLocalization(nameof(AnchorConstantStiffness))} {AnchorConstantStiffness.DisplayUnitAndValue}");
                if (ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.EffectuerVerificationsELU)
                {
                    toReturn.Add($"{GetPrintLocalization(nameof(ReducCoefVariableLoads))} {ReducCoefVariableLoads.DisplayUnitAndValue}");
                }

                toReturn.Add($"{GetPrintLocalization(nameof(CalculationMode))} {CalculationMode.LocalizedString()}");
            }

            // If the mode is user defined, add level data to the printed string.
            if (ShowAdvancedParameters && CalculationMode == SeismicCalculationMode.UserDefinedWaterLevel)
            {
                // This branch uses the same test as IsUserDefined, so the Zwf getters here return
                // the user-entered levels.
                toReturn.Add($"{GetPrintLocalization(nameof(ZwfG1))} {ZwfG1.DisplayUnitAndValue}");
                toReturn.Add($"{GetPrintLocalization(nameof(ZwfG2))} {ZwfG2.DisplayUnitAndValue}");
                toReturn.Add($"{GetPrintLocalization(nameof(ZwfD1))} {ZwfD1.DisplayUnitAndValue}");
                toReturn.Add($"{GetPrintLocalization(nameof(ZwfD2))} {ZwfD2.DisplayUnitAndValue}");
            }

            return toReturn;
        }

        /// <summary>
        /// Each soil entry becomes one line: its print fields joined by tabs, with a leading tab. A
        /// CRLF is appended to the last line so the block is separated from what follows.
        /// </summary>
        public override List<string> GetSubStringToPrint(bool inline)
        {
            List<string> toReturn = [];
            foreach (SeismeSoilData modifiedData in _seismeSoilData)
            {
                string toStringToAdd = string.Empty;
                toStringToAdd = modifiedData.GetStringToPrint(inline).Aggregate((s0, s1) => s0 + "\t" + s1);
                toReturn.Add($"\t{toStringToAdd}");
            }

            if (toReturn.Count > 0)
                toReturn[^1] += "\r\n";

            return toReturn;
        }

        /// <summary>
        /// Computes each soil's side, reconciles the entries with that map, and then sorts them for
        /// the action panel. The new order is numbered on the next read of SeismeSoilsData.
        /// </summary>
        public void Update()
        {
            Dictionary<Soil, EnumCoteParoi> newList = GetNewListFromBothside();
            Update(newList);
            SeismeSoilsData.Sort((SeismeSoilData a, SeismeSoilData b) => SeismeSoilData.CompareForActionPanel(ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject, a, b));
        }

        /// <summary>
        /// Clearing first means every entry is recreated from scratch rather than matched, so any
        /// previous per-soil values are dropped.
        /// </summary>
        public void GlobalInit()
        {
            SeismeSoilsData.Clear();
            Update();
        }

        /// <summary>
        /// Numerotation of seismic data soils.
        /// </summary>
        private void NumerotationSols()
        {
            // Numbering starts at 1 and follows list order.
            if (_seismeSoilData is not null)
            {
                int indice = 1;
                foreach (SeismeSoilData oSeismeData in _seismeSoilData)
                {
                    oSeismeData.NumeroSol = indice;
                    indice++;
                }
            }
        }

        /// <summary>
        /// Left soils are added as Gauche. A right soil with no match is added as Droite. A match
        /// whose IsModified differs is kept as a separate Droite key. Otherwise the existing key
        /// becomes GaucheEtDroite. For example, left {A, B} and right {B, C} with matching B gives
        /// A: Gauche, B: GaucheEtDroite, C: Droite.
        /// </summary>
        private Dictionary<Soil, EnumCoteParoi> GetNewListFromBothside()
        {
            List<Soil> soils_left = ParentPhase.ParentPhasage.ParentDonneesProjet.GetListeSols(EnumCoteParoi.Gauche, ParentPhase, true, true, true);
            List<Soil> soils_right = ParentPhase.ParentPhasage.ParentDonneesProjet.GetListeSols(EnumCoteParoi.Droite, ParentPhase, true, true, true);
            Dictionary<Soil, EnumCoteParoi> newList = [];
            foreach (Soil soil in soils_left)
            {
                newList.Add(soil, EnumCoteParoi.Gauche);
            }

            foreach (Soil soil in soils_right)
            {
                Soil existingSoil = Soil.GetSolInListSols(soil, [.. newList.Keys]);
                if (existingSoil is null)
                {
                    newList.Add(soil, EnumCoteParoi.Droite);
                }
                else if (existingSoil.IsModified != soil.IsModified)
                {
                    newList.Add(soil, EnumCoteParoi.Droite);
                }
                else
                {
                    // The entry is re-stored under the left-side soil object with the bilateral
                    // side.
                    newList.Remove(existingSoil);
                    newList.Add(existingSoil, EnumCoteParoi.GaucheEtDroite);
                }
            }

            return newList;
        }

        /// <summary>
        /// Update seismic coefficients with the side list, updating and adding new seismic coefficients if necessary
        /// </summary>
        /// <param name="newList"></param>
        private void Update(Dictionary<Soil, EnumCoteParoi> newList)
        {
            SetUpdatedFromProjectSoils(false);
            foreach (KeyValuePair<Soil, EnumCoteParoi> soilAndSide in newList)
            {
                List<SeismeSoilData> exitingCoefficients = GetSeismeSoilData(SeismeSoilsData, soilAndSide.Key);
                if (soilAndSide.Value == EnumCoteParoi.GaucheEtDroite)
                {
                    if (exitingCoefficients.Count >= 1)
                    {
                        // Only the local match list is trimmed. For example, with three entries
                        // for one soil, the first is flagged and the other two stay unflagged in
                        // SeismeSoilsData, so the sweep removes them.
                        exitingCoefficients.RemoveRange(1, exitingCoefficients.Count - 1);
                        AddOrUpdateCoeffFromSoil(exitingCoefficients[0], soilAndSide.Key, soilAndSide.Value);
                    }
                    else
                    {
                        AddOrUpdateCoeffFromSoil(null, soilAndSide.Key, soilAndSide.Value);
                    }
                }
                else
                {
                    // An entry that was bilateral is preferred and turned back into a single-side
                    // entry. Otherwise the entry already on that side is reused, or a new one is
                    // created when none exists.
                    SeismeSoilData seismicCoefficient = GetSeismeSoilDataForCote(soilAndSide.Key, EnumCoteParoi.GaucheEtDroite);

                    // If this soil had a 'Bilateral' coefficient, reset the side.
                    if (seismicCoefficient != null)
                    {
                        AddOrUpdateCoeffFromSoil(seismicCoefficient, soilAndSide.Key, soilAndSide.Value);
                    }
                    else
                    {
                        seismicCoefficient = GetSeismeSoilDataForCote(soilAndSide.Key, soilAndSide.Value);
                        AddOrUpdateCoeffFromSoil(seismicCoefficient, soilAndSide.Key, soilAndSide.Value);
                    }
                }
            }

            RemoveNotUpdatedSoils();
        }

        /// <summary>
        /// A null existing entry causes a new one to be created and appended. In both cases the
        /// soil and side are overwritten and the entry is flagged as kept for the sweep.
        /// </summary>
        private void AddOrUpdateCoeffFromSoil(SeismeSoilData existingCoeff, Soil projectSoil, EnumCoteParoi coteParoi)
        {
            if (existingCoeff == null)
            {
                existingCoeff = new SeismeSoilData();
                SeismeSoilsData.Add(existingCoeff);
            }

            existingCoeff.SolModifie = projectSoil;
            existingCoeff.CoteApplication = coteParoi;
            existingCoeff.IsUpdatedFromProjectSoils = true;
        }

        private void SetUpdatedFromProjectSoils(bool isUpdated)
        {
            foreach (SeismeSoilData existingCoeff in SeismeSoilsData)
            {
                existingCoeff.IsUpdatedFromProjectSoils = isUpdated;
            }
        }

        private void RemoveNotUpdatedSoils()
        {
            // Iterates backwards so that removing an item does not shift the indices still to be
            // visited.
            for (int i = SeismeSoilsData.Count - 1; i >= 0; i--)
            {
                if (!SeismeSoilsData[i].IsUpdatedFromProjectSoils)
                {
                    SeismeSoilsData.Remove(SeismeSoilsData[i]);
                }
            }
        }

        #region -----return

        /// <summary>
        /// Matches entries by soil Identifiant rather than by reference. It returns a new list, so
        /// removing items from the result leaves SeismeSoilsData untouched.
        /// </summary>
        private List<SeismeSoilData> GetSeismeSoilData(List<SeismeSoilData> listCoeff, Soil sol)
        {
            List<SeismeSoilData> getSeismeSoilData = [];
            foreach (SeismeSoilData oSeismeData in listCoeff)
            {
                if (oSeismeData.SolModifie.Identifiant == sol.Identifiant)
                {
                    getSeismeSoilData.Add(oSeismeData);
                }
            }

            return getSeismeSoilData;
        }

        /// <summary>
        /// Returns the first entry in list order that matches both the soil Identifiant and the
        /// side, or null if there is none.
        /// </summary>
        public SeismeSoilData GetSeismeSoilDataForCote(Soil sol, EnumCoteParoi coteParoi)
        {
            foreach (SeismeSoilData data in SeismeSoilsData)
            {
                if (data.SolModifie.Identifiant == sol.Identifiant && data.CoteApplication == coteParoi)
                {
                    return data;
                }
            }

            return null;
        }

        #endregion

        /// <summary>
        /// The body is empty, so Transpose leaves every value of this action unchanged, including
        /// the user-entered levels.
        /// </summary>
        public override void Transpose(double refValue)
        {
        }
        #endregion Process
    }
}
