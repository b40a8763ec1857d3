/*
 * Base for cards that edit the concrete design of a wall material. It wraps the material's
 * ConcreteDesignParameters in an observable design object and exposes its strengths, coefficients,
 * stress limits and options as bindable properties. Subclasses supply the material through Source,
 * the French annex flag, and Notify, which the design calls on each change and the setters call
 * after writing to the model. SetDatas rebuilds the design's model for a newly loaded file.
 * Refresh revalidates and re-raises every bound property, and disposal releases the design when it
 * is disposable.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Providers.DataFormater;
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Wall;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using UnitsNet;
using Unity;
using ViewModels.Messages;
using ViewModels.ObservableModels;
using ViewModels.Shared;
using ViewModels.ViewModel.Cards;
using ViewModels.ViewModel.Materials;
namespace ViewModels.ViewModel.Shared;

public abstract class ConcreteEditorViewModel : CardViewModel, IConcreteEditorViewModel
{
    #region Fields

    private HelpConcreteCoefficientsViewModel _helpConcreteCoefficientsViewModel;

    #endregion

    #region Constructors

    [InjectionConstructor]
    public ConcreteEditorViewModel(IScageFile scageFile) : base(scageFile)
    {
        // This runs after the base constructor but before any subclass constructor body, so a
        // subclass's Source override must not depend on fields that its own constructor sets.
        ConcreteDesign = new ObservableConcreteDesign(
            Source.ConcreteDesignParameters,
            () =>
            {
                // Changes from the design are passed to the subclass through Notify, so each
                // subclass decides how they spread.
                Notify();
            },
            new ValidatableConcreteDesign(Source.ConcreteDesignParameters, Source)
        );

        // The parameter is used only to find the owning window, and the command does nothing
        // unless the parameter is a UIElement.
        ShowConcreteCoefficientsHelpCommand = new RelayCommand<object>(parameter =>
        {
            if (parameter is UIElement element)
            {
                // The help view model is created on the first request and reused for each later
                // opening.
                _helpConcreteCoefficientsViewModel =
                    _helpConcreteCoefficientsViewModel ?? new HelpConcreteCoefficientsViewModel();

                // The dialog is requested through the messenger and is owned by the window that
                // contains the element.
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new OnOpenDialogMessage(_helpConcreteCoefficientsViewModel, Window.GetWindow(element), false, true, false, false, null));
            }
        });
    }

    #endregion

    #region Public properties

    protected abstract IWallMaterial Source { get; }

    public ICommand ShowConcreteCoefficientsHelpCommand { get; }

    public IObservableConcreteDesign ConcreteDesign { get; }
    private IProjectInfos ProjectInfos => _context.ProjectInfos;

    #endregion

    #region Public Methods

    public override void SetDatas(IScageFile scageFile)
    {
        base.SetDatas(scageFile);
        // The model and its validator are rebuilt from the new file's Source, in the same way as
        // in the constructor, so the design does not keep the previous file's parameters.
        ConcreteDesign.SetModel(Source.ConcreteDesignParameters, new ValidatableConcreteDesign(Source.ConcreteDesignParameters, Source));
    }

    public override void Refresh()
    {
        // Validation runs before all the bound properties are re-raised; base.Refresh is not
        // called here.
        ConcreteDesign.Validate(false);
        OnPropertyChanged(nameof(K1));
        OnPropertyChanged(nameof(K2));
        OnPropertyChanged(nameof(K3));
        OnPropertyChanged(nameof(Kf));
        OnPropertyChanged(nameof(AlphaCc));
        OnPropertyChanged(nameof(AlphaCt));
        OnPropertyChanged(nameof(CotgTheta));
        OnPropertyChanged(nameof(Cmax));

        OnPropertyChanged(nameof(ShowWarning));
        OnPropertyChanged(nameof(SmoylimFrequent));
        OnPropertyChanged(nameof(SmaxlimFrequent));
        OnPropertyChanged(nameof(SmaxlimQuasiPermanent));
        OnPropertyChanged(nameof(SelectedCompressionLimited));
        OnPropertyChanged(nameof(SelectedConcreteClasses));
        OnPropertyChanged(nameof(CompressionLimited));
        OnPropertyChanged(nameof(EnsureMeanConcreteStress));

        OnPropertyChanged(nameof(Fck));
        OnPropertyChanged(nameof(Fctm));
        OnPropertyChanged(nameof(Fctk005));
        OnPropertyChanged(nameof(Fckstar));
        OnPropertyChanged(nameof(EluFcd));
        OnPropertyChanged(nameof(EluFctd));
        OnPropertyChanged(nameof(ElaFcd));
        OnPropertyChanged(nameof(ElaFctd));
        OnPropertyChanged(nameof(UnitSystem));
        OnPropertyChanged(nameof(IsStandardAnnexFrench));
    }

    #endregion

    #region Public properties

    #region Specific properties

    /// <summary>
    /// This is true only when Cmax is a number above 35 MPa. For example, 40 gives true, while 35
    /// and NaN both give false.
    /// </summary>
    public bool ShowWarning => !double.IsNaN(Cmax.Value.Megapascals) && Cmax.Value.Megapascals > 35;

    /// <summary>
    /// A new collection is built from the class names on every read.
    /// </summary>
    public ObservableCollection<string> ConcreteClasses => new(Concrete.ConcreteClassesNames);

    public string SelectedConcreteClasses
    {
        get => ConcreteDesign.Model.ConcreteName;
        set
        {
            // The current name is read before the assignment so that it can be passed to StackUndo
            // as the previous value, and StackUndo's result is what gets stored.
            ConcreteDesign.Model.ConcreteName = StackUndo(value, SelectedConcreteClasses, nameof(SelectedConcreteClasses));
            // The class sets Fck, and the values derived from it follow.
            Refresh();
            Notify();
        }
    }

    public ILockableObservableProperty<Pressure> Fck => ConcreteDesign.Fck;

    public ILockableObservableProperty<Pressure> Fctm => ConcreteDesign.Fctm;

    public ILockableObservableProperty<Pressure> Fctk005 => ConcreteDesign.Fctk005;

    public ILockableObservableProperty<Pressure> Fckstar => ConcreteDesign.Fckstar;


    public ILockableObservableProperty<Pressure> SmoylimFrequent => ConcreteDesign.SmoylimFrequent;

    public ILockableObservableProperty<Pressure> SmaxlimFrequent => ConcreteDesign.SmaxlimFrequent;

    public ILockableObservableProperty<Pressure> SmaxlimQuasiPermanent => ConcreteDesign.SmaxlimQuasiPermanent;


    public ILockableObservableProperty<Pressure> EluFcd => ConcreteDesign.EluFcd;

    public ILockableObservableProperty<Pressure> EluFctd => ConcreteDesign.EluFctd;

    public ILockableObservableProperty<Pressure> ElaFcd => ConcreteDesign.ElaFcd;

    public ILockableObservableProperty<Pressure> ElaFctd => ConcreteDesign.ElaFctd;

    public IObservableProperty<double> K1 => ConcreteDesign.K1;

    public IObservableProperty<double> K2 => ConcreteDesign.K2;

    public IObservableProperty<double> K3 => ConcreteDesign.K3;

    public IObservableProperty<double> Kf => ConcreteDesign.Kf;

    public IObservableProperty<double> CotgTheta => ConcreteDesign.CotgTheta;

    public IObservableProperty<double> AlphaCc => ConcreteDesign.AlphaCc;

    public IObservableProperty<double> AlphaCt => ConcreteDesign.AlphaCt;

    public IObservableProperty<Pressure> Cmax => ConcreteDesign.Cmax;

    public string PressureUnit => DataFormatToStringConverter.Convert(EnumDataFormat.MegaPascalPressure, UnitSystem);

    public EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;

    public ObservableCollection<EnumYesNon> CompressionLimitedChoices => new ObservableCollection<EnumYesNon>
        { EnumYesNon.Yes, EnumYesNon.No };

    public EnumYesNon SelectedCompressionLimited
    {
        // This maps the CompressionLimited flag of the model to Yes or No. It writes the same
        // field as CompressionLimited, but without StackUndo, and each setter raises only its own
        // name, so the other property updates on the next Refresh.
        get => ConcreteDesign.Model.CompressionLimited ? EnumYesNon.Yes : EnumYesNon.No;
        set
        {
            ConcreteDesign.Model.CompressionLimited = value == EnumYesNon.Yes;
            OnPropertyChanged(nameof(SelectedCompressionLimited));
            Notify();
        }
    }

    public bool CompressionLimited
    {
        get => ConcreteDesign.Model.CompressionLimited;
        set
        {
            // The old value is taken from the getter before the write, so it can be passed to
            // StackUndo as the previous value.
            ConcreteDesign.Model.CompressionLimited = StackUndo(value, CompressionLimited, nameof(CompressionLimited));
            OnPropertyChanged(nameof(CompressionLimited));
            Notify();
        }
    }

    public bool EnsureMeanConcreteStress
    {
        get => ConcreteDesign.Model.EnsureMeanStress;
        set
        {
            ConcreteDesign.Model.EnsureMeanStress = StackUndo(value, EnsureMeanConcreteStress, nameof(EnsureMeanConcreteStress));
            OnPropertyChanged(nameof(EnsureMeanConcreteStress));
            Notify();
        }
    }

    public abstract bool IsStandardAnnexFrench { get; }

    #endregion

    /// <summary>
    /// This is called by the design on each change and after each setter writes to the model.
    /// </summary>
    protected abstract void Notify();

    #endregion


    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        // The design is disposed only when its runtime type implements IDisposable.
        if (ConcreteDesign as IDisposable is { } disposable)
        {
            disposable.Dispose();
        }
    }
}
