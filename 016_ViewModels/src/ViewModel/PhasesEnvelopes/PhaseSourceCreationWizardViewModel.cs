/*
 * Backs a dialog that sets up a phase source from Foxta result files, with one half for the
 * serviceability side (FoxtaSlsConfig) and one for the ultimate side (FoxtaUlsConfig) of Model.
 * Load creates a FoxtaProject over Model, loads both configs, then calls Update and then Refresh.
 * Update rebuilds the observable lists of variants, piles and load cases from the configs and
 * points earlier selections at the matching items in the new lists. Refresh raises change
 * notifications for the bound properties and starts validation. Setters write into Model and
 * re-run validation, while OkEnabled and Errors follow the validation result. Model must be set
 * and Load must run before a file is chosen, because the file setters call the FoxtaProject that
 * Load creates.
 */
using System.IO;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Win32;
using Providers.Foxta;
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using SydeNo.ViewModels;
using Path = System.IO.Path;
using static SydeNo.Localisation.LocalizationProvider;
using Strings = Resources.Strings;

namespace ViewModels.ViewModel.PhasesEnvelopes;

public class PhaseSourceCreationWizardViewModel : UndoableDataVm<IScageFile>, IPhaseSourceCreationWizardViewModel
{
    #region instance field
    /// <summary>
    /// Created in Load. Both file setters call LoadPhaseSource on it, so setting a file before Load
    /// has run has no project to load into.
    /// </summary>
    private FoxtaProject _foxtaProject;
    /// <summary>
    /// Built in the constructor and built again in Load over the Model of that moment. Errors,
    /// OkEnabled and the error source of PartialFactor all read this field, so each of them uses
    /// whichever instance is current.
    /// </summary>
    private IValidatableFoxtaPhaseSourceValidatable _phaseSourceValidatable;
    /// <summary>
    /// Backing field for SlsSelectFileCommand. The property getter creates the command the first
    /// time it is read and returns the same instance after that.
    /// </summary>
    private ICommand _slsSelectFileCommand;
    public ICommand _changeSlsCalculationModelToTPiecoefTaspieCommand;
    private ICommand _changeSlsCalculationModelToGroupieCommand;
    private ICommand _ulsSelectFileCommand;
    public ICommand _changeUlsCalculationModelToTPiecoefTaspieCommand;
    public ICommand _changeUlsCalculationModelToGroupieCommand;
    #endregion

    #region constructor

    /// <summary>
    /// Besides the base setup, the constructor builds the validation object and the PartialFactor
    /// wrapper. The wrapper is added to _disposableGroup.
    /// </summary>
    public PhaseSourceCreationWizardViewModel(IScageFile context) : base(context)
    {
        _phaseSourceValidatable = new ValidatableFoxtaPhaseSourceValidatable(Model);
        // Binds PartialFactor to Model.FoxtaUlsConfig.PartialFactor through a getter and a setter.
        // Refresh is passed as the change callback, and the validatable's PartialFactor is passed
        // as the error source. The lambdas read Model and the field when they run, so they follow
        // later changes to either.
        PartialFactor = ObservablePropertyFactory.CreateObservableProperty(() => Model.FoxtaUlsConfig.PartialFactor,
                                                                           (x) => Model.FoxtaUlsConfig.PartialFactor = x,
                                                                           Refresh,
                                                                           () => _phaseSourceValidatable.PartialFactor,
                                                                           _disposableGroup);
    }

    #endregion

    #region properties

    /// <summary>
    /// Passes through the unit system of the project the dialog was opened for.
    /// </summary>
    public EnumUnitSystem UnitSystem => _context.ProjectInfos.UnitSystem;

    protected IProjectInfos ProjectInfos => _context.ProjectInfos;

    /// <summary>
    /// Almost every member below reads through Model. Only the Is* flags check it for null first.
    /// </summary>
    public IPhaseSource Model { get; set; }

    #region sls phase source
    /// <summary>
    /// Unlike the Is* flags below, this one reads Model without a null check.
    /// </summary>
    public bool CanChangePhaseSourceModelTypeSls => Model.FoxtaSlsConfig.CanChangePhaseSourceModelType;
    public bool IsSlsGroupie => Model != null && Model.FoxtaSlsConfig.FoxtaPhaseSourceModelType ==
        EnumFoxtaPhaseSourceModelType.Groupie;
    /// <summary>
    /// True when either Piecoef direction variant has at least one load case. For example, an X
    /// variant with load cases [1, 2] and no Y variant gives true.
    /// </summary>
    public bool IsSlsMultipleLoadPiecoef => IsSlsDirectionXMultipleLoadPiecoef || IsSlsDirectionYMultipleLoadPiecoef;

    /// <summary>
    /// Needs Model, the X variant and its LoadCases all to be non-null, and the list must hold at
    /// least one entry. An empty list gives false.
    /// </summary>
    public bool IsSlsDirectionXMultipleLoadPiecoef =>
        Model != null && (Model.FoxtaSlsConfig.DirectionXPiecoefVariant?.LoadCases != null &&
                          Model.FoxtaSlsConfig.DirectionXPiecoefVariant.LoadCases.Count > 0);
    public bool IsSlsDirectionYMultipleLoadPiecoef =>
        Model != null && (Model.FoxtaSlsConfig.DirectionYPiecoefVariant?.LoadCases != null &&
                          Model.FoxtaSlsConfig.DirectionYPiecoefVariant.LoadCases.Count > 0);
    public bool IsSlsPiecoefTaspie => Model != null && Model.FoxtaSlsConfig.FoxtaPhaseSourceModelType ==
        EnumFoxtaPhaseSourceModelType.Piecoef_Taspie;
    #endregion
    #region uls phase source
    public bool CanChangePhaseSourceModelTypeUls => Model.FoxtaUlsConfig.CanChangePhaseSourceModelType;
    public bool IsUlsGroupie => Model != null && Model.FoxtaUlsConfig.FoxtaPhaseSourceModelType == EnumFoxtaPhaseSourceModelType.Groupie;
    public bool IsUlsMultipleLoadPiecoef => IsUlsDirectionXMultipleLoadPiecoef || IsUlsDirectionYMultipleLoadPiecoef;
    public bool IsUlsDirectionXMultipleLoadPiecoef =>
        Model != null && (Model.FoxtaUlsConfig.DirectionXPiecoefVariant?.LoadCases != null &&
                          Model.FoxtaUlsConfig.DirectionXPiecoefVariant.LoadCases.Count > 0);
    public bool IsUlsDirectionYMultipleLoadPiecoef =>
        Model != null && (Model.FoxtaUlsConfig.DirectionYPiecoefVariant?.LoadCases != null &&
                          Model.FoxtaUlsConfig.DirectionYPiecoefVariant.LoadCases.Count > 0);
    public bool IsUlsPiecoefTaspie => Model != null && Model.FoxtaUlsConfig.FoxtaPhaseSourceModelType ==
        EnumFoxtaPhaseSourceModelType.Piecoef_Taspie;
    #endregion
    public IObservableProperty<double> PartialFactor { get; set; }

