namespace ViewModels.ViewModel;

using System.Collections.ObjectModel;
using System.Windows;

using CommunityToolkit.Mvvm.Input;

using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;

using SydeNo.ModelUtils;
using SydeNo.ViewModels;

using ViewModels.Shared;
using ViewModels.ViewModel.About;
using ViewModels.ViewModel.CalculationDetails;
using ViewModels.ViewModel.Cage;
using ViewModels.ViewModel.Materials;
using ViewModels.ViewModel.PhasesEnvelopes;
using ViewModels.ViewModel.Project;
using ViewModels.ViewModel.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using ViewModels.ViewModel.SteelSectionsViewModel;

/// <summary>
/// Interface du main view model.
/// </summary>
public interface IMainViewModel : IUndoableDataVm<IScageFile>
{
    /// <summary>
    /// Current view model.
    /// </summary>
    public IUndoableDataVm<IScageFile> CurrentViewModel { get; set; }

    /// <summary>
    /// Footer view model.
    /// </summary>
    public IFooterViewModel FooterViewModel { get; }

    /// <summary>
    /// Cage editor view model.
    /// </summary>
    public IModule2EditorViewModel Module2EditorViewModel { get; }

    /// <summary>
    /// Materials view model.
    /// </summary>
    public IMaterialsViewModel MaterialsViewModel { get; }

    /// <summary>
    /// Phases envelopes view model.
    /// </summary>
    public IPhasesEnvelopesViewModel PhasesEnvelopesViewModel { get; }

    /// <summary>
    /// PhasesEnvelopesSteelDesign view model.
    /// </summary>
    public ISteelSectionsTabViewModel PhasesEnvelopesSteelDesignViewModel { get; }

    /// <summary>
    /// ProjectViewModel.
    /// </summary>
    public IProjectViewModel ProjectViewModel { get; }

    /// <summary>
    /// CalculationDetailsViewModel.
    /// </summary>
    public ICalculationDetailsViewModel CalculationDetailsViewModel { get; }

    /// <summary>
    /// Application title.
    /// </summary>
    public string MainTitle { get; }

    /// <summary>
    /// CurrentCaseName.
    /// </summary>
    public string CurrentCaseName { get; }

    /// <summary>
    /// ShowPropertiesEditorCommand.
    /// </summary>
    public RelayCommand ShowPropertiesEditorCommand { get; }

    /// <summary>
    /// ShowMaterialsEditorCommand.
    /// </summary>
    public RelayCommand ShowMaterialsEditorCommand { get; }

    /// <summary>
    /// ShowConcreteCalculatorCommand.
    /// </summary>
    public RelayCommand ShowConcreteCalculatorCommand { get; }

    /// <summary>
    /// ShowPhasesEnvelopsCommand.
    /// </summary>
    public RelayCommand ShowPhasesEnvelopsCommand { get; }

    /// <summary>
    /// ShowPhasesEnvelopsSteelDesignCommand.
    /// </summary>
    public RelayCommand ShowPhasesEnvelopsSteelDesignCommand { get; }

    /// <summary>
    /// ShowCaseManagerCommand.
    /// </summary>
    public RelayCommand ShowCaseManagerCommand { get; }

    /// <summary>
    /// ShowModule2EditorCommand.
    /// </summary>
    public RelayCommand ShowModule2EditorCommand { get; }

    /// <summary>
    /// ShowModule2ChecksCommand.
    /// </summary>
    public RelayCommand ShowModule2ChecksCommand { get; }

    /// <summary>
    /// ShowModule2UlsChecksCommand.
    /// </summary>
    public RelayCommand ShowModule2UlsChecksCommand { get; }

    /// <summary>
    /// ShowHelpCommand.
    /// </summary>
    public RelayCommand ShowHelpCommand { get; }

    /// <summary>
    /// SaveFileAsCommand.
    /// </summary>
    public RelayCommand SaveFileAsCommand { get; }

    /// <summary>
    /// SaveFileCommand.
    /// </summary>
    public RelayCommand SaveFileCommand { get; }

    /// <summary>
    /// OpenFileCommand.
    /// </summary>
    public RelayCommand<string> OpenFileCommand { get; }

    /// <summary>
    /// NewFileCommand.
    /// </summary>
    public RelayCommand NewFileCommand { get; }

    /// <summary>
    /// ShowWelcomeCommand.
    /// </summary>
    public RelayCommand ShowWelcomeCommand { get; }

    /// <summary>
    /// ShowCalculationDetailsCommand.
    /// </summary>
    public RelayCommand ShowCalculationDetailsCommand { get; }

    /// <summary>
    /// ShowPrintWizardCommand.
    /// </summary>
    public RelayCommand ShowPrintWizardCommand { get; }

    /// <summary>
    /// CurrentSelectedPageIndex.
    /// </summary>
    public int CurrentSelectedPageIndex { get; set; }

    /// <summary>
    /// MaterialsIcon.
    /// </summary>
    public string MaterialsIcon { get; }

    /// <summary>
    /// PhasesEnvelopsIcon.
    /// </summary>
    public string PhasesEnvelopsIcon { get; }

    /// <summary>
    /// SteelSectionsIcon.
    /// </summary>
    public string SteelSectionsIcon { get; }

    /// <summary>
    /// CrossSectionsIcon.
    /// </summary>
    public string CrossSectionsIcon { get; }

    /// <summary>
    /// Current ViewModels Step by step.
    /// </summary>
    public ObservableCollection<IViewModelBased> ViewModels { get; }

    /// <summary>
    /// HeaderVisibility.
    /// </summary>
    public Visibility HeaderVisibility { get; }

    /// <summary>
    /// HasEnvelopes.
    /// </summary>
    public bool HasEnvelopes { get; }

    /// <summary>
    /// MenuVisibility.
    /// </summary>
    public Visibility MenuVisibility { get; }

    /// <summary>
    /// Close.
    /// </summary>
    void Close();

    /// <summary>
    /// CanBeClosed.
    /// </summary>
    bool CanBeClosed { get; }

    /// <summary>
    /// Open project silently.
    /// </summary>
    /// <param name="filePath">File path.</param>
    void OpenProjectSilently(string filePath);

    /// <summary>
    /// Current ScageFile.
    /// </summary>
    IScageFile CurrentFile { get; }
}
