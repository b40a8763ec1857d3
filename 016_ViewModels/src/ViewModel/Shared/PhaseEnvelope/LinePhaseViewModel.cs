/*
 * Presents one phase as an editable row whose properties read and write straight through to the
 * wrapped IPhase. The limit state and bending mode setters also announce their change over the
 * messenger taken from the service locator. AssignEnvelopeCommand links an envelope to the phase,
 * UnassignEnvelopeCommand clears it, and both broadcast SourcePhasageDataChangedMessage. Display
 * texts come from localisation keys built from enum names, and the warning properties compare the
 * phase's initial situation with its envelope, so Refresh re-announces them.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommonServiceLocator;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;
using System.Collections.ObjectModel;
using System.Windows.Media;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using SydeNo.ViewModels;
using ViewModels.Messages;

namespace ViewModels.ViewModel.Shared.PhaseEnvelope;
public class LinePhaseViewModel : UndoableDataVm<IScageFile>, ILinePhaseViewModel
{
    public EnumUnitSystem UnitSystem { get; }

    public ObservableCollection<EnumLimitState> LimitStates { get; } = [EnumLimitState.Sls_Uls, EnumLimitState.Sls, EnumLimitState.Uls];

    public LinePhaseViewModel(IPhase phase, IScageFile scageFile) : base(scageFile)
    {
        Phase = phase;

        AssignEnvelopeCommand = new RelayCommand<ILineEnvelopeViewModel>(AssignEnvelope);

        // The available modes are copied once here, so later changes to the phase's list are not
        // reflected.
        BendingModes = new ObservableCollection<EnumBendingMode>(phase.AvailableBendingModes);
    }

    public int Number
    {
        get => Phase.Number;
        set => Phase.Number = value;
    }

    public string PhaseSourceId
    {
        get => Phase.PhaseSourceId;
    }

    public string Name
    {
        get => Phase.Name;
        set => Phase.Name = value;
    }

    public System.Windows.Media.Color Color
    {
        // Null or empty stored text maps to black; otherwise ColorConverter parses it, and it can
        // read back the #AARRGGBB form that Color.ToString writes in the setter.
        get => string.IsNullOrEmpty(Phase.Color) ? System.Windows.Media.Colors.Black : (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(Phase.Color);
        set
        {
            Phase.Color = value.ToString();
            // ColorBrush is only assigned here, so it stays null until Color is set through this
            // property.
            ColorBrush = new System.Windows.Media.SolidColorBrush(value);
        }
    }

    public Brush ColorBrush { get; private set; }

    public EnumLimitState SelectedLimitState
    {
        get => Phase.LimitState;
        set
        {
            // Re-selecting the current value returns before any notification or message is sent.
            if (Phase.LimitState == value)
                return;

            Phase.LimitState = value;
            OnPropertyChanged(nameof(SelectedLimitState));
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact, nameof(SelectedLimitState)));
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
        }
    }

    public bool IsLimitStateLocked => Phase.IsLimitStateLocked;

    public string TranslatedBendingMode => LocalizationProvider.Get("EnumBendingMode_" + BendingMode.ToString());
    public string TranslatedLimitState => LocalizationProvider.Get("EnumLimitState_" + SelectedLimitState.ToString());

    public string TranslatedLimitStateWithSituation
    {
        get
        {
            if (Phase.RefEnvelope == null)
                return TranslatedLimitState;

            // Keys are built from enum value names, e.g. EnumUlsSituation_Transient; for Sls_Uls
            // the text reads "<state> - <sls> / <uls>".
            string slsSituation = LocalizationProvider.Get($"EnumSlsSituation_{Phase.RefEnvelope.SlsSituation}");
            string ulsSituation = LocalizationProvider.Get($"EnumUlsSituation_{Phase.RefEnvelope.UlsSituation}");

            return SelectedLimitState switch
            {
                EnumLimitState.Sls => TranslatedLimitState + " - " + slsSituation,
                EnumLimitState.Uls => TranslatedLimitState + " - " + ulsSituation,
                EnumLimitState.Sls_Uls => $"{TranslatedLimitState} - {slsSituation} / {ulsSituation}",
                _ => TranslatedLimitState
            };
        }
    }

    /// <summary>
    /// True only when the initial ULS situation is not Transient, an envelope is assigned and its
    /// ULS situation differs; e.g. a Seismic phase on a Transient envelope gives true.
    /// </summary>
    public bool HasWarning => Phase.InitialUlsSituation != EnumUlsSituation.Transient && Phase.RefEnvelope != null && Phase.InitialUlsSituation != Phase.RefEnvelope.UlsSituation;
    public string WarningMessage
    {
        get
        {
            if (!HasWarning)
                return "";

            // Since Transient is already excluded, any non-Seismic mismatch gets the
            // not-accidental text and a Seismic one gets the not-seismic text.
            if (Phase.InitialUlsSituation != EnumUlsSituation.Seismic)
                return LocalizationProvider.Get("WarningEnvelopeNotAccidental");
            return LocalizationProvider.Get("WarningEnvelopeNotSeismic");
        }
    }

    public ObservableCollection<EnumBendingMode> BendingModes { get; }

    public EnumBendingMode BendingMode
    {
        get => Phase.BendingMode;
        set
        {
            if (Phase.BendingMode == value)
                return;

            Phase.BendingMode = value;
            OnPropertyChanged(nameof(BendingMode));

            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1AndCage, nameof(BendingMode)));
        }
    }

    public IPhase Phase { get; }

    public RelayCommand<ILineEnvelopeViewModel> AssignEnvelopeCommand { get; }
    /// <summary>
    /// Only the envelope reference changes here; the warning properties are re-announced by
    /// Refresh, not by this method.
    /// </summary>
    public void AssignEnvelope(ILineEnvelopeViewModel envelope)
    {
        Phase.RefEnvelope = envelope.Envelope;
        ServiceLocator.Current.GetInstance<IMessenger>().Send(new SourcePhasageDataChangedMessage());
    }

    private System.Windows.Input.ICommand _unassignEnvelopeCommand;
    public System.Windows.Input.ICommand UnassignEnvelopeCommand
    {
        get
        {
            // Built on first access; it acts on the row passed as its parameter, which need not be
            // this instance.
            _unassignEnvelopeCommand ??= new RelayCommand<ILinePhaseViewModel>((x) => { RemovePhase(x); });
            return _unassignEnvelopeCommand;
        }
    }

    /// <summary>
    /// The given row is disposed before the broadcast, so it should not be used afterwards.
    /// </summary>
    private void RemovePhase(ILinePhaseViewModel phase)
    {
        phase.Phase.RefEnvelope = null;
        phase.Dispose();
        ServiceLocator.Current.GetInstance<IMessenger>().Send(new SourcePhasageDataChangedMessage());
    }

    public override void Refresh()
    {
        base.Refresh();

        OnPropertyChanged(nameof(HasWarning));
        OnPropertyChanged(nameof(WarningMessage));
    }
}