    public string Errors => _phaseSourceValidatable.AllErrorsInOne;

    #region sls

    /// <summary>
    /// Model.LimitState holds both import flags in one value: None, Sls, Uls or Sls_Uls. This
    /// property reads and writes the SLS part of it, and ImportUlsLoads handles the ULS part.
    /// </summary>
    public bool ImportSlsLoads
    {
        get => Model.LimitState is EnumLimitState.Sls or EnumLimitState.Sls_Uls;
        set
        {
            // Turning SLS on adds it to whatever is already set. Uls becomes Sls_Uls and None
            // becomes Sls.
            if (value)
            {
                switch (Model.LimitState)
                {
                    case EnumLimitState.Sls:
                    case EnumLimitState.Sls_Uls:
                        // SLS is already included, so the setter returns before Update and
                        // Refresh. Setting the same value again does no rebuild.
                        return;
                    case EnumLimitState.Uls:
                        Model.LimitState = EnumLimitState.Sls_Uls;
                        break;
                    case EnumLimitState.None:
                        Model.LimitState = EnumLimitState.Sls;
                        break;
                }
            }
            else
            {
                switch (Model.LimitState)
                {
                    case EnumLimitState.Sls_Uls:
                        // Clearing SLS keeps the ULS part; from plain Sls nothing is left.
                        Model.LimitState = EnumLimitState.Uls;
                        break;
                    case EnumLimitState.Sls:
                        Model.LimitState = EnumLimitState.None;
                        break;
                    case EnumLimitState.Uls:
                    case EnumLimitState.None:
                        return;
                }
            }

            // Runs only when LimitState actually changed. Update rebuilds the lists first, so the
            // notifications that Refresh raises see the new lists.
            Update();
            Refresh();
        }
    }
    /// <summary>
    /// Shows only the file name. A stored path such as C:\runs\case1.txt shows as case1.txt, and a
    /// null or empty path shows as an empty string.
    /// </summary>
    public string SlsInternalEffortFileName => !string.IsNullOrEmpty(Model.FoxtaSlsConfig.PhaseSourceFile)
        ? Path.GetFileName(Model.FoxtaSlsConfig.PhaseSourceFile)
        : "";
    /// <summary>
    /// Setting a path loads that file into the SLS config through the Foxta project, passing true
    /// (Load passes false). Update then rebuilds the variant lists from what was loaded and keeps
    /// earlier selections whose names still appear.
    /// </summary>
    public string SlsInternalEffortFile
    {
        get => Model.FoxtaSlsConfig.PhaseSourceFile;
        set
        {
            Model.FoxtaSlsConfig.PhaseSourceFile = value;
            _foxtaProject.LoadPhaseSource(Model.FoxtaSlsConfig, true);
            Update();
            Refresh();
        }
    }

    public ICommand SlsSelectFileCommand
    {
        get
        {
            // The ??= operator creates the command on the first read only, so the view always gets
            // the same instance.
            return _slsSelectFileCommand ??= new RelayCommand(SelectFileSls);
        }
    }

    public ICommand ChangeSlsCalculationModelToTPiecoefTaspieCommand
    {
        get
        {
            // Switching the model type only changes the enum and calls Refresh. Update is not
            // called, so the variant lists stay as they were and only the Is* visibility flags
            // change.
            return _changeSlsCalculationModelToTPiecoefTaspieCommand ??=
                new RelayCommand(() =>
                {
                    Model.FoxtaSlsConfig.FoxtaPhaseSourceModelType = EnumFoxtaPhaseSourceModelType.Piecoef_Taspie;
                    Refresh();
                });
        }
    }

    public ICommand ChangeSlsCalculationModelToGroupieCommand
    {
        get
        {
            return _changeSlsCalculationModelToGroupieCommand ??=
                new RelayCommand(() =>
                {
                    Model.FoxtaSlsConfig.FoxtaPhaseSourceModelType = EnumFoxtaPhaseSourceModelType.Groupie;
                    Refresh();
                });
        }
    }

    public ObservableCollection<IFoxtaVariant> SlsGroupieVariants { get; set; }

    /// <summary>
    /// The selected Groupie variant lives on the SLS config, and its piles and load cases feed the
    /// two lists below.
    /// </summary>
    public IFoxtaVariant SelectedSlsGroupieVariant
    {
        get => Model.FoxtaSlsConfig.GroupieVariant;
        set
        {
            Model.FoxtaSlsConfig.GroupieVariant = value;
            // On a non-null variant the pile and load-case lists are rebuilt from that variant. On
            // null the old lists are left in place.
            if (value != null)
            {
                SlsGroupiePiles = new ObservableCollection<IFoxtaGroupiePile>(Model.FoxtaSlsConfig.GroupieVariant
                                                                                    .GroupiePiles);
                SlsGroupieLoadCases = new ObservableCollection<int>(Model.FoxtaSlsConfig.GroupieVariant.LoadCases);
            }
            RefreshValidation();
            OnPropertyChanged(nameof(SelectedSlsGroupieVariant));
            OnPropertyChanged(nameof(SlsGroupieLoadCases));
            OnPropertyChanged(nameof(SlsGroupiePiles));
        }
    }

    /// <summary>
    /// Rebuilt when the Groupie variant changes, either here or in Update.
    /// </summary>
    public ObservableCollection<IFoxtaGroupiePile> SlsGroupiePiles { get; set; }

    /// <summary>
    /// The pile choice is stored on the current Groupie variant, not on the config. Choosing a
    /// different variant therefore shows that variant's own pile.
    /// </summary>
    public IFoxtaGroupiePile SelectedSlsGroupiePile
    {
        get => Model.FoxtaSlsConfig.GroupieVariant.GroupiePile;
        set
        {
            Model.FoxtaSlsConfig.GroupieVariant.GroupiePile = value;
            RefreshValidation();
            OnPropertyChanged(nameof(SelectedSlsGroupiePile));
        }
    }

