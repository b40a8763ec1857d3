/*
 * Exposes a concrete section's detailed design results as display strings and visibility flags:
 * ULS and SLS flexure, shear and crack opening. Callers push the results, file, calculation
 * parameters and calculator mode through Refresh(results, file, parameters, isCalculator). That
 * method stores them in four fields and raises change notifications for every bound property. Each
 * getter computes its value on demand from those fields, so nothing is cached between refreshes.
 * Most flexural and crack values pick the positive or the negative result from the sign of the ULS
 * or SLS design moment. They are then rounded through DataFormatter.Getter or formatted in the
 * project unit system.
 */
using Providers.DataFormater;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Wall;
using System;
using Unity;

namespace ViewModels.ViewModel.Results;

using SydeNo.ViewModels;
using SydeNo.ModelUtils;
using SydeNo.Localisation;

/// <summary>
/// Read-only display state over an IScageFile; no setter or command here changes the section data.
/// </summary>
public class ConcreteCalcDetailedResultsViewModel : UndoableDataVm<IScageFile>, IConcreteCalcDetailedResultsViewModel
{
    /// <summary>
    /// The file goes only to the base class; _scageFile stays null until the four-argument Refresh
    /// runs, so getters reading it see no file before then.
    /// </summary>
    [InjectionConstructor]
    public ConcreteCalcDetailedResultsViewModel(IScageFile scageFile) : base(scageFile)
    {

    }

    /// <summary>
    /// Source of every displayed value; while null, the value getters yield NaN-based text, null or
    /// empty strings and the flags yield false.
    /// </summary>
    ISectionResults? _results;
    /// <summary>
    /// Supplies project infos for the unit system, the current project for side legends, and the
    /// calculator's section type.
    /// </summary>
    IScageFile? _scageFile;
    /// <summary>
    /// Drives limit-state visibility, the positive or negative moment choice, the enable and show
    /// rules, and crack-opening visibility; null makes both limit states visible.
    /// </summary>
    ISectionCalculationParameters? _parameters;

    /// <summary>
    /// Chooses localized Top/Bottom labels over graph legends, and hides the mu and alpha rows for
    /// rectangular calculator sections.
    /// </summary>
    bool _isCalculator;
    #region Helper properties

    /// <summary>
    /// Null while no file is set. The getters that read its unit system directly expect it
    /// to be set whenever a result value is present.
    /// </summary>
    IProjectInfos? Infos => _scageFile?.ProjectInfos;

    /// <summary>
    /// Null when there is no file or no current case, which makes TopName and BottomName null
    /// outside calculator mode.
    /// </summary>
    IScageProject? ScageProject => _scageFile?.ProjectCaseManager.CurrentCase?.ScageProject;

    #endregion

    /// <summary>
    /// All four fields are assigned before any notification, so every binding that re-reads a
    /// property sees the new state as a whole rather than a mix of old and new.
    /// </summary>
    public void Refresh(ISectionResults? results, IScageFile? scageFile, ISectionCalculationParameters parameters, bool isCalculator)
    {
        _parameters = parameters;
        _results = results;
        _scageFile = scageFile;
        _isCalculator = isCalculator;
        // Delegates to the parameterless override, which only raises notifications and reads
        // nothing.
        Refresh();
    }

