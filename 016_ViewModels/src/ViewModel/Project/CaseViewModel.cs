/*
 * Wraps one project case for editing in the case list: name, description, project type, work width
 * and the section shape with its rectangular or circular dimensions. Writes go straight to the
 * case's project and its calculation parameters, then notify through the messenger. Name and
 * description edits send a NoImpact change and a refresh, while work width and geometry edits send
 * a Module1ShiftedCurves change. The two geometry wrappers are built in the constructor around
 * validators and given Notify as their callback. They are revalidated whenever the section shape
 * or project type changes, and disposed with this view model.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.Options;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using ViewModels.Messages;
using ViewModels.Shared;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System;
using Providers.DataFormater;
using Providers.Validation.ModelValidation;
using System.Windows;
using ViewModels.ObservableModels;

namespace ViewModels.ViewModel.Project;

public class CaseViewModel : UndoableDataVm<IScageFile>, IScageCaseViewModel
{
    /// <summary>
    /// Both commands are created on first access and then reused.
    /// </summary>
    private ICommand? _changeToCircularCommand;
    private ICommand? _changeToRectangularCommand;

    /// <summary>
    /// Both work widths (per cage, per unit length) are offered.
    /// </summary>
    private static readonly ObservableCollection<EnumWorkWidth> ScageWorkWidths = new ObservableCollection<EnumWorkWidth>
    {
        EnumWorkWidth.Cage,
        EnumWorkWidth.UnitLength,
    };

    private ICaseManager Manager => _context.ProjectCaseManager;
    private IProjectInfos ProjectInfos => _context.ProjectInfos;

    public int NameMaxLength => 32;

    public string Name
    {
        get => Case.Name;
        set
        {
            // Names longer than NameMaxLength (32) are cut to their first 32 characters; shorter
            // values are kept whole. The value must not be null, since its Length is read.
            Case.Name = value.Substring(0, Math.Min(value.Length, NameMaxLength));
            OnPropertyChanged(nameof(Name));
            _ = ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
            _ = ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
        }
    }

    public int DescriptionMaxLength => 300;
    public string Description
    {
        get => Case.Description;
        set
        {
            // Same truncation rule as Name, with a 300-character limit.
            Case.Description = value.Substring(0, Math.Min(value.Length, DescriptionMaxLength));
            OnPropertyChanged(nameof(Description));
            _ = ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.NoImpact));
            _ = ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
        }
    }
    public ICommand ChangeToCircularCommand =>
        _changeToCircularCommand ?? (_changeToCircularCommand = new RelayCommand(
            () =>
            {
                SetSectionType(WallSectionType.Circular);
            }));

    public ICommand ChangeToRectangularCommand =>
        _changeToRectangularCommand ?? (_changeToRectangularCommand = new RelayCommand(
            () =>
            {
                SetSectionType(WallSectionType.Rectangular);
            }));

    /// <summary>
    /// Read-only here: changes go through the two commands, so the phase reset prompt in
    /// SetSectionType runs first.
    /// </summary>
    public WallSectionType SectionType => ScageProject.CalculationParameters.SectionType;

    public ProjectType SelectedProjectType
    {
        get => ScageProject.CalculationParameters.ProjectType;
        set
        {
            ScageProject.CalculationParameters.ProjectType = value;
            OnPropertyChanged("ProjectType");
            // Both geometries are revalidated because their validators were built on these
            // calculation parameters, which now hold a different project type.
            CircularGeometry.Validate(false);
            RectangularGeometry.Validate(false);
            _ = ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
        }
    }

    public List<ProjectType> ProjectTypeList { get; set; } = new List<ProjectType> { ProjectType.PreliminaryDesign, ProjectType.DetailedDesign };

    /// <summary>
    /// The localization key is the enum type name joined to the value, e.g.
    /// ProjectType_DetailedDesign.
    /// </summary>
    public string ProjectTypeDisplay
        => LocalizationProvider.Get($"{nameof(ProjectType)}_{SelectedProjectType}");
    public bool IsFavorite
    {
        get => Case.IsFavorite;
        set
        {
            Case.IsFavorite = value;
            OnPropertyChanged(nameof(IsFavorite));
        }
    }

    /// <summary>
    /// Compared with Equals against the manager's current case; the view sees a change only after
    /// Refresh re-raises it.
    /// </summary>
    public bool IsCurrent => Case.Equals(Manager.CurrentCase);
    public bool IsRectangular => ScageProject.CalculationParameters.SectionType == WallSectionType.Rectangular;

    public bool IsPreliminaryDesign => ScageProject.CalculationParameters.ProjectType == ProjectType.PreliminaryDesign;

    public IScageCase Case { get; }

    public IScageProject ScageProject
    {
        get => Case.ScageProject;
        // The project always comes from the case, and any assignment throws.
        set => throw new Exception("Set not allowed here.");
    }

    /// <summary>
    /// Gets the value of the wall width and controls its qualification.
    /// </summary>
    public IObservableProperty<UnitsNet.Length> Width => RectangularGeometry.Width;

    /// <summary>
    /// Gets the value of wall thickness and controls its qualification.
    /// </summary>
    public IObservableProperty<UnitsNet.Length> Thickness => RectangularGeometry.Thickness;

    /// <summary>
    /// Gets the value of the wall diameter and controls its qualification.
    /// </summary>
    public IObservableProperty<UnitsNet.Length> Diameter => CircularGeometry.Diameter;

    /// <summary>
    /// Gets the wall factor work width.
    /// </summary>
    public ObservableCollection<EnumWorkWidth> WorkWidths
    {
        // Each read returns a new collection copied from the shared static list, so a view cannot
        // alter the list every case view model shares.
        get => new(ScageWorkWidths);
    }

    /// <summary>
    /// Gets or sets the value of work width (6,5 or 9,5).
    /// </summary>
    /// <value>WorkWidth value.</value>
    public EnumWorkWidth WorkWidth
    {
        get => Case.ScageProject.WorkWidth;

        set
        {
            // The new value is passed with the previous one through StackEnumUndo, and its result
            // is what gets stored.
            Case.ScageProject.WorkWidth = StackEnumUndo(value, Case.ScageProject.WorkWidth, nameof(WorkWidth));
            OnPropertyChanged(nameof(WorkWidth));
            // A work width change sends Module1ShiftedCurves, not the NoImpact used for name and
            // description edits.
            _ = ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1ShiftedCurves));
        }
    }

    public string LengthUnit => DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, ProjectInfos.UnitSystem);

    public IObservableRectangularSectionGeometry RectangularGeometry { get; }
    public IObservableCircularSectionGeometry CircularGeometry { get; }

    public EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;

    public CaseViewModel(IScageCase scn, IScageFile scageFile)
        :base(scageFile)
    {
        Case = scn;
        // Each geometry wrapper gets the model geometry, Notify as the callback it can invoke, and
        // a validator built on the same calculation parameters and project infos.
        RectangularGeometry = new ObservableRectangularSectionGeometry(
            scn.ScageProject.CalculationParameters.RectangularSectionGeometry,
            this.Notify,
            new ValidatableRectangularSectionGeometry(scn.ScageProject.CalculationParameters,
                scn.ScageProject.CalculationParameters.RectangularSectionGeometry, ProjectInfos, null));

        CircularGeometry = new ObservableCircularSectionGeometry(
            scn.ScageProject.CalculationParameters.CircularSectionGeometry,
            this.Notify,
            new ValidatableCircularSectionGeometry(scn.ScageProject.CalculationParameters,
                scn.ScageProject.CalculationParameters.CircularSectionGeometry, ProjectInfos, null)
            );
    }

    private void SetSectionType(WallSectionType sectionType)
    {
        // When the project has phases, changing the shape asks the user first. With no phases, the
        // shape changes without a prompt.
        if (ScageProject.HasPhases)
        {
            var result = MessageBox.Show(LocalizationProvider.Get("AskResetPhasage"), "Scage", MessageBoxButton.YesNo, MessageBoxImage.Information);

            if (result == MessageBoxResult.Yes)
            {
                // On Yes all phases are cleared, and a switch to rectangular also removes phase
                // sources that are not rectangular. Phases and envelopes are then reloaded.
                ScageProject.Phasage.RemoveAllPhases();

                if (sectionType == WallSectionType.Rectangular)
                    ScageProject.Phasage.RemoveNonRectangularPhaseSources();

                _ = ServiceLocator.Current.GetInstance<IMessenger>().Send(new ReloadPhasesEnvelopesMessage());
            }
            else if (result == MessageBoxResult.No)
            {
                // On No the stored shape is kept, and notifications are raised anyway so bound
                // controls re-read the unchanged value.
                OnPropertyChanged(nameof(SectionType));
                OnPropertyChanged(nameof(IsRectangular));
                return;
            }
        }

        // Reached on Yes or when the project has no phases.
        ScageProject.CalculationParameters.SectionType = sectionType;
        OnPropertyChanged(nameof(SectionType));

        CircularGeometry.Validate(false);
        RectangularGeometry.Validate(false);
        _ = ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
    }

    /// <summary>
    /// Re-raises every bound property so the view re-reads values that may have been changed
    /// outside this view model.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        OnPropertyChanged(nameof(IsCurrent));
        OnPropertyChanged(nameof(WorkWidth));
        OnPropertyChanged(nameof(UnitSystem));
        OnPropertyChanged(nameof(LengthUnit));
        OnPropertyChanged(nameof(IsFavorite));
        OnPropertyChanged(nameof(Thickness));
        OnPropertyChanged(nameof(Width));
        OnPropertyChanged(nameof(Diameter));
        OnPropertyChanged(nameof(SectionType));
        OnPropertyChanged(nameof(IsRectangular));
        OnPropertyChanged(nameof(SelectedProjectType));
        OnPropertyChanged(nameof(ProjectTypeDisplay));
        OnPropertyChanged(nameof(IsPreliminaryDesign));
        OnPropertyChanged(nameof(Description));
        OnPropertyChanged(nameof(Name));
    }

    /// <summary>
    /// Shared change callback for both geometry wrappers.
    /// </summary>
    private void Notify() => _ = ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.Module1ShiftedCurves));

    protected override void ManagedDispose()
    {
        base.ManagedDispose();

        // Each geometry wrapper is disposed only if it implements IDisposable.
        if (RectangularGeometry is IDisposable rd)
            rd.Dispose();

        if (CircularGeometry is IDisposable cd)
            cd.Dispose();
    }
}