    public ObservableCollection<int> SlsGroupieLoadCases { get; set; }

    /// <summary>
    /// Like the pile, the Groupie load case is stored on the variant object.
    /// </summary>
    public int SelectedSlsGroupieLoadCase
    {
        get => Model.FoxtaSlsConfig.GroupieVariant.LoadCase;
        set
        {
            Model.FoxtaSlsConfig.GroupieVariant.LoadCase = value;
            RefreshValidation();
            OnPropertyChanged(nameof(SelectedSlsGroupieLoadCase));
        }
    }

    /// <summary>
    /// Shared item source for both the X and the Y Piecoef pickers. Update fills it from
    /// FoxtaSlsConfig.PiecoefVariants.
    /// </summary>
    public ObservableCollection<IFoxtaVariant> SlsPiecoefVariants { get; set; }

    /// <summary>
    /// Besides storing the variant, the setter raises notifications for the two flags that depend
    /// on it. Those flags are computed from the variant's load cases, so the view would otherwise
    /// keep stale values.
    /// </summary>
    public IFoxtaVariant SelectedSlsDirectionXVariant
    {
        get => Model.FoxtaSlsConfig.DirectionXPiecoefVariant;
        set
        {
            Model.FoxtaSlsConfig.DirectionXPiecoefVariant = value;
            if (value != null)
                SlsPiecoefDirectionXLoadCases = new ObservableCollection<int>(Model.FoxtaSlsConfig
                                                                                  .DirectionXPiecoefVariant.LoadCases);
            RefreshValidation();
            OnPropertyChanged(nameof(SlsPiecoefDirectionXLoadCases));
            OnPropertyChanged(nameof(IsSlsDirectionXMultipleLoadPiecoef));
            OnPropertyChanged(nameof(IsSlsMultipleLoadPiecoef));
            OnPropertyChanged(nameof(SelectedSlsDirectionXVariant));
        }
    }
    
    public IFoxtaVariant SelectedSlsDirectionYVariant
    {
        get => Model.FoxtaSlsConfig.DirectionYPiecoefVariant;
        set
        {
            Model.FoxtaSlsConfig.DirectionYPiecoefVariant = value;
            if (value != null)
                SlsPiecoefDirectionYLoadCases = new ObservableCollection<int>(Model.FoxtaSlsConfig
                                                                                  .DirectionYPiecoefVariant.LoadCases);
            RefreshValidation();
            OnPropertyChanged(nameof(SlsPiecoefDirectionYLoadCases));
            OnPropertyChanged(nameof(IsSlsDirectionYMultipleLoadPiecoef));
            OnPropertyChanged(nameof(IsSlsMultipleLoadPiecoef));
            OnPropertyChanged(nameof(SelectedSlsDirectionYVariant));
        }
    }

    /// <summary>
    /// Filled from the X variant's load cases, in the setter above and in Update.
    /// </summary>
    public ObservableCollection<int> SlsPiecoefDirectionXLoadCases { get; set; }

    /// <summary>
    /// Unlike the Groupie case, the selected Piecoef load case is stored on the config, not on the
    /// variant.
    /// </summary>
    public int SelectedSlsDirectionXPiecoefLoadCases
    {
        get => Model.FoxtaSlsConfig.SelectedDirectionXPiecoefLoadCase;
        set
        {
            Model.FoxtaSlsConfig.SelectedDirectionXPiecoefLoadCase = value;
            RefreshValidation();
            OnPropertyChanged(nameof(SelectedSlsDirectionXPiecoefLoadCases));
        }
    }
    public ObservableCollection<int> SlsPiecoefDirectionYLoadCases { get; set; }

    public int SelectedSlsDirectionYPiecoefLoadCases
    {
        get => Model.FoxtaSlsConfig.SelectedDirectionYPiecoefLoadCase;
        set
        {
            Model.FoxtaSlsConfig.SelectedDirectionYPiecoefLoadCase = value;
            RefreshValidation();
            OnPropertyChanged(nameof(SelectedSlsDirectionYPiecoefLoadCases));
        }
    }

    /// <summary>
    /// Filled from FoxtaSlsConfig.TaspieVariants in Update.
    /// </summary>
    public ObservableCollection<IFoxtaVariant> SlsTaspieVariants { get; set; }

    /// <summary>
    /// The Z variant has no dependent lists, so the setter only stores it, re-validates and raises
    /// its own notification.
    /// </summary>
    public IFoxtaVariant SelectedSlsDirectionZVariant
    {
        get => Model.FoxtaSlsConfig.DirectionZTaspieVariant;
        set
        {
            Model.FoxtaSlsConfig.DirectionZTaspieVariant = value;
            RefreshValidation();
            OnPropertyChanged(nameof(SelectedSlsDirectionZVariant));
        }
    }

    #endregion

    #region uls

    /// <summary>
    /// The ULS counterpart of ImportSlsLoads, working on the same Model.LimitState. Turning ULS on
    /// adds to an existing SLS, and turning it off keeps SLS.
    /// </summary>
    public bool ImportUlsLoads
    {
        get => Model.LimitState is EnumLimitState.Uls or EnumLimitState.Sls_Uls;
        set
        {
            if (value)
            {
                switch (Model.LimitState)
                {
                    case EnumLimitState.Uls:
                    case EnumLimitState.Sls_Uls:
                        // ULS is already included, so the setter returns without Update or
                        // Refresh.
                        return;
                    case EnumLimitState.Sls:
                        Model.LimitState = EnumLimitState.Sls_Uls;
                        break;
                    case EnumLimitState.None:
                        Model.LimitState = EnumLimitState.Uls;
                        break;
                }
            }
            else
            {
                switch (Model.LimitState)
                {
                    case EnumLimitState.Sls_Uls:
                        // Mirrors the SLS setter. Clearing ULS keeps the SLS part; from plain Uls
                        // nothing is left.
                        Model.LimitState = EnumLimitState.Sls;
                        break;
                    case EnumLimitState.Uls:
                        Model.LimitState = EnumLimitState.None;
                        break;
                    case EnumLimitState.Sls:
                    case EnumLimitState.None:
                        return;
                }
            }

            // Reached only when LimitState changed.
            Update();
            Refresh();
        }
    }
    /// <summary>
    /// Same rule as the SLS version: file name only, or an empty string when no path is set.
    /// </summary>
    public string UlsInternalEffortFileName => !string.IsNullOrEmpty(Model.FoxtaUlsConfig.PhaseSourceFile)
        ? Path.GetFileName(Model.FoxtaUlsConfig.PhaseSourceFile)
        : "";
    /// <summary>
    /// Loads the chosen file into the ULS config, passing true, then rebuilds the lists and raises
    /// notifications.
    /// </summary>
    public string UlsInternalEffortFile
    {
        get => Model.FoxtaUlsConfig.PhaseSourceFile;
        set
        {
            Model.FoxtaUlsConfig.PhaseSourceFile = value;
            _foxtaProject.LoadPhaseSource(Model.FoxtaUlsConfig, true);
            Update();
            Refresh();
        }
    }


