/*
 * Wraps a rectangular longitudinal bar for binding. It creates an observable wrapper with a
 * validator that also uses the project infos, and it passes RefreshValues to the wrapper as its
 * change callback. Ztop and Zbottom forward to the wrapper. The PositionCode and BarType setters
 * write to the model and broadcast a cage DataChangedMessage. RefreshResults runs validation on a
 * background task and updates the error display once it finishes. Disposal releases the wrapper
 * when it implements IDisposable.
 */
using CommunityToolkit.Mvvm.Messaging;
using Providers;
using Providers.DataFormater;
using ScageBusinessLibrary;
using System.Windows.Media;
using SydeNo.Logging;
using SydeNo.ViewModels;
using ViewModels.Messages;
using ViewModels.Shared;

namespace ViewModels.ViewModel.Cage;

public class LongitudinalBarViewModel : UndoableDataVm<IScageFile>, ILongitudinalBarViewModel
{
    private ScageBusinessLibrary.Options.IProjectInfos ProjectInfos => _context.ProjectInfos;

    public LongitudinalBarViewModel(ScageBusinessLibrary.RectangularCage.IRectangularLongitudinalBar longitudinalBar, IScageFile scageFile) : base(scageFile)
    {
        LongitudinalBar = longitudinalBar;
        // The wrapper and its validator both wrap the same bar instance held in LongitudinalBar.
        _longitudinalBar = new ViewModels.ObservableModels.Cage.ObservableRectangularLongitudinalBar(longitudinalBar, RefreshValues, new Providers.Validation.ModelValidation.Cage.ValidatableRectangularLongitudinalBar(longitudinalBar, ProjectInfos));
    }

    /// <summary>
    /// Called by the wrapper; raises both height bounds and tells the rest of the application that
    /// the cage data changed.
    /// </summary>
    private void RefreshValues()
    {
        OnPropertyChanged(nameof(Ztop));
        OnPropertyChanged(nameof(Zbottom));
        CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Cage));
    }

    public SydeNo.ObservableObjects.IObservableProperty<UnitsNet.Length> Ztop => _longitudinalBar.Ztop;
    public SydeNo.ObservableObjects.IObservableProperty<UnitsNet.Length> Zbottom => _longitudinalBar.Zbottom;
    public ScageBusinessLibrary.Shared.EnumSide Side => _longitudinalBar.Model.Side;
    public string SideToDisplay
    {
        get
        {
            // Every side other than Left uses the right legend, taken from the current case's
            // phasage parameters.
            if (Side != ScageBusinessLibrary.Shared.EnumSide.Left)
            {
                return _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.PhasageParameters.RightLegendOfGraph;
            }
            return _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.PhasageParameters.LeftLegendOfGraph;
        }
    }
    /// <summary>
    /// Always zero for this bar type.
    /// </summary>
    public UnitsNet.Area AvailableSection => UnitsNet.Area.FromSquareCentimeters(0);
    /// <summary>
    /// Shows "Ok" when valid, otherwise every validation error joined into a single string.
    /// </summary>
    public string Errors => IsValid ? "Ok" : _longitudinalBar.AllErrorsInOne;
    public Brush ErrorColor => !IsValid ? Brushes.OrangeRed : Brushes.Green;
    public bool IsValid => _longitudinalBar.IsValid;
    public UnitsNet.Length Height => _longitudinalBar.Model.GetHeight();
    public int BarCount => _longitudinalBar.Model.BarItems.Count;

    public string PositionCode
    {
        get => _longitudinalBar.Model.PositionCode;
        set
        {
            // There is no equality check, so each assignment sends a message, even one with an
            // unchanged value; an exception from the model is logged and the message is still
            // sent.
            try
            {
                _longitudinalBar.Model.PositionCode = value;
            }
            catch (Exception e)
            {
                CommonServiceLocator.ServiceLocator.Current.GetInstance<ILoggerService>().Error(e.Message + ": " + e.StackTrace);
            }

            CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Cage));
        }
    }

    public string BarType
    {
        get => LongitudinalBar.BarType?.Name;
        set
        {
            // Null is ignored; any other name, including the current one, is resolved, assigned
            // and announced.
            if (value == null) return;
            LongitudinalBar.BarType = CommonServiceLocator.ServiceLocator.Current.GetInstance<ScageBusinessLibrary.Shared.IBarTypeProvider>().GetBarTypeByName(value);
            CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Cage));
        }
    }

    private readonly ViewModels.ObservableModels.Cage.IObservableRectangularLongitudinalBar _longitudinalBar;

    public SydeNo.ModelUtils.EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;
    public string LengthUnit => MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem) ?? "";
    public ScageBusinessLibrary.RectangularCage.IRectangularLongitudinalBar LongitudinalBar { get; }

    public void RefreshResults()
    {
        // Validation runs on a thread pool task. ErrorColor and Errors are raised in the
        // continuation, so they reflect the finished validation, while the notifications below
        // fire at once without waiting.
        Task.Run(() => { _longitudinalBar.Validate(fireOnChangedEvent: false); }).ContinueWith(
           t =>
           {
               OnPropertyChanged(nameof(ErrorColor));
               OnPropertyChanged(nameof(Errors));
           });
        OnPropertyChanged(nameof(Side));
        OnPropertyChanged(nameof(SideToDisplay));
        OnPropertyChanged(nameof(Ztop));
        OnPropertyChanged(nameof(Zbottom));
        OnPropertyChanged(nameof(PositionCode));
        OnPropertyChanged(nameof(BarCount));
        OnPropertyChanged(nameof(BarType));
        OnPropertyChanged(nameof(Height));
        OnPropertyChanged(nameof(LengthUnit));
    }

    public override void Refresh()
    {
        base.Refresh();
        RefreshResults();
        // Refresh also raises UnitSystem, which RefreshResults does not raise.
        OnPropertyChanged(nameof(Ztop));
        OnPropertyChanged(nameof(Zbottom));
        OnPropertyChanged(nameof(UnitSystem));
    }

    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        (_longitudinalBar as IDisposable)?.Dispose();
    }
}