    /// <summary>
    /// Raises PropertyChanged for each bound property; a property that is not listed here keeps its
    /// stale value in the view after new results arrive.
    /// </summary>
    public override void Refresh()
    {
        // Limit-state visibility depends only on _parameters.LimitState.
        OnPropertyChanged(nameof(ShowSls));
        OnPropertyChanged(nameof(ShowUls));

        OnPropertyChanged(nameof(Status));
        OnPropertyChanged(nameof(MuCu));
        OnPropertyChanged(nameof(ShowMuCu));
        OnPropertyChanged(nameof(MuAB));
        OnPropertyChanged(nameof(ShowMuAB));
        OnPropertyChanged(nameof(MuR));
        OnPropertyChanged(nameof(ShowMuR));
        OnPropertyChanged(nameof(Pivot));
        OnPropertyChanged(nameof(ShowPivot));
        OnPropertyChanged(nameof(MuLs));
        OnPropertyChanged(nameof(AlphaU));
        OnPropertyChanged(nameof(ShowAlphaU));
        OnPropertyChanged(nameof(AlphaAB));
        OnPropertyChanged(nameof(ShowAlphaAB));
        OnPropertyChanged(nameof(AlphaR));
        OnPropertyChanged(nameof(ShowAlphaR));
        OnPropertyChanged(nameof(UlsZc));
        OnPropertyChanged(nameof(ShowZc));
        OnPropertyChanged(nameof(EpsilonS1));
        OnPropertyChanged(nameof(ShowEpsilonS1));
        OnPropertyChanged(nameof(EpsilonS2u));
        OnPropertyChanged(nameof(ShowEpsilonS2));
        OnPropertyChanged(nameof(EpsilonC));
        OnPropertyChanged(nameof(ShowEpsilonC));
        OnPropertyChanged(nameof(UlsSigmaS1));
        OnPropertyChanged(nameof(ShowSigmaS1));
        OnPropertyChanged(nameof(UlsSigmaS2));
        OnPropertyChanged(nameof(ShowSigmaS2));

        // Aggregate flags are OR combinations of the row flags notified above.
        OnPropertyChanged(nameof(ShowAnyMu));
        OnPropertyChanged(nameof(ShowAnyAlpha));
        OnPropertyChanged(nameof(ShowAnyEpsilon));
        OnPropertyChanged(nameof(ShowAnySigma));
        OnPropertyChanged(nameof(ShowCrackOpeningDetails));

        // SLS flexural values, chosen by the sign of the SLS positive moment.
        OnPropertyChanged(nameof(MuCs));
        OnPropertyChanged(nameof(HCompressed));
        OnPropertyChanged(nameof(Mrc));
        OnPropertyChanged(nameof(SlsZc));
        OnPropertyChanged(nameof(SlsSigmaS1));
        OnPropertyChanged(nameof(SlsSigmaS2));
        OnPropertyChanged(nameof(SlsSigmaC));
        OnPropertyChanged(nameof(UlsMR));
        OnPropertyChanged(nameof(SlsMR));

        // Shear values come from the ULS shear result only, with no moment-sign choice.
        OnPropertyChanged(nameof(VRdc));
        OnPropertyChanged(nameof(CRdc));
        OnPropertyChanged(nameof(Rho1));
        OnPropertyChanged(nameof(SigmaCp));
        OnPropertyChanged(nameof(Vmin));
        OnPropertyChanged(nameof(CotTheta));
        OnPropertyChanged(nameof(VRdMax));
        OnPropertyChanged(nameof(AsTransPerMeter));
        OnPropertyChanged(nameof(AstransMin));
        OnPropertyChanged(nameof(Astrans));
        OnPropertyChanged(nameof(VedLessThanVRdMax));
        OnPropertyChanged(nameof(IsSuggestedCotThetaProvided));
        OnPropertyChanged(nameof(SuggestedCotTheta));

        // Crack-opening values read SlsCheck.CrackResults, chosen by the SLS moment sign.
        OnPropertyChanged(nameof(SigmaS));
        OnPropertyChanged(nameof(Kt));
        OnPropertyChanged(nameof(FctEff));
        OnPropertyChanged(nameof(HcEff));
        OnPropertyChanged(nameof(RhoPEff));
        OnPropertyChanged(nameof(AlphaE));
        OnPropertyChanged(nameof(C));
        OnPropertyChanged(nameof(K1));
        OnPropertyChanged(nameof(K2));
        OnPropertyChanged(nameof(K3));
        OnPropertyChanged(nameof(K4));
        OnPropertyChanged(nameof(EpsiLonSmDiffEpsilonCm));
        OnPropertyChanged(nameof(SrMax));
        OnPropertyChanged(nameof(Wk));

        // Reinforcement areas: bottom reads AsLeft and top reads AsRight.
        OnPropertyChanged(nameof(AsBottomUls));
        OnPropertyChanged(nameof(AsTopUls));
        OnPropertyChanged(nameof(AsBottomSls));
        OnPropertyChanged(nameof(AsTopSls));

        // Labels depend on _isCalculator, the current project legends and the moment signs, so
        // they need re-raising with the values.
        OnPropertyChanged(nameof(UnitSystem));
        OnPropertyChanged(nameof(UlsSigma1Name));
        OnPropertyChanged(nameof(UlsSigma2Name));
        OnPropertyChanged(nameof(SlsSigma1Name));
        OnPropertyChanged(nameof(SlsSigma2Name));
        OnPropertyChanged(nameof(WkName));
        OnPropertyChanged(nameof(CrackSigmaSName));
        OnPropertyChanged(nameof(AsBottomRequiredName));
        OnPropertyChanged(nameof(AsTopRequiredName));

        // These four rules read load and steel-section parameters, not results.
        OnPropertyChanged(nameof(EnableMomentResistantUls));
        OnPropertyChanged(nameof(ShowMomentResistantUls));
        OnPropertyChanged(nameof(EnableMomentResistantSls));
        OnPropertyChanged(nameof(ShowMomentResistantSls));
    }

    /// <summary>
    /// Visible for Sls or Sls_Uls, or when no parameters are set; for example, LimitState Uls gives
    /// false here and true in ShowUls.
    /// </summary>
    public bool ShowSls => _parameters is null || _parameters.LimitState is EnumLimitState.Sls or EnumLimitState.Sls_Uls;

    public bool ShowUls => _parameters is null || _parameters.LimitState is EnumLimitState.Uls or EnumLimitState.Sls_Uls;

    /// <summary>
    /// Falls back to Metric when there are no infos or the infos do not implement IHasEnumSystem.
    /// </summary>
    public EnumUnitSystem UnitSystem => (Infos as IHasEnumSystem)?.UnitSystem ?? EnumUnitSystem.Metric;

    #region Ulsides

    /// <summary>
    /// Returns true if Bending is Positive
    /// </summary>
    private bool UlsBendingPositive => _parameters?.LoadSection.Uls?.MPos.KilonewtonMeters is not null and > 0d;

    /// <summary>
    /// Returns true if Bending is Negative
    /// </summary>
    private bool UlsBendingNegative => _parameters?.LoadSection.Uls?.MNeg.KilonewtonMeters is not null and < 0d;

    #endregion

    #region Slsides

    /// <summary>
    /// Returns true if Bending is Positive
    /// </summary>
    private bool SlsBendingPositive => _parameters?.LoadSection.Sls?.MPos.KilonewtonMeters is not null and > 0d;

    /// <summary>
    /// Returns true if Bending is Negative
    /// </summary>
    private bool SlsBendingNegative => _parameters?.LoadSection.Sls?.MNeg.KilonewtonMeters is not null and < 0d;

    /// <summary>
    /// Decides whether the ULS resisting-moment action is available from the loads and the
    /// practical steel sections, with no use of results.
    /// </summary>
    public bool EnableMomentResistantUls
    {
        get
        {
            // With no load section there is nothing to check, so the action stays enabled.
            if (_parameters?.LoadSection == null)
            {
                return true;
            }

            // Both ULS moments exactly zero disables it; a missing ULS load makes both comparisons
            // null == 0, which is false, so control falls through.
            if (_parameters?.LoadSection?.Uls?.MPos.Value == 0 && _parameters?.LoadSection?.Uls?.MNeg.Value == 0)
            {
                return false;
            }

            // MPos above zero needs left (bottom) steel; _parameters is known to be non-null past
            // the first check.
            if (UlsBendingPositive)
            {
                // The NaN test is needed because NaN == 0 is false, so a NaN section would
                // otherwise count as present steel.
                if (double.IsNaN(_parameters.PracticalSteelSectionsSet.AsLeft.Section.Value)
                    || _parameters.PracticalSteelSectionsSet.AsLeft.Section.Value == 0)
                {
                    return false;
                }
            }

            // MNeg below zero needs right (top) steel; both checks can apply, for example MPos 40
            // and MNeg -25 need both sides non-zero.
            if (UlsBendingNegative)
            {
                if (double.IsNaN(_parameters.PracticalSteelSectionsSet.AsRight.Section.Value)
                    || _parameters.PracticalSteelSectionsSet.AsRight.Section.Value == 0)
                {
                    return false;
                }
            }

            // Reached when every sign that has a moment also has steel on its side, or when
            // neither moment is signed.
            return true;
        }
    }