    public ICommand UlsSelectFileCommand
    {
        get
        {
            return _ulsSelectFileCommand ??= new RelayCommand(SelectFileUls);
        }
    }

    public ICommand ChangeUlsCalculationModelToTPiecoefTaspieCommand
    {
        get
        {
            // Sets the ULS model type to Piecoef_Taspie and refreshes. The lists are not rebuilt.
            return _changeUlsCalculationModelToTPiecoefTaspieCommand ??=
                new RelayCommand(() =>
                {
                    Model.FoxtaUlsConfig.FoxtaPhaseSourceModelType = EnumFoxtaPhaseSourceModelType.Piecoef_Taspie;
                    Refresh();
                });
        }
    }

    public ICommand ChangeUlsCalculationModelToGroupieCommand
    {
        get
        {
            // Sets the ULS model type to Groupie and refreshes. The lists are not rebuilt.
            return _changeUlsCalculationModelToGroupieCommand ??=
                new RelayCommand(() =>
                {
                    Model.FoxtaUlsConfig.FoxtaPhaseSourceModelType = EnumFoxtaPhaseSourceModelType.Groupie;
                    Refresh();
                });
        }
    }

    public ObservableCollection<IFoxtaVariant> UlsGroupieVariants { get; set; }

    /// <summary>
    /// Works like SelectedSlsGroupieVariant but on FoxtaUlsConfig. Choosing a null variant leaves
    /// the ULS pile and load-case lists as they were.
    /// </summary>
    public IFoxtaVariant SelectedUlsGroupieVariant
    {
        get => Model.FoxtaUlsConfig.GroupieVariant;
        set
        {
            Model.FoxtaUlsConfig.GroupieVariant = value;
            if (value != null)
            {
                UlsGroupiePiles = new ObservableCollection<IFoxtaGroupiePile>(Model.FoxtaUlsConfig.GroupieVariant
                                                                                    .GroupiePiles);
                UlsGroupieLoadCases = new ObservableCollection<int>(Model.FoxtaUlsConfig.GroupieVariant.LoadCases);
            }
            RefreshValidation();
            OnPropertyChanged(nameof(SelectedUlsGroupieVariant));
            OnPropertyChanged(nameof(UlsGroupieLoadCases));
            OnPropertyChanged(nameof(UlsGroupiePiles));
        }
    }

    public ObservableCollection<IFoxtaGroupiePile> UlsGroupiePiles { get; set; }

    /// <summary>
    /// Member names on the ULS side put Uls before Selected, unlike the SLS side, and bindings must
    /// use these exact names.
    /// </summary>
    public IFoxtaGroupiePile UlsSelectedGroupiePile
    {
        get => Model.FoxtaUlsConfig.GroupieVariant.GroupiePile;
        set
        {
            Model.FoxtaUlsConfig.GroupieVariant.GroupiePile = value;
            RefreshValidation();
            OnPropertyChanged(nameof(UlsSelectedGroupiePile));
        }
    }

    public ObservableCollection<int> UlsGroupieLoadCases { get; set; }

    /// <summary>
    /// Stored on the current ULS Groupie variant.
    /// </summary>
    public int UlsSelectedGroupieLoadCase
    {
        get => Model.FoxtaUlsConfig.GroupieVariant.LoadCase;
        set
        {
            Model.FoxtaUlsConfig.GroupieVariant.LoadCase = value;
            RefreshValidation();
            OnPropertyChanged(nameof(UlsSelectedGroupieLoadCase));
        }
    }

    public ObservableCollection<IFoxtaVariant> UlsPiecoefVariants { get; set; }

    /// <summary>
    /// Also raises notifications for IsUlsMultipleLoadPiecoef and
    /// IsUlsDirectionXMultipleLoadPiecoef, since both derive from this variant's load cases.
    /// </summary>
    public IFoxtaVariant UlsSelectedDirectionXVariant
    {
        get => Model.FoxtaUlsConfig.DirectionXPiecoefVariant;
        set
        {
            Model.FoxtaUlsConfig.DirectionXPiecoefVariant = value;
            if (value != null)
                UlsPiecoefDirectionXLoadCases = new ObservableCollection<int>(Model.FoxtaUlsConfig
                                                                           .DirectionXPiecoefVariant.LoadCases);
            RefreshValidation();
            OnPropertyChanged(nameof(IsUlsMultipleLoadPiecoef));
            OnPropertyChanged(nameof(IsUlsDirectionXMultipleLoadPiecoef));
            OnPropertyChanged(nameof(UlsPiecoefDirectionXLoadCases));
            OnPropertyChanged(nameof(UlsSelectedDirectionXVariant));
        }
    }
    
    /// <summary>
    /// Also raises notifications for the Y flag and the combined flag, for the same reason as the X
    /// setter.
    /// </summary>
    public IFoxtaVariant UlsSelectedDirectionYVariant
    {
        get => Model.FoxtaUlsConfig.DirectionYPiecoefVariant;
        set
        {
            Model.FoxtaUlsConfig.DirectionYPiecoefVariant = value;
            if (value != null)
                UlsPiecoefDirectionYLoadCases = new ObservableCollection<int>(Model.FoxtaUlsConfig
                                                                           .DirectionYPiecoefVariant.LoadCases);
            RefreshValidation();
            OnPropertyChanged(nameof(IsUlsMultipleLoadPiecoef));
            OnPropertyChanged(nameof(IsUlsDirectionYMultipleLoadPiecoef));
            OnPropertyChanged(nameof(UlsPiecoefDirectionYLoadCases));
            OnPropertyChanged(nameof(UlsSelectedDirectionYVariant));
        }
    }
    
    public ObservableCollection<int> UlsPiecoefDirectionXLoadCases { get; set; }

