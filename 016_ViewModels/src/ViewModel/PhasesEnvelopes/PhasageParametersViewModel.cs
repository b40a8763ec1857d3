/*
 * Exposes the phasing parameters of the current case's project for binding. The plain setters
 * write straight into the model and raise a property change. They then send a refresh message and
 * a no-impact data-changed message through the messenger taken from the service locator. The
 * maximum calculation step goes through an observable wrapper instead, which reports shifted-curve
 * changes on its own. SetDatas points that wrapper at the new case's parameters, Refresh validates
 * it and re-raises every bound property, and disposal releases it.
 */
namespace ViewModels.ViewModel.PhasesEnvelopes;

using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using Providers.DataFormater;
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using SydeNo.ObservableObjects;
using System;
using SydeNo.ModelUtils;
using SydeNo.ViewModels;
using UnitsNet;
using ViewModels.Messages;
using ViewModels.ObservableModels;
using ViewModels.ViewModel.Shared;

/// <summary>
/// Scage case view model.
/// </summary>
public class PhasageParametersViewModel : UndoableDataVm<IScageFile>, IPhasageParametersViewModel
{
    /// <summary>
    /// The wrapper keeps the parameters object of the case that is current at construction. Its
    /// change callback sends DataChangedType.Module1ShiftedCurves rather than the NoImpact type the
    /// plain setters send.
    /// </summary>
    public PhasageParametersViewModel(IScageFile scageFile)
        : base(scageFile)
    {
        // Observable scage case
        this.ObservableScageCase = new ObservablePhasageParameters(
            this.Project.Phasage.PhasageParameters,
            () => this.Notify(DataChangedType.Module1ShiftedCurves),
            new ValidatablePhasageParameters(this.Project.Phasage.PhasageParameters));
    }

    /// <summary>
    /// Gets or sets the observable scage case.
    /// </summary>
    private IObservablePhasageParameters ObservableScageCase { get; set; }

    /// <summary>
    /// Gets the unit system.
    /// </summary>
    public EnumUnitSystem UnitSystem => this.ProjectInfos.UnitSystem;

    /// <summary>
    /// Gets the length unit.
    /// </summary>
    public string LengthUnit => MeterLengthDataFormater.GetUnit(
        this.ProjectInfos.UnitSystem) ?? string.Empty;

    /// <summary>
    /// Gets the scage project.
    /// </summary>
    private IScageProject Project => this._context.ProjectCaseManager.CurrentCase.ScageProject;

    /// <summary>
    /// Gets the project informations.
    /// </summary>
    protected IProjectInfos ProjectInfos => this._context.ProjectInfos;

    /// <summary>
    /// Gets the max calculation step.
    /// </summary>
    public IObservableProperty<Length> MaxCalculationStep => this.ObservableScageCase.MaxCalculationStep;

    /// <summary>
    /// Re-read from the current case on each access, so it only updates in the view when Refresh
    /// raises its change.
    /// </summary>
    public bool IsRectangular =>
        this.Project.CalculationParameters.SectionType == WallSectionType.Rectangular;