    /// <summary>
    /// Shown only with no load section or a ULS axial force of exactly zero; for example, N = 0
    /// gives true and N = 120 gives false.
    /// </summary>
    public bool ShowMomentResistantUls
    {
        get
        {
            if (_parameters?.LoadSection == null)
            {
                return true;
            }

            // A missing ULS load hides the row, as no axial force can be checked.
            if (_parameters.LoadSection.Uls?.N.Value == 0)
            {
                // The nullable comparison is true only for a present ULS load whose N is exactly
                // 0.
                return true;
            }

            // Any non-zero axial force, or a missing ULS load, hides the row.
            return false;
        }
    }

    /// <summary>
    /// Same rule as the ULS version but with the SLS moments; it checks the same AsLeft and AsRight
    /// practical steel sections.
    /// </summary>
    public bool EnableMomentResistantSls
    {
        get
        {
            if (_parameters?.LoadSection == null)
            {
                return true;
            }

            // A missing SLS load makes both comparisons false, so it does not disable here.
            if (_parameters?.LoadSection?.Sls?.MPos.Value == 0 && _parameters?.LoadSection?.Sls?.MNeg.Value == 0)
            {
                return false;
            }

            // Positive SLS moment requires non-NaN, non-zero left steel.
            if (SlsBendingPositive)
            {
                if (double.IsNaN(_parameters.PracticalSteelSectionsSet.AsLeft.Section.Value)
                    || _parameters.PracticalSteelSectionsSet.AsLeft.Section.Value == 0)
                {
                    return false;
                }
            }

            // Negative SLS moment requires non-NaN, non-zero right steel.
            if (SlsBendingNegative)
            {
                if (double.IsNaN(_parameters.PracticalSteelSectionsSet.AsRight.Section.Value)
                    || _parameters.PracticalSteelSectionsSet.AsRight.Section.Value == 0)
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Mirrors ShowMomentResistantUls on the SLS load: true with no load section or an SLS axial
    /// force of exactly 0, false otherwise.
    /// </summary>
    public bool ShowMomentResistantSls
    {
        get
        {
            if (_parameters?.LoadSection == null)
            {
                return true;
            }

            // A missing SLS load gives null == 0, which is false, so the row is hidden.
            if (_parameters.LoadSection.Sls?.N.Value == 0)
            {
                return true;
            }

            return false;
        }
    }

    #endregion

    /// <summary>
    /// A null BottomName interpolates as an empty string, leaving only the prefix and the localized
    /// "Required".
    /// </summary>
    public string AsBottomRequiredName => $"s {BottomName} {LocalizationProvider.Get("Required")}";

    public string AsTopRequiredName => $"s {TopName} {LocalizationProvider.Get("Required")}";

    /// <summary>
    /// The calculator gets a localized word; a project uses its graph's right legend, which pairs
    /// with AsRight in AsTopUls.
    /// </summary>
    string TopName => _isCalculator ? LocalizationProvider.Get("Top") : ScageProject?.Phasage.PhasageParameters.RightLegendOfGraph;

    /// <summary>
    /// The left legend pairs with AsLeft in AsBottomUls, so the bottom label and the bottom area
    /// name the same side.
    /// </summary>
    string BottomName => _isCalculator ? LocalizationProvider.Get("Bottom") : ScageProject?.Phasage.PhasageParameters.LeftLegendOfGraph;

    /// <summary>
    /// Sigma 1 sits on the bottom side only for a strictly positive ULS moment; a zero, negative or
    /// missing moment names the top.
    /// </summary>
    public string UlsSigma1Name => UlsBendingPositive ? BottomName : TopName;

    /// <summary>
    /// Always the side opposite UlsSigma1Name.
    /// </summary>
    public string UlsSigma2Name => UlsBendingPositive ? TopName : BottomName;

    /// <summary>
    /// Same side rule as UlsSigma1Name, but driven by the SLS positive moment.
    /// </summary>
    public string SlsSigma1Name => SlsBendingPositive ? BottomName : TopName;

    public string SlsSigma2Name => SlsBendingPositive ? TopName : BottomName;

    /// <summary>
    /// Crack width is labelled on the sigma 1 side, matching the SLS side choice used for the crack
    /// values.
    /// </summary>
    public string WkName => $"k {SlsSigma1Name}";

    /// <summary>
    /// Uses the same SLS sigma 1 side as WkName.
    /// </summary>
    public string CrackSigmaSName => $"S {SlsSigma1Name}";

    #region Flexural Ulsides

    /// <summary>
    /// A positive ULS moment selects PositiveFlexural; anything else selects NegativeFlexural, even
    /// with no negative moment. The status enum name serves as the localization key, and a missing
    /// result gives an empty string.
    /// </summary>
    public string? Status => UlsBendingPositive
        ? _results?.Design.Uls?.PositiveFlexural is { } positiveFlexural
            ? LocalizationProvider.Get(positiveFlexural.CompoundBendingStatus.ToString())
            : ""
        : _results?.Design.Uls?.NegativeFlexural is { } negativeFlexural
          ? LocalizationProvider.Get(negativeFlexural.CompoundBendingStatus.ToString())
          : "";

    /// <summary>
    /// Rounded to 3 decimals before formatting, for example 0.18649 becomes 0.186; a missing result
    /// is passed on as NaN and Getter decides its text.
    /// </summary>
    public string? MuCu => UlsBendingPositive
        ? DataFormatter.Getter(Math.Round(_results?.Design.Uls?.PositiveFlexural?.MuCuFirstValue ?? double.NaN, 3))
        : DataFormatter.Getter(Math.Round(_results?.Design.Uls?.NegativeFlexural?.MuCuFirstValue ?? double.NaN, 3));

    /// <summary>
    /// Hidden for rectangular sections in calculator mode whatever the result says; otherwise the
    /// result's own flag is used, false when there is no result.
    /// </summary>
    public bool ShowMuCu => !((_isCalculator && _scageFile?.ReinforcedConcreteCalculator.CalculationParameters.SectionType == WallSectionType.Rectangular))
        && (UlsBendingPositive
            ? _results?.Design.Uls?.PositiveFlexural?.ShowMuCu ?? false
            : _results?.Design.Uls?.NegativeFlexural?.ShowMuCu ?? false);

    /// <summary>
    /// Same sign choice and 3-decimal rounding as MuCu.
    /// </summary>
    public string? MuAB => UlsBendingPositive
        ? DataFormatter.Getter(Math.Round(_results?.Design.Uls?.PositiveFlexural?.MuAB ?? double.NaN, 3))
        : DataFormatter.Getter(Math.Round(_results?.Design.Uls?.NegativeFlexural?.MuAB ?? double.NaN, 3));

    /// <summary>
    /// Same calculator and rectangular-section rule as ShowMuCu.
    /// </summary>
    public bool ShowMuAB => !((_isCalculator && _scageFile?.ReinforcedConcreteCalculator.CalculationParameters.SectionType == WallSectionType.Rectangular))
        && (UlsBendingPositive
            ? _results?.Design?.Uls?.PositiveFlexural?.ShowMuAB ?? false
            : _results?.Design?.Uls?.NegativeFlexural?.ShowMuAB ?? false);

    /// <summary>
    /// Same sign choice and 3-decimal rounding as MuCu.
    /// </summary>
    public string? MuR => UlsBendingPositive
        ? DataFormatter.Getter(Math.Round(_results?.Design.Uls?.PositiveFlexural?.MuR ?? double.NaN, 3))
        : DataFormatter.Getter(Math.Round(_results?.Design.Uls?.NegativeFlexural?.MuR ?? double.NaN, 3));

    /// <summary>
    /// Same calculator and rectangular-section rule as ShowMuCu.
    /// </summary>
    public bool ShowMuR => !((_isCalculator && _scageFile?.ReinforcedConcreteCalculator.CalculationParameters.SectionType == WallSectionType.Rectangular))
        && (UlsBendingPositive
            ? _results?.Design.Uls?.PositiveFlexural?.ShowMuR ?? false
            : _results?.Design.Uls?.NegativeFlexural?.ShowMuR ?? false);

    /// <summary>
    /// The mu group shows when at least one of its three rows does.
    /// </summary>
    public bool ShowAnyMu => ShowMuCu || ShowMuAB || ShowMuR;

    /// <summary>
    /// No Show flag pairs with this value; its visibility is left to the view.
    /// </summary>
    public string? MuLs => UlsBendingPositive
        ? DataFormatter.Getter(Math.Round(_results?.Design.Uls?.PositiveFlexural?.MuLs ?? double.NaN, 3))
        : DataFormatter.Getter(Math.Round(_results?.Design.Uls?.NegativeFlexural?.MuLs ?? double.NaN, 3));

    /// <summary>
    /// The enum name is shown as-is, not localized; null when there is no flexural result.
    /// </summary>
    public string? Pivot => UlsBendingPositive
        ? _results?.Design.Uls?.PositiveFlexural?.Pivot.ToString()
        : _results?.Design.Uls?.NegativeFlexural?.Pivot.ToString();

    /// <summary>
    /// Unlike the mu and alpha rows, this ignores the calculator and rectangular-section rule.
    /// </summary>
    public bool ShowPivot => UlsBendingPositive
        ? _results?.Design.Uls?.PositiveFlexural?.ShowPivot ?? false
        : _results?.Design.Uls?.NegativeFlexural?.ShowPivot ?? false;

    /// <summary>
    /// Rounded to 3 decimals, with NaN for a missing result.
    /// </summary>
    public string? AlphaU => UlsBendingPositive
        ? DataFormatter.Getter(Math.Round(_results?.Design.Uls?.PositiveFlexural?.AlphaU ?? double.NaN, 3))
        : DataFormatter.Getter(Math.Round(_results?.Design.Uls?.NegativeFlexural?.AlphaU ?? double.NaN, 3));

    /// <summary>
    /// Same calculator and rectangular-section rule as ShowMuCu.
    /// </summary>
    public bool ShowAlphaU => !((_isCalculator && _scageFile?.ReinforcedConcreteCalculator.CalculationParameters.SectionType == WallSectionType.Rectangular))
        && (UlsBendingPositive
            ? _results?.Design.Uls?.PositiveFlexural?.ShowAlphaU ?? false
            : _results?.Design.Uls?.NegativeFlexural?.ShowAlphaU ?? false);

    /// <summary>
    /// Rounded to 3 decimals, with NaN for a missing result.
    /// </summary>
    public string? AlphaAB => UlsBendingPositive
        ? DataFormatter.Getter(Math.Round(_results?.Design.Uls?.PositiveFlexural?.AlphaAB ?? double.NaN, 3))
        : DataFormatter.Getter(Math.Round(_results?.Design.Uls?.NegativeFlexural?.AlphaAB ?? double.NaN, 3));

    /// <summary>
    /// Same calculator and rectangular-section rule as ShowMuCu.
    /// </summary>
    public bool ShowAlphaAB => !((_isCalculator && _scageFile?.ReinforcedConcreteCalculator.CalculationParameters.SectionType == WallSectionType.Rectangular))
        && (UlsBendingPositive
            ? _results?.Design.Uls?.PositiveFlexural?.ShowAlphaAB ?? false
            : _results?.Design.Uls?.NegativeFlexural?.ShowAlphaAB ?? false);

    /// <summary>
    /// Rounded to 3 decimals, with NaN for a missing result.
    /// </summary>
    public string? AlphaR => UlsBendingPositive
        ? DataFormatter.Getter(Math.Round(_results?.Design?.Uls?.PositiveFlexural?.AlphaR ?? double.NaN, 3))
        : DataFormatter.Getter(Math.Round(_results?.Design?.Uls?.NegativeFlexural?.AlphaR ?? double.NaN, 3));

    /// <summary>
    /// Same calculator and rectangular-section rule as ShowMuCu.
    /// </summary>
    public bool ShowAlphaR => !((_isCalculator && _scageFile?.ReinforcedConcreteCalculator.CalculationParameters.SectionType == WallSectionType.Rectangular))
        && (UlsBendingPositive
            ? _results?.Design?.Uls?.PositiveFlexural?.ShowAlphaR ?? false
            : _results?.Design?.Uls?.NegativeFlexural?.ShowAlphaR ?? false);

    /// <summary>
    /// The alpha group shows when at least one of its three rows does.
    /// </summary>
    public bool ShowAnyAlpha => ShowAlphaU || ShowAlphaAB || ShowAlphaR;

    /// <summary>
    /// Length in the project unit system. Reading the unit system of Infos directly needs project infos
    /// whenever a flexural result exists.
    /// </summary>
    public string? UlsZc => UlsBendingPositive
        ? _results?.Design?.Uls?.PositiveFlexural?.Zc.Formater(EnumDataFormat.MeterLength).Get(Infos.UnitSystem, "")
        : _results?.Design?.Uls?.NegativeFlexural?.Zc.Formater(EnumDataFormat.MeterLength).Get(Infos.UnitSystem, "");

    /// <summary>
    /// Only the result's flag is used here, with no calculator rule.
    /// </summary>
    public bool ShowZc => UlsBendingPositive
        ? _results?.Design?.Uls?.PositiveFlexural?.ShowZc ?? false
        : _results?.Design?.Uls?.NegativeFlexural?.ShowZc ?? false;

    /// <summary>
    /// Strain shown in per mille: the raw value times 1000, rounded to 2 decimals, with the ‰
    /// suffix; for example, 0.0035 becomes 3.5.
    /// </summary>
    public string? EpsilonS1
    {
        get
        {
            // Read once only to test whether Getter produces any text; the value is read again
            // below with the same sign choice.
            var result = UlsBendingPositive
                ? _results?.Design?.Uls?.PositiveFlexural?.EpsilonS1
                : _results?.Design?.Uls?.NegativeFlexural?.EpsilonS1;

            // The suffix is added only when the unrounded per-mille text is non-empty, so an empty
            // value does not show a lone ‰.
            return DataFormatter.Getter((result ?? double.NaN) * 1000) != string.Empty
                ? DataFormatter.Getter(Math.Round(((UlsBendingPositive
                    ? _results?.Design?.Uls?.PositiveFlexural?.EpsilonS1
                    : _results?.Design?.Uls?.NegativeFlexural?.EpsilonS1) ?? double.NaN) * 1000, 2)) + " ‰"
                : string.Empty;
        }
    }

    public bool ShowEpsilonS1 => UlsBendingPositive
        ? _results?.Design?.Uls?.PositiveFlexural?.ShowEpsilonS1 ?? false
        : _results?.Design?.Uls?.NegativeFlexural?.ShowEpsilonS1 ?? false;

    /// <summary>
    /// Same per-mille conversion and emptiness test as EpsilonS1, applied to EpsilonS2.
    /// </summary>
    public string? EpsilonS2u
    {
        get
        {
            var result = UlsBendingPositive
                ? _results?.Design?.Uls?.PositiveFlexural?.EpsilonS2
                : _results?.Design?.Uls?.NegativeFlexural?.EpsilonS2;

            // The emptiness test uses the unrounded value, as in EpsilonS1.
            return DataFormatter.Getter((result ?? double.NaN) * 1000) != string.Empty
                ? DataFormatter.Getter(Math.Round(((UlsBendingPositive
                    ? _results?.Design?.Uls?.PositiveFlexural?.EpsilonS2
                    : _results?.Design?.Uls?.NegativeFlexural?.EpsilonS2) ?? double.NaN) * 1000, 2)) + " ‰"
                : string.Empty;
        }
    }

    public bool ShowEpsilonS2 => UlsBendingPositive
        ? _results?.Design?.Uls?.PositiveFlexural?.ShowEpsilonS2 ?? false
        : _results?.Design?.Uls?.NegativeFlexural?.ShowEpsilonS2 ?? false;

    /// <summary>
    /// Concrete strain in per mille; unlike the steel strains, the emptiness test here is made on
    /// the rounded value.
    /// </summary>
    public string? EpsilonC
    {
        get
        {
            var result = UlsBendingPositive
                ? _results?.Design?.Uls?.PositiveFlexural?.EpsilonConcreteMax
                : _results?.Design?.Uls?.NegativeFlexural?.EpsilonConcreteMax;

            // For example, -0.002 becomes -2 before formatting, then gets the suffix.
            return DataFormatter.Getter(Math.Round((result ?? double.NaN) * 1000, 2)) != string.Empty
                ? DataFormatter.Getter(Math.Round(((UlsBendingPositive
                ? _results?.Design?.Uls?.PositiveFlexural?.EpsilonConcreteMax
                : _results?.Design?.Uls?.NegativeFlexural?.EpsilonConcreteMax) ?? double.NaN) * 1000, 2)) + " ‰"
                : string.Empty;
        }
    }

    public bool ShowEpsilonC => UlsBendingPositive
        ? _results?.Design?.Uls?.PositiveFlexural?.ShowEpsilonC ?? false
        : _results?.Design?.Uls?.NegativeFlexural?.ShowEpsilonC ?? false;

    /// <summary>
    /// The strain group shows when at least one of its three rows does.
    /// </summary>
    public bool ShowAnyEpsilon => ShowEpsilonS1 || ShowEpsilonS2 || ShowEpsilonC;

    /// <summary>
    /// Stress in MPa converted to the project unit system; its side is named by UlsSigma1Name.
    /// </summary>
    public string? UlsSigmaS1 => UlsBendingPositive
        ? _results?.Design?.Uls?.PositiveFlexural?.SigmaAs1.Formater(EnumDataFormat.MegaPascalPressure).Get(Infos.UnitSystem, "")
        : _results?.Design?.Uls?.NegativeFlexural?.SigmaAs1.Formater(EnumDataFormat.MegaPascalPressure).Get(Infos.UnitSystem, "");

    public bool ShowSigmaS1 => UlsBendingPositive
        ? _results?.Design?.Uls?.PositiveFlexural?.ShowSigmaS1 ?? false
        : _results?.Design?.Uls?.NegativeFlexural?.ShowSigmaS1 ?? false;

    /// <summary>
    /// Stress on the side named by UlsSigma2Name, in the project unit system.
    /// </summary>
    public string? UlsSigmaS2 => UlsBendingPositive
        ? _results?.Design?.Uls?.PositiveFlexural?.SigmaAs2.Formater(EnumDataFormat.MegaPascalPressure).Get(Infos.UnitSystem, "")
        : _results?.Design?.Uls?.NegativeFlexural?.SigmaAs2.Formater(EnumDataFormat.MegaPascalPressure).Get(Infos.UnitSystem, "");

    public bool ShowSigmaS2 => UlsBendingPositive
        ? _results?.Design?.Uls?.PositiveFlexural?.ShowSigmaS2 ?? false
        : _results?.Design?.Uls?.NegativeFlexural?.ShowSigmaS2 ?? false;

    /// <summary>
    /// Both stress rows drive the group, with no concrete stress row here.
    /// </summary>
    public bool ShowAnySigma => ShowSigmaS1 || ShowSigmaS2;

    /// <summary>
    /// Resisting moment in kN·m converted to the project unit system; null when there is no
    /// flexural result.
    /// </summary>
    public string? UlsMR => UlsBendingPositive
            ? _results?.Design?.Uls?.PositiveFlexural?.MR.Formater(EnumDataFormat.KiloNewtonMeterTorque).Get(Infos.UnitSystem, "")
            : _results?.Design?.Uls?.NegativeFlexural?.MR.Formater(EnumDataFormat.KiloNewtonMeterTorque).Get(Infos.UnitSystem, "");

    /// <summary>
    /// Empty unless both results and a ULS load exist; past that check it expects Design.Uls to be
    /// present, as it is read without null-propagation.
    /// </summary>
    public string? AsBottomUls => _results is null || _parameters?.LoadSection.Uls is null ? string.Empty
                : _results.Design.Uls
                    .AsLeft.Formater(EnumDataFormat.SquareCentimeterAreaPerMeter)
                    .Get(Infos.UnitSystem, "");

    /// <summary>
    /// Top area reads AsRight, the side named by the right legend.
    /// </summary>
    public string? AsTopUls => _results is null || _parameters?.LoadSection.Uls is null ? string.Empty
                : _results.Design.Uls
                    .AsRight.Formater(EnumDataFormat.SquareCentimeterAreaPerMeter)
                    .Get(Infos.UnitSystem, "");

    #endregion

    #region Flexural Sls

    /// <summary>
    /// From results
    /// </summary>
    public string? MuCs => SlsBendingPositive
        ? DataFormatter.Getter(Math.Round(_results?.Design?.Sls?.PositiveFlexural?.MuCs ?? double.NaN, 3))
        : DataFormatter.Getter(Math.Round(_results?.Design?.Sls?.NegativeFlexural?.MuCs ?? double.NaN, 3));

    /// <summary>
    /// From results
    /// </summary>
    public string? HCompressed => SlsBendingPositive
        ? _results?.Design?.Sls?.PositiveFlexural?.X.Formater(EnumDataFormat.MeterLength).Get(Infos.UnitSystem, "")
        : _results?.Design?.Sls?.NegativeFlexural?.X.Formater(EnumDataFormat.MeterLength).Get(Infos.UnitSystem, "");

    /// <summary>
    /// From results
    /// </summary>
    public string? Mrc => SlsBendingPositive
        ? _results?.Design?.Sls?.PositiveFlexural?.Mrc.Formater(EnumDataFormat.KiloNewtonMeterTorque).Get(Infos.UnitSystem, "")
        : _results?.Design?.Sls?.NegativeFlexural?.Mrc.Formater(EnumDataFormat.KiloNewtonMeterTorque).Get(Infos.UnitSystem, "");

    /// <summary>
    /// From results
    /// </summary>
    public string? SlsZc => SlsBendingPositive
        ? _results?.Design?.Sls?.PositiveFlexural?.Zc.Formater(EnumDataFormat.MeterLength).Get(Infos.UnitSystem, "")
        : _results?.Design?.Sls?.NegativeFlexural?.Zc.Formater(EnumDataFormat.MeterLength).Get(Infos.UnitSystem, "");

    /// <summary>
    /// From results
    /// </summary>
    public string? SlsSigmaS1 => SlsBendingPositive
        ? _results?.Design?.Sls?.PositiveFlexural?.SigmaS1.Formater(EnumDataFormat.MegaPascalPressure).Get(Infos.UnitSystem, "")
        : _results?.Design?.Sls?.NegativeFlexural?.SigmaS1.Formater(EnumDataFormat.MegaPascalPressure).Get(Infos.UnitSystem, "");

    /// <summary>
    /// From results
    /// </summary>
    public string? SlsSigmaS2 => SlsBendingPositive
        ? _results?.Design?.Sls?.PositiveFlexural?.SigmaS2.Formater(EnumDataFormat.MegaPascalPressure).Get(Infos.UnitSystem, "")
        : _results?.Design?.Sls?.NegativeFlexural?.SigmaS2.Formater(EnumDataFormat.MegaPascalPressure).Get(Infos.UnitSystem, "");

    /// <summary>
    /// From results
    /// </summary>
    public string? SlsSigmaC => SlsBendingPositive
        ? _results?.Design?.Sls?.PositiveFlexural?.SigmaConcreteMax.Formater(EnumDataFormat.MegaPascalPressure).Get(Infos.UnitSystem, "")
        : _results?.Design?.Sls?.NegativeFlexural?.SigmaConcreteMax.Formater(EnumDataFormat.MegaPascalPressure).Get(Infos.UnitSystem, "");

    /// <summary>
    /// SLS resisting moment, with the side chosen by the SLS moment sign, in the project unit
    /// system.
    /// </summary>
    public string? SlsMR => SlsBendingPositive
        ? _results?.Design?.Sls?.PositiveFlexural?.MR.Formater(EnumDataFormat.KiloNewtonMeterTorque).Get(Infos.UnitSystem, "")
        : _results?.Design?.Sls?.NegativeFlexural?.MR.Formater(EnumDataFormat.KiloNewtonMeterTorque).Get(Infos.UnitSystem, "");

    /// <summary>
    /// Same guard as AsBottomUls, but on the SLS load and Design.Sls.
    /// </summary>
    public string? AsBottomSls => _results is null || _parameters?.LoadSection.Sls is null ? string.Empty
                : _results.Design.Sls
                    .AsLeft.Formater(EnumDataFormat.SquareCentimeterAreaPerMeter)
                    .Get(Infos.UnitSystem, "");

    /// <summary>
    /// SLS top area from AsRight, empty without results or an SLS load.
    /// </summary>
    public string? AsTopSls => _results is null || _parameters?.LoadSection.Sls is null ? string.Empty
                : _results.Design.Sls
                    .AsRight.Formater(EnumDataFormat.SquareCentimeterAreaPerMeter)
                    .Get(Infos.UnitSystem, "");

    #endregion

    #region Shear

    /// <summary>
    /// From results
    /// </summary>
    public string? VRdc => _results?.Design?.Uls?.Shear?.VRdc.Formater(EnumDataFormat.KiloNewtonForce).Get(Infos.UnitSystem, "{0:0.000}");

    /// <summary>
    /// From results
    /// </summary>
    public string? CRdc => DataFormatter.Getter(Math.Round(_results?.Design?.Uls?.Shear?.CRdc ?? double.NaN, 3));

    /// <summary>
    /// From results
    /// </summary>
    public string? Rho1 => DataFormatter.Getter(Math.Round(_results?.Design?.Uls?.Shear?.Rho1 ?? double.NaN, 3));

    /// <summary>
    /// From results
    /// </summary>
    public string? SigmaCp => _results?.Design?.Uls?.Shear?.SigmaCp1.Formater(EnumDataFormat.MegaPascalPressure).Get(Infos.UnitSystem, "");

    /// <summary>
    /// From results
    /// </summary>
    public string? Vmin => DataFormatter.Getter(Math.Round(_results?.Design?.Uls?.Shear?.Vmin ?? double.NaN, 3));

    /// <summary>
    /// From results
    /// </summary>
    public string? CotTheta => DataFormatter.Getter(Math.Round(_results?.Design?.Uls?.Shear?.CotTheta ?? double.NaN, 2));

    /// <summary>
    /// From results
    /// </summary>
    public string? VRdMax => _results?.Design?.Uls?.Shear?.VRdMax.Formater(EnumDataFormat.KiloNewtonForce).Get(Infos.UnitSystem, "{0:0.000}");

    /// <summary>
    /// From results
    /// </summary>
    public string? AsTransPerMeter => _results?.Design?.Uls?.Shear?.AsTransPerMeter.Formater(EnumDataFormat.SquareCentimeterAreaPerMeter).Get(Infos.UnitSystem, "");

    /// <summary>
    /// From results
    /// </summary>
    public string? AstransMin => _results?.Design?.Uls?.Shear?.AstransMin.Formater(EnumDataFormat.SquareCentimeterAreaPerMeter).Get(Infos.UnitSystem, "");

    /// <summary>
    /// From results
    /// </summary>
    public string? Astrans => _results?.Design?.Uls?.Shear?.Astrans.Formater(EnumDataFormat.SquareCentimeterAreaPerMeter).Get(Infos.UnitSystem, "");

    /// <summary>
    /// From results
    /// </summary>
    public bool VedLessThanVRdMax => _results?.Design?.Uls?.Shear?.VedLessThanVRdMax ?? false;

    /// <summary>
    /// From results
    /// </summary>
    public bool IsSuggestedCotThetaProvided => _results?.Design?.Uls?.Shear?.IsSuggestedCotThetaProvided ?? false;

    /// <summary>
    /// From results
    /// </summary>
    public string? SuggestedCotTheta => DataFormatter.Getter(Math.Round(_results?.Design?.Uls?.Shear?.SuggestedCotTheta ?? double.NaN, 3));

    #endregion Shear

    #region ExceedanceCrackOpening

    /// <summary>
    /// Crack details show only when crack-opening input exists, it is requested and the SLS
    /// situation is Permanent; any other situation hides them even when requested.
    /// </summary>
    public bool ShowCrackOpeningDetails => _parameters?.CrackOpeningInputParameters != null
                                          && _parameters.CrackOpeningInputParameters.CrackOpeningRequested
                                          && _parameters.SlsSituation == ScageBusinessLibrary.Wall.EnumSlsSituation.Permanent;

    /// <summary>
    /// From results
    /// </summary>
    public string? SigmaS => SlsBendingPositive
        ? _results?.SlsCheck?.CrackResults?.Positive.SigmaS.Formater(EnumDataFormat.MegaPascalPressure).Get(Infos.UnitSystem, "{0:0.0}")
        : _results?.SlsCheck?.CrackResults?.Negative.SigmaS.Formater(EnumDataFormat.MegaPascalPressure).Get(Infos.UnitSystem, "{0:0.0}");

    /// <summary>
    /// From results
    /// </summary>
    public string? Kt => SlsBendingPositive
        ? DataFormatter.Getter(Math.Round(_results?.SlsCheck?.CrackResults?.Positive.Kt ?? double.NaN, 1))
        : DataFormatter.Getter(Math.Round(_results?.SlsCheck?.CrackResults?.Negative.Kt ?? double.NaN, 1));

    /// <summary>
    /// From results
    /// </summary>
    public string? FctEff => SlsBendingPositive
        ? _results?.SlsCheck?.CrackResults?.Positive.Fcteff.Formater(EnumDataFormat.MegaPascalPressure).Get(Infos.UnitSystem, "{0:0.00}")
        : _results?.SlsCheck?.CrackResults?.Negative.Fcteff.Formater(EnumDataFormat.MegaPascalPressure).Get(Infos.UnitSystem, "{0:0.00}");

    /// <summary>
    /// From results
    /// </summary>
    public string? HcEff => SlsBendingPositive
        ? _results?.SlsCheck?.CrackResults?.Positive.Hceff.Formater(EnumDataFormat.MeterLength).Get(Infos.UnitSystem, "{0:0.000}")
        : _results?.SlsCheck?.CrackResults?.Negative.Hceff.Formater(EnumDataFormat.MeterLength).Get(Infos.UnitSystem, "{0:0.000}");

    /// <summary>
    /// From results
    /// </summary>
    public string? RhoPEff => SlsBendingPositive
        ? DataFormatter.Getter(Math.Round(_results?.SlsCheck?.CrackResults?.Positive.RhoPeff ?? double.NaN, 3))
        : DataFormatter.Getter(Math.Round(_results?.SlsCheck?.CrackResults?.Negative.RhoPeff ?? double.NaN, 3));

    /// <summary>
    /// From results
    /// </summary>
    public string? AlphaE => SlsBendingPositive
        ? DataFormatter.Getter(Math.Round(_results?.SlsCheck?.CrackResults?.Positive.AlphaE ?? double.NaN, 2))
        : DataFormatter.Getter(Math.Round(_results?.SlsCheck?.CrackResults?.Negative.AlphaE ?? double.NaN, 2));

    /// <summary>
    /// From results
    /// </summary>
    public string? C => SlsBendingPositive
        ? _results?.SlsCheck?.CrackResults?.Positive.C.Formater(EnumDataFormat.MeterLength).Get(Infos.UnitSystem, "{0:0.000}")
        : _results?.SlsCheck?.CrackResults?.Negative.C.Formater(EnumDataFormat.MeterLength).Get(Infos.UnitSystem, "{0:0.000}");

    /// <summary>
    /// From results
    /// </summary>
    public string? K1 => SlsBendingPositive
        ? DataFormatter.Getter(Math.Round(_results?.SlsCheck?.CrackResults?.Positive.K1 ?? double.NaN, 1))
        : DataFormatter.Getter(Math.Round(_results?.SlsCheck?.CrackResults?.Negative.K1 ?? double.NaN, 1));

    /// <summary>
    /// From results
    /// </summary>
    public string? K2 => SlsBendingPositive
        ? DataFormatter.Getter(Math.Round(_results?.SlsCheck?.CrackResults?.Positive.K2 ?? double.NaN, 1))
        : DataFormatter.Getter(Math.Round(_results?.SlsCheck?.CrackResults?.Negative.K2 ?? double.NaN, 1));

    /// <summary>
    /// From results
    /// </summary>
    public string? K3 => SlsBendingPositive
        ? DataFormatter.Getter(Math.Round(_results?.SlsCheck?.CrackResults?.Positive.K3 ?? double.NaN, 1))
        : DataFormatter.Getter(Math.Round(_results?.SlsCheck?.CrackResults?.Negative.K3 ?? double.NaN, 1));

    /// <summary>
    /// From results
    /// </summary>
    public string? K4 => SlsBendingPositive
        ? DataFormatter.Getter(Math.Round(_results?.SlsCheck?.CrackResults?.Positive.K4 ?? double.NaN, 1))
        : DataFormatter.Getter(Math.Round(_results?.SlsCheck?.CrackResults?.Negative.K4 ?? double.NaN, 1));

    /// <summary>
    /// From results
    /// </summary>
    public string? EpsiLonSmDiffEpsilonCm => SlsBendingPositive
        ? DataFormatter.Getter(Math.Round(_results?.SlsCheck?.CrackResults?.Positive.EpsilonSmMinusEpsilonCm ?? double.NaN, 5))
        : DataFormatter.Getter(Math.Round(_results?.SlsCheck?.CrackResults?.Negative.EpsilonSmMinusEpsilonCm ?? double.NaN, 5));

    /// <summary>
    /// From results
    /// </summary>
    public string? SrMax => SlsBendingPositive
        ? _results?.SlsCheck?.CrackResults?.Positive.SrMax.Formater(EnumDataFormat.MeterLength).Get(Infos.UnitSystem, "{0:0.000}")
        : _results?.SlsCheck?.CrackResults?.Negative.SrMax.Formater(EnumDataFormat.MeterLength).Get(Infos.UnitSystem, "{0:0.000}");

    /// <summary>
    /// From results
    /// </summary>
    public string? Wk => SlsBendingPositive
        ? _results?.SlsCheck?.CrackResults?.Positive.Wk.Formater(EnumDataFormat.MilimeterLength).Get(Infos.UnitSystem, "{0:0.00}")
        : _results?.SlsCheck?.CrackResults?.Negative.Wk.Formater(EnumDataFormat.MilimeterLength).Get(Infos.UnitSystem, "{0:0.00}");

    #endregion
}