    /// <summary>
    /// Stored on FoxtaUlsConfig, not on the variant.
    /// </summary>
    public int UlsSelectedDirectionXPiecoefLoadCases
    {
        get => Model.FoxtaUlsConfig.SelectedDirectionXPiecoefLoadCase;
        set
        {
            Model.FoxtaUlsConfig.SelectedDirectionXPiecoefLoadCase = value;
            RefreshValidation();
            OnPropertyChanged(nameof(UlsSelectedDirectionXPiecoefLoadCases));
        }
    }
    public ObservableCollection<int> UlsPiecoefDirectionYLoadCases { get; set; }

    public int UlsSelectedDirectionYPiecoefLoadCases
    {
        get => Model.FoxtaUlsConfig.SelectedDirectionYPiecoefLoadCase;
        set
        {
            Model.FoxtaUlsConfig.SelectedDirectionYPiecoefLoadCase = value;
            RefreshValidation();
            OnPropertyChanged(nameof(UlsSelectedDirectionYPiecoefLoadCases));
        }
    }

    public ObservableCollection<IFoxtaVariant> UlsTaspieVariants { get; set; }

    /// <summary>
    /// Stores the ULS Taspie Z variant, re-validates and raises its own notification.
    /// </summary>
    public IFoxtaVariant UlsSelectedDirectionZVariant
    {
        get => Model.FoxtaUlsConfig.DirectionZTaspieVariant;
        set
        {
            Model.FoxtaUlsConfig.DirectionZTaspieVariant = value;
            RefreshValidation();
            OnPropertyChanged(nameof(UlsSelectedDirectionZVariant));
        }
    }
    #endregion
    /// <summary>
    /// Opens a file dialog for the SLS result file. The filter comes from PhaseSource for the Foxta
    /// type and is prefixed with a localized label.
    /// </summary>
    private void SelectFileSls()
    {
        string filter = PhaseSource.GetFilter(EnumPhaseSourceType.Foxta);
        var openFileDialog = new OpenFileDialog
                             {
                                 Filter = $"{Strings.InternalEffortFile} {filter}"
                             };

        // Passing true means a copy found in the project folder is written back into
        // FoxtaSlsConfig.PhaseSourceFile. The GetDirectoryName call below therefore reads the
        // corrected path.
        if (FileExistsAbsoluteOrLocally(SlsInternalEffortFile, true))
        {
            string? folder = Path.GetDirectoryName(SlsInternalEffortFile);
            if (folder != null)
                openFileDialog.InitialDirectory = folder;
        }

        // ShowDialog returns a nullable bool, and only true assigns the file. Assigning goes
        // through the setter, which loads the file and rebuilds the lists.
        if (openFileDialog.ShowDialog() == true)
            SlsInternalEffortFile = openFileDialog.FileName;

        // Raised even when the dialog is cancelled, so the view shows a path that
        // FileExistsAbsoluteOrLocally may have rewritten.
        OnPropertyChanged(nameof(SlsInternalEffortFile));
    }

    /// <summary>
    /// The ULS counterpart of SelectFileSls, using the same filter.
    /// </summary>
    private void SelectFileUls()
    {
        string filter = PhaseSource.GetFilter(EnumPhaseSourceType.Foxta);
        var openFileDialog = new OpenFileDialog
                             {
                                 Filter = $"{Strings.InternalEffortFile} {filter}"
                             };

        // Passing false means a copy found in the project folder is written into FoxtaUlsConfig
        // instead.
        if (FileExistsAbsoluteOrLocally(UlsInternalEffortFile, false))
        {
            string? folder = Path.GetDirectoryName(UlsInternalEffortFile);
            if (folder != null)
                openFileDialog.InitialDirectory = folder;
        }

        if (openFileDialog.ShowDialog() == true)
            UlsInternalEffortFile = openFileDialog.FileName;

        OnPropertyChanged(nameof(UlsInternalEffortFile));
    }
    #endregion


    #region IDataViewModel
    /// <summary>
    /// Looks up the localized dialog title by key.
    /// </summary>
    public string Title => Get("FoxtaPhaseSourceCreationWizard");

    public string OkText => Get("Ok");
    /// <summary>
    /// True only when the last finished validation left no errors. It is re-read once the
    /// background validation in RefreshValidation ends.
    /// </summary>
    public bool OkEnabled => _phaseSourceValidatable.Errors.Count == 0;
    /// <summary>
    /// Yes and No are not used because the dialog shows OK and Cancel.
    /// </summary>
    public string YesText => string.Empty;
    public string NoText => string.Empty;
    public MessageBoxButton? MessageBoxButton => System.Windows.MessageBoxButton.OKCancel;
    public string CancelText => Get("Cancel");
    /// <summary>
    /// The dialog is 650 by 650. The minimum sizes equal that width, so the window cannot shrink
    /// below it.
    /// </summary>
    public double Width => 650;
    public double MinWidth => Width;
    public double Height => Width;
    public double MinHeight => Width;
    public bool IsOpened { get; set; }
    public Action<MessageBoxResult> CloseActionCallback { get; set; }
    public ICommand CloseCommand { get; set; }

    #endregion


    #region IHandleWindow


    /// <summary>
    /// The order matters here. The Foxta project must exist before the two configs are loaded (with
    /// false). The validatable is rebuilt over the current Model. Update must run before Refresh so
    /// the lists exist when the notifications are raised.
    /// </summary>
    public void Load(Window window)
    {
        _foxtaProject = new FoxtaProject(Model);
        _foxtaProject.LoadPhaseSource(Model.FoxtaSlsConfig, false);
        _foxtaProject.LoadPhaseSource(Model.FoxtaUlsConfig, false);
        _phaseSourceValidatable = new ValidatableFoxtaPhaseSourceValidatable(Model);
        Update();
        Refresh();
    }
    
    /// <summary>
    /// Returns true when the file exists as given. Otherwise it looks for a file with the same name
    /// in the folder of the project file. For example, if D:\old\run.txt is missing and the project
    /// is C:\proj\a.scg, it checks C:\proj\run.txt and, on a hit, stores that path in the SLS or
    /// ULS config depending on isMainFile. That store does not reload the file.
    /// </summary>
    private bool FileExistsAbsoluteOrLocally(string file, bool isMainFile)
    {
        // if file exists, it already contains the absolute path good to go
        if (File.Exists(file)) return true;

        // if no project path is defined do nothing. Absolute path is required.
        if (string.IsNullOrEmpty(ProjectInfos.ProjectFilePath)) return false;

        // if file do not exists try to find the file in the project's folder
        string projectDir = Path.GetDirectoryName(ProjectInfos.ProjectFilePath)!;
        // Only the file name is kept, so a path recorded in another folder can still match a file
        // that sits beside the project.
        string filename = Path.GetFileName(file);
        string fileLocal = Path.Combine(projectDir, filename);
        if (File.Exists(fileLocal))
        {
            if (isMainFile)
                Model.FoxtaSlsConfig.PhaseSourceFile = fileLocal;
            else
                Model.FoxtaUlsConfig.PhaseSourceFile = fileLocal;
            // The config now holds the local path, which the callers then read.
            return true;
        }

        return false;
    }
    #endregion