    /// <summary>
    /// Takes its value from ShowPhasesGraph, so the initial-moment option is available only while
    /// the phases graph is shown.
    /// </summary>
    public bool ShowDisplayInitialMoment => this.Project.Phasage.PhasageParameters.ShowPhasesGraph;
    /// <summary>
    /// Gets or sets the show initial moment.
    /// </summary>
    public bool ShowInitialMoment
    {
        get => this.Project.Phasage.PhasageParameters.ShowInitialMoment;
        set
        {
            // StackUndo receives the new value, the current model value and the property name, and
            // its return value is what gets stored. The current value is read before the
            // assignment, so it is still the old one.
            this.Project.Phasage.PhasageParameters.ShowInitialMoment = this.StackUndo(value, this.Project.Phasage.PhasageParameters.ShowInitialMoment, nameof(ShowInitialMoment));
            this.OnPropertyChanged();
            // The refresh message is sent before the data-changed message. NoImpact marks the edit
            // as not needing the curves to be recomputed.
            ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new RefreshMessage());
            ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
        }
    }
    /// <summary>
    /// Gets or sets the left legend of graph.
    /// </summary>
    public string LeftLegendOfGraph
    {
        get => this.Project.Phasage.PhasageParameters.LeftLegendOfGraph;
        set
        {
            this.Project.Phasage.PhasageParameters.LeftLegendOfGraph = this.StackUndo(value, this.Project.Phasage.PhasageParameters.LeftLegendOfGraph, nameof(LeftLegendOfGraph));
            this.OnPropertyChanged();
            ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new RefreshMessage());
            ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
        }
    }

    /// <summary>
    /// Gets or sets the right legend of graph.
    /// </summary>
    public string RightLegendOfGraph
    {
        get => this.Project.Phasage.PhasageParameters.RightLegendOfGraph;
        set
        {
            this.Project.Phasage.PhasageParameters.RightLegendOfGraph = this.StackUndo(value, this.Project.Phasage.PhasageParameters.RightLegendOfGraph, nameof(RightLegendOfGraph));
            this.OnPropertyChanged();
            ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new RefreshMessage());
            ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
        }
    }
         
    /// <summary>
    /// Gets or sets a value indicating whether the Show phases graph.
    /// </summary>
    public bool ShowPhasesGraph
    {
        get => this.Project.Phasage.PhasageParameters.ShowPhasesGraph;
        set
        {
            this.Project.Phasage.PhasageParameters.ShowPhasesGraph = this.StackUndo(value, this.Project.Phasage.PhasageParameters.ShowPhasesGraph, nameof(ShowPhasesGraph));
            this.OnPropertyChanged();
            ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new RefreshMessage());
            ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
        }
    }
    /// <summary>
    /// The base call comes first. Project is resolved from the context, so it must already reflect
    /// the new file before the wrapper is pointed at its parameters. Without this rebind,
    /// MaxCalculationStep would keep editing the previous case's model.
    /// </summary>
    public override void SetDatas(IScageFile scageFile)
    {
        base.SetDatas(scageFile);
        this.ObservableScageCase.SetModel(
            this.Project.Phasage.PhasageParameters,
            new ValidatablePhasageParameters(this.Project.Phasage.PhasageParameters));
    }

    /// <summary>
    /// Refreshes the view model.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        // Runs validation on the wrapper before the change notifications, so bound controls see
        // up-to-date validation state when they re-read.
        this.ObservableScageCase.Validate(false);

        // These getters read the model directly and raise nothing when the case changes underneath
        // them, so each one is announced here.
        this.OnPropertyChanged(nameof(this.LeftLegendOfGraph));
        this.OnPropertyChanged(nameof(this.RightLegendOfGraph));
        this.OnPropertyChanged(nameof(this.MaxCalculationStep));
        this.OnPropertyChanged(nameof(this.ShowDisplayInitialMoment));
        this.OnPropertyChanged(nameof(this.ShowInitialMoment));
        this.OnPropertyChanged(nameof(this.ShowPhasesGraph));
        this.OnPropertyChanged(nameof(this.IsRectangular));
    }

    /// <summary>
    /// Used as the wrapper's change callback. It resolves the messenger on every call rather than
    /// keeping a reference.
    /// </summary>
    protected void Notify(DataChangedType changedType)
    {
        ServiceLocator.Current.GetInstance<CommunityToolkit.Mvvm.Messaging.IMessenger>().Send(new DataChangedMessage(changedType));
    }

    /// <summary>
    /// The wrapper is disposed only if it implements IDisposable, since the interface type does not
    /// require it.
    /// </summary>
    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        (this.ObservableScageCase as IDisposable)?.Dispose();
    }    
}