    #region public
    /// <summary>
    /// Each block below follows the same pattern. It captures the current selection (a name, a pile
    /// or a load case), rebuilds the observable list from the config, then sets the selection to
    /// the item in that list with the same name or value. When nothing matches, the model's
    /// selection is left unchanged.
    /// </summary>
    public override void Update()
    {
        base.Update();

        // The selections are captured before any list is rebuilt, so the lookups below compare
        // against what the user had chosen.
        string? selectedPiecoefSlsVariantXName = Model.FoxtaSlsConfig.DirectionXPiecoefVariant?.Name;
        string? selectedPiecoefSlsVariantYName = Model.FoxtaSlsConfig.DirectionYPiecoefVariant?.Name;
        int selectedSlsDirectionXPiecoefLoadCase = Model.FoxtaSlsConfig.SelectedDirectionXPiecoefLoadCase;
        int selectedSlsDirectionYPiecoefLoadCase = Model.FoxtaSlsConfig.SelectedDirectionYPiecoefLoadCase;
        SlsPiecoefVariants = new ObservableCollection<IFoxtaVariant>(Model.FoxtaSlsConfig.PiecoefVariants);
        OnPropertyChanged(nameof(SlsPiecoefVariants));
        // Exists and then Find. Find returns the first match, so when two variants share a name
        // the first one is selected.
        if (Model.FoxtaSlsConfig.PiecoefVariants.Exists(x => x.Name == selectedPiecoefSlsVariantXName))
        {
            Model.FoxtaSlsConfig.DirectionXPiecoefVariant =
                Model.FoxtaSlsConfig.PiecoefVariants.Find(x => x.Name == selectedPiecoefSlsVariantXName);
        }

        if (Model.FoxtaSlsConfig.DirectionXPiecoefVariant != null)
        {
            SlsPiecoefDirectionXLoadCases = new ObservableCollection<int>(Model.FoxtaSlsConfig.DirectionXPiecoefVariant
                                                                              .LoadCases);
            OnPropertyChanged(nameof(SlsPiecoefDirectionXLoadCases));
            // Writes the captured load case back only when the new variant's list contains it. For
            // example, a captured 3 against the list [1, 2, 3] is kept, while against [1, 2] the
            // existing value stays untouched.
            if (Model.FoxtaSlsConfig.DirectionXPiecoefVariant.LoadCases.Exists(x =>
                    x == selectedSlsDirectionXPiecoefLoadCase))
            {
                Model.FoxtaSlsConfig.SelectedDirectionXPiecoefLoadCase =
                    Model.FoxtaSlsConfig.DirectionXPiecoefVariant.LoadCases.Find(x =>
                        x == selectedSlsDirectionXPiecoefLoadCase);
            }
        }
        
        if (Model.FoxtaSlsConfig.PiecoefVariants.Exists(x => x.Name == selectedPiecoefSlsVariantYName))
        {
            Model.FoxtaSlsConfig.DirectionYPiecoefVariant =
                Model.FoxtaSlsConfig.PiecoefVariants.Find(x => x.Name == selectedPiecoefSlsVariantYName);
        }
        if (Model.FoxtaSlsConfig.DirectionYPiecoefVariant != null)
        {
            SlsPiecoefDirectionYLoadCases = new ObservableCollection<int>(Model.FoxtaSlsConfig.DirectionYPiecoefVariant
                                                                              .LoadCases);
            OnPropertyChanged(nameof(SlsPiecoefDirectionYLoadCases));
            if (Model.FoxtaSlsConfig.DirectionYPiecoefVariant.LoadCases.Exists(x =>
                    x == selectedSlsDirectionYPiecoefLoadCase))
            {
                Model.FoxtaSlsConfig.SelectedDirectionYPiecoefLoadCase =
                    Model.FoxtaSlsConfig.DirectionYPiecoefVariant.LoadCases.Find(x =>
                        x == selectedSlsDirectionYPiecoefLoadCase);
            }
        }
        
        // Unlike the SLS block, the ULS load cases are captured from each variant's own LoadCase
        // as nullable ints. When there is no variant they are null, and the Exists checks below
        // find no match.
        string? selectedPiecoefUlsVariantXName = Model.FoxtaUlsConfig.DirectionXPiecoefVariant?.Name;
        string? selectedPiecoefUlsVariantYName = Model.FoxtaUlsConfig.DirectionYPiecoefVariant?.Name;
        int? selectedUlsDirectionXPiecoefLoadCase = Model.FoxtaUlsConfig.DirectionXPiecoefVariant?.LoadCase;
        int? selectedUlsDirectionYPiecoefLoadCase = Model.FoxtaUlsConfig.DirectionYPiecoefVariant?.LoadCase;
        UlsPiecoefVariants = new ObservableCollection<IFoxtaVariant>(Model.FoxtaUlsConfig.PiecoefVariants);
        OnPropertyChanged(nameof(UlsPiecoefVariants));
        if (Model.FoxtaUlsConfig.PiecoefVariants.Exists(x => x.Name == selectedPiecoefUlsVariantXName))
        {
            Model.FoxtaUlsConfig.DirectionXPiecoefVariant =
                Model.FoxtaUlsConfig.PiecoefVariants.Find(x => x.Name == selectedPiecoefUlsVariantXName);
        }

        if (Model.FoxtaUlsConfig.DirectionXPiecoefVariant != null)
        {
            UlsPiecoefDirectionXLoadCases = new ObservableCollection<int>(Model.FoxtaUlsConfig.DirectionXPiecoefVariant
                                                                              .LoadCases);
            OnPropertyChanged(nameof(UlsPiecoefDirectionXLoadCases));
            // Compares each int with a nullable int, so a null captured value never matches.
            if (Model.FoxtaUlsConfig.DirectionXPiecoefVariant.LoadCases.Exists(x =>
                    x == selectedUlsDirectionXPiecoefLoadCase))
            {
                Model.FoxtaUlsConfig.SelectedDirectionXPiecoefLoadCase =
                    Model.FoxtaUlsConfig.DirectionXPiecoefVariant.LoadCases.Find(x =>
                        x == selectedUlsDirectionXPiecoefLoadCase);
            }
        }
        
        if (Model.FoxtaUlsConfig.PiecoefVariants.Exists(x => x.Name == selectedPiecoefUlsVariantYName))
        {
            Model.FoxtaUlsConfig.DirectionYPiecoefVariant =
                Model.FoxtaUlsConfig.PiecoefVariants.Find(x => x.Name == selectedPiecoefUlsVariantYName);
        }
        if (Model.FoxtaUlsConfig.DirectionYPiecoefVariant != null)
        {
            UlsPiecoefDirectionYLoadCases = new ObservableCollection<int>(Model.FoxtaUlsConfig.DirectionYPiecoefVariant
                                                                              .LoadCases);
            OnPropertyChanged(nameof(UlsPiecoefDirectionYLoadCases));
            if (Model.FoxtaUlsConfig.DirectionYPiecoefVariant.LoadCases.Exists(x =>
                    x == selectedUlsDirectionYPiecoefLoadCase))
            {
                Model.FoxtaUlsConfig.SelectedDirectionYPiecoefLoadCase =
                    Model.FoxtaUlsConfig.DirectionYPiecoefVariant.LoadCases.Find(x =>
                        x == selectedUlsDirectionYPiecoefLoadCase);
            }
        }

        // Taspie has no dependent lists. Only the Z variant is matched again by name.
        string? selectedTaspieSlsVariantXName = Model.FoxtaSlsConfig.DirectionZTaspieVariant?.Name;
        SlsTaspieVariants = new ObservableCollection<IFoxtaVariant>(Model.FoxtaSlsConfig.TaspieVariants);
        OnPropertyChanged(nameof(SlsTaspieVariants));
        if (Model.FoxtaSlsConfig.TaspieVariants.Exists(x => x.Name == selectedTaspieSlsVariantXName))
        {
            Model.FoxtaSlsConfig.DirectionZTaspieVariant =
                Model.FoxtaSlsConfig.TaspieVariants.Find(x => x.Name == selectedTaspieSlsVariantXName);
        }

        // Same as the SLS Taspie block, applied to FoxtaUlsConfig.
        string? selectedTaspieUlsVariantXName = Model.FoxtaUlsConfig.DirectionZTaspieVariant?.Name;
        UlsTaspieVariants = new ObservableCollection<IFoxtaVariant>(Model.FoxtaUlsConfig.TaspieVariants);
        OnPropertyChanged(nameof(UlsTaspieVariants));
        if (Model.FoxtaUlsConfig.TaspieVariants.Exists(x => x.Name == selectedTaspieUlsVariantXName))
        {
            Model.FoxtaUlsConfig.DirectionZTaspieVariant =
                Model.FoxtaUlsConfig.TaspieVariants.Find(x => x.Name == selectedTaspieUlsVariantXName);
        }

        // Groupie captures three things before the rebuild: the variant name, the pile and the
        // load case.
        string? selectedGroupieSlsVariantName = Model.FoxtaSlsConfig.GroupieVariant?.Name;
        IFoxtaGroupiePile? selectedSlsGroupiePile = Model.FoxtaSlsConfig.GroupieVariant?.GroupiePile;
        int? selectedSlsGroupieLoadCase = Model.FoxtaSlsConfig.GroupieVariant?.LoadCase;
        SlsGroupieVariants = new ObservableCollection<IFoxtaVariant>(Model.FoxtaSlsConfig.GroupieVariants);
        OnPropertyChanged(nameof(SlsGroupieVariants));
        if (Model.FoxtaSlsConfig.GroupieVariants.Exists(x => x.Name == selectedGroupieSlsVariantName))
        {
            Model.FoxtaSlsConfig.GroupieVariant =
                Model.FoxtaSlsConfig.GroupieVariants.Find(x => x.Name == selectedGroupieSlsVariantName);
        }

        // The pile and load-case lists are rebuilt only when a Groupie variant is set. Otherwise
        // the old lists stay in place.
        if (Model.FoxtaSlsConfig.GroupieVariant != null)
        {
            SlsGroupiePiles = new ObservableCollection<IFoxtaGroupiePile>(Model.FoxtaSlsConfig.GroupieVariant
                                                                               .GroupiePiles);
            SlsGroupieLoadCases = new ObservableCollection<int>(Model.FoxtaSlsConfig.GroupieVariant.LoadCases);
            OnPropertyChanged(nameof(SlsGroupiePiles));
            OnPropertyChanged(nameof(SlsGroupieLoadCases));
            // Piles are matched with IsEqual rather than by reference, so an equal pile in the
            // rebuilt variant can take over the previous selection.
            if (Model.FoxtaSlsConfig.GroupieVariant.GroupiePiles.Exists(x => x.IsEqual(selectedSlsGroupiePile)))
            {
                Model.FoxtaSlsConfig.GroupieVariant.GroupiePile =
                    Model.FoxtaSlsConfig.GroupieVariant.GroupiePiles.Find(x => x.IsEqual(selectedSlsGroupiePile));
            }

            // A null captured load case, which happens when there was no variant before, matches
            // nothing.
            if (Model.FoxtaSlsConfig.GroupieVariant.LoadCases.Exists(x => x == selectedSlsGroupieLoadCase))
            {
                Model.FoxtaSlsConfig.GroupieVariant.LoadCase =
                    Model.FoxtaSlsConfig.GroupieVariant.LoadCases.Find(x => x == selectedSlsGroupieLoadCase);
            }
        }

        // The ULS Groupie block mirrors the SLS one on FoxtaUlsConfig.
        string? selectedGroupieUlsVariantName = Model.FoxtaUlsConfig.GroupieVariant?.Name;
        IFoxtaGroupiePile? selectedUlsGroupiePile = Model.FoxtaUlsConfig.GroupieVariant?.GroupiePile;
        int? selectedUlsGroupieLoadCase = Model.FoxtaUlsConfig.GroupieVariant?.LoadCase;
        UlsGroupieVariants = new ObservableCollection<IFoxtaVariant>(Model.FoxtaUlsConfig.GroupieVariants);
        OnPropertyChanged(nameof(UlsGroupieVariants));
        if (Model.FoxtaUlsConfig.GroupieVariants.Exists(x => x.Name == selectedGroupieUlsVariantName))
        {
            Model.FoxtaUlsConfig.GroupieVariant =
                Model.FoxtaUlsConfig.GroupieVariants.Find(x => x.Name == selectedGroupieUlsVariantName);
        }

        if (Model.FoxtaUlsConfig.GroupieVariant != null)
        {
            UlsGroupiePiles = new ObservableCollection<IFoxtaGroupiePile>(Model.FoxtaUlsConfig.GroupieVariant
                                                                               .GroupiePiles);
            UlsGroupieLoadCases = new ObservableCollection<int>(Model.FoxtaUlsConfig.GroupieVariant.LoadCases);
            OnPropertyChanged(nameof(UlsGroupiePiles));
            OnPropertyChanged(nameof(UlsGroupieLoadCases));
            // Matched with IsEqual, as on the SLS side.
            if (Model.FoxtaUlsConfig.GroupieVariant.GroupiePiles.Exists(x => x.IsEqual(selectedUlsGroupiePile)))
            {
                Model.FoxtaUlsConfig.GroupieVariant.GroupiePile =
                    Model.FoxtaUlsConfig.GroupieVariant.GroupiePiles.Find(x => x.IsEqual(selectedUlsGroupiePile));
            }

            if (Model.FoxtaUlsConfig.GroupieVariant.LoadCases.Exists(x => x == selectedUlsGroupieLoadCase))
            {
                Model.FoxtaUlsConfig.GroupieVariant.LoadCase =
                    Model.FoxtaUlsConfig.GroupieVariant.LoadCases.Find(x => x == selectedUlsGroupieLoadCase);
            }
        }
    }

    /// <summary>
    /// Raises a notification for every bound property so the view reads the model again, then
    /// starts a new validation run. Update does not raise most of these, which is why callers run
    /// Update and then Refresh.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();


        OnPropertyChanged(nameof(CanChangePhaseSourceModelTypeSls));
        OnPropertyChanged(nameof(IsSlsGroupie));
        OnPropertyChanged(nameof(IsSlsMultipleLoadPiecoef));
        OnPropertyChanged(nameof(IsSlsPiecoefTaspie));
        OnPropertyChanged(nameof(IsUlsGroupie));
        OnPropertyChanged(nameof(IsUlsMultipleLoadPiecoef));
        OnPropertyChanged(nameof(IsUlsPiecoefTaspie));
        OnPropertyChanged(nameof(IsSlsDirectionXMultipleLoadPiecoef));
        OnPropertyChanged(nameof(IsSlsDirectionYMultipleLoadPiecoef));
        OnPropertyChanged(nameof(IsUlsDirectionXMultipleLoadPiecoef));
        OnPropertyChanged(nameof(IsUlsDirectionYMultipleLoadPiecoef));

        OnPropertyChanged(nameof(SlsInternalEffortFileName));
        OnPropertyChanged(nameof(ImportSlsLoads));
        OnPropertyChanged(nameof(SlsInternalEffortFile));
        OnPropertyChanged(nameof(SlsGroupieVariants));
        OnPropertyChanged(nameof(SelectedSlsGroupieVariant));
        OnPropertyChanged(nameof(SlsGroupiePiles));
        OnPropertyChanged(nameof(SelectedSlsGroupiePile));
        OnPropertyChanged(nameof(SlsGroupieLoadCases));
        OnPropertyChanged(nameof(SelectedSlsGroupieLoadCase));
        OnPropertyChanged(nameof(SlsPiecoefVariants));
        OnPropertyChanged(nameof(SelectedSlsDirectionXVariant));
        OnPropertyChanged(nameof(SlsPiecoefDirectionXLoadCases));
        OnPropertyChanged(nameof(SelectedSlsDirectionXPiecoefLoadCases));
        OnPropertyChanged(nameof(SlsPiecoefDirectionYLoadCases));
        OnPropertyChanged(nameof(SelectedSlsDirectionYVariant));
        OnPropertyChanged(nameof(SelectedSlsDirectionYPiecoefLoadCases));
        OnPropertyChanged(nameof(SlsTaspieVariants));
        OnPropertyChanged(nameof(SelectedSlsDirectionZVariant));

        OnPropertyChanged(nameof(CanChangePhaseSourceModelTypeUls));
        OnPropertyChanged(nameof(ImportUlsLoads));
        OnPropertyChanged(nameof(UlsInternalEffortFileName));
        OnPropertyChanged(nameof(UlsInternalEffortFile));
        OnPropertyChanged(nameof(UlsGroupieVariants));
        OnPropertyChanged(nameof(SelectedUlsGroupieVariant));
        OnPropertyChanged(nameof(UlsGroupiePiles));
        OnPropertyChanged(nameof(UlsSelectedGroupiePile));
        OnPropertyChanged(nameof(UlsGroupieLoadCases));
        OnPropertyChanged(nameof(UlsSelectedGroupieLoadCase));
        OnPropertyChanged(nameof(UlsPiecoefVariants));
        OnPropertyChanged(nameof(UlsSelectedDirectionXVariant));
        OnPropertyChanged(nameof(UlsPiecoefDirectionXLoadCases));
        OnPropertyChanged(nameof(UlsSelectedDirectionXPiecoefLoadCases));
        OnPropertyChanged(nameof(UlsPiecoefDirectionYLoadCases));
        OnPropertyChanged(nameof(UlsSelectedDirectionYVariant));
        OnPropertyChanged(nameof(UlsSelectedDirectionYPiecoefLoadCases));
        OnPropertyChanged(nameof(UlsTaspieVariants));
        OnPropertyChanged(nameof(UlsSelectedDirectionZVariant));

        RefreshValidation();
    }

    /// <summary>
    /// Validate runs on a thread-pool task. Errors and OkEnabled are raised in a continuation after
    /// it ends, so they reflect that run.
    /// </summary>
    private void RefreshValidation()
    {
        Task.Run(() => { _phaseSourceValidatable.Validate(); }).ContinueWith(t =>
                                                                             {
                                                                                 OnPropertyChanged(nameof(Errors));
                                                                                 OnPropertyChanged(nameof(OkEnabled));
                                                                             });

        // Raised right away, without waiting for the task to finish.
        OnPropertyChanged(nameof(PartialFactor));
    }

    /// <summary>
    /// Disposes PartialFactor on top of the base clean-up, provided its implementation is
    /// disposable.
    /// </summary>
    protected override void ManagedDispose()
    {
        base.ManagedDispose();

        if (PartialFactor is IDisposable d)
        {
            d.Dispose();
        }
    }
    #endregion
}
