/*
 * Serves as the shell view model of a WPF desktop app. It owns one instance of each page and
 * switches the shown page through CurrentViewModel, which checks the licence and stacks undo. It
 * works out which tabs are shown and enabled, and which menu icons show an error, by running
 * validators over the current case's project. Data edits arrive as messenger messages:
 * OnDatachanged marks the affected parts as changed, refreshes tab state and, with automatic
 * calculation on, starts a background calculation whose results return to the shown page on the
 * dispatcher. Opening, creating or switching a project or case replaces _context and rebuilds the
 * pages through InitViewModels before Refresh reads them.
 */
using CommunityToolkit.Mvvm.Input;

using CommunityToolkit.Mvvm.Messaging;
using CommonServiceLocator;
using Microsoft.Win32;
using Providers;
using Providers.Calculation;
using Providers.Files;
using Providers.Files.Results;
using Providers.Validation.ModelValidation;
using Providers.Validation.ModelValidation.Cage;
using Providers.Validation.ModelValidation.CircularCage;
using Providers.Validation.ModelValidation.CircularPreliminaryDesign;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.RectangularCage;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using SydeNo.Licence;
using SydeNo.Localisation;
using SydeNo.Logging;
using SydeNo.ModelUtils;
using SydeNo.Threading;
using SydeNo.ViewModels;
using SydeNo.Validation;
using WPFLocalizeExtension.Engine;
using CalcParameters = ScageBusinessLibrary.CalcParameters;
using ResultsLoaderHelper = ViewModels.Helpers.ResultsLoaderHelper;
using ViewModels.Messages;
using ViewModels.ViewModel.About;
using ViewModels.ViewModel.Calculator;
using ViewModels.ViewModel.CalculationDetails;
using ViewModels.ViewModel.Cage;
using ViewModels.ViewModel.CircularPreliminaryDesign;
using ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;
using ViewModels.ViewModel.CircularSteelSections;
using ViewModels.ViewModel.Home;
using ViewModels.ViewModel.Listing.CircularCage;
using ViewModels.ViewModel.Listing.RectangularCage;
using ViewModels.ViewModel.Materials;
using ViewModels.ViewModel.PhasesEnvelopes;
using ViewModels.ViewModel.Print;
using ViewModels.ViewModel.Project;
using ViewModels.ViewModel.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using ViewModels.ViewModel.SlsChecks;
using ViewModels.ViewModel.SteelSections;
using ViewModels.ViewModel.SteelSectionsViewModel;
using ViewModels.ViewModel.UlsChecks;

namespace ViewModels.ViewModel
{
    /// <summary>
    /// _context is not declared in this class, so it comes from the base type, which is built with
    /// the injected IScageFile. OpenProjectFromFile and CreateNewScageFile later assign a resolved
    /// IScageFile to it, and every page rebuilt by InitViewModels receives that instance.
    /// </summary>
    public class MainViewModel : UndoableDataVm<IScageFile>, IMainViewModel
    {
        /// <summary>
        /// The null-conditional chain yields null when there is no context, case manager or current
        /// case. The tab getters below dereference it without a null check, so they assume that a
        /// current case exists.
        /// </summary>
        private IScageProject CurrentProject => _context?.ProjectCaseManager?.CurrentCase?.ScageProject;

        /// <summary>
        /// A fixed pack URI resolved against the Resources assembly. It never changes, so no change
        /// notification is raised for it.
        /// </summary>
        public string CrossSectionsIcon { get; } = "pack://application:,,,/Resources;component/Images/MenuIcons/details.png";


        #region public bool ShowSummaryTab
        /// <summary>
        /// -1 is the index that ShowWelcome sets, so the summary tab is hidden only while that
        /// index is current. Every other Show method sets a non-negative index.
        /// </summary>
        public bool ShowSummaryTab => CurrentSelectedPageIndex != -1;
        #endregion

        #region public bool HasEnvelopes

        /// <summary>
        /// True when at least one envelope has one or more phases assigned. An empty or null
        /// envelope list gives false. The loop goes on scanning after a match, so the result is the
        /// same as an Any over the envelopes.
        /// </summary>
        public bool HasEnvelopes
        {
            get
            {
                bool result = false;
                // Count > 0 on a null-propagated int? is false when Phasage or Envelopes is null,
                // so the loop is skipped and false is returned.
                if (CurrentProject.Phasage?.Envelopes?.Count > 0)
                {
                    foreach (IEnvelope env in CurrentProject.Phasage.Envelopes)
                    {
                        if (CurrentProject.Phasage.GetPhasesForEnvelope(env).Count > 0)
                        {
                            result = true;
                        }
                    }
                }

                return result;
            }
        }
        #endregion

        #region public bool ShowSteelSectionsTab

        /// <summary>
        /// Shown for every rectangular section and, for other section types, only in a
        /// detailed-design project. ShowPhaseEnvelopeTab uses the same condition.
        /// </summary>
        public bool ShowSteelSectionsTab => CurrentProject.CalculationParameters.SectionType == CalcParameters.WallSectionType.Rectangular || CurrentProject.CalculationParameters.ProjectType == CalcParameters.ProjectType.DetailedDesign;

        #endregion

        #region public bool EnableSteelSectionsTab

        /// <summary>
        /// Needs envelopes with phases first. After that, both geometries must validate, except
        /// that a rectangular wall worked per unit length needs only a valid thickness. Example: a
        /// rectangular unit-length project whose circular geometry fails but whose thickness is
        /// valid still enables the tab.
        /// </summary>
        public bool EnableSteelSectionsTab
        {
            get
            {
                if (!HasEnvelopes) return false;
                // Both validators are built anew on each read, so the result follows the current
                // parameters and nothing is cached.
                ValidatableRectangularSectionGeometry rectangularGeometryValidatable = new ValidatableRectangularSectionGeometry(CurrentProject.CalculationParameters, CurrentProject.CalculationParameters.RectangularSectionGeometry, _context.ProjectInfos);
                ValidatableCircularSectionGeometry circularGeometryValidatable = new ValidatableCircularSectionGeometry(CurrentProject.CalculationParameters, CurrentProject.CalculationParameters.CircularSectionGeometry, _context.ProjectInfos);
                // Because && short-circuits, the circular geometry is validated only when the
                // rectangular one passed.
                bool result = rectangularGeometryValidatable.Validate() && circularGeometryValidatable.Validate();
                // Shortcut case: for a rectangular section worked per unit length, a valid
                // thickness is enough, whatever either full geometry validation returned.
                if (_context.ProjectCaseManager.CurrentCase.ScageProject.CalculationParameters.SectionType
                    == CalcParameters.WallSectionType.Rectangular
                    && _context.ProjectCaseManager.CurrentCase.ScageProject.WorkWidth == ScageBusinessLibrary.Options.EnumWorkWidth.UnitLength
                    && rectangularGeometryValidatable.Thickness.IsValid)
                {
                    return true;
                }
                return result;
            }
        }
        #endregion

        #region public bool IsPhasesEnvelopsSteelDesignSelected

        /// <summary>
        /// True for either the rectangular or the circular steel sections page. Which of the two is
        /// shown is picked by section type in ShowPhasesEnvelopsSteelDesign.
        /// </summary>
        public bool IsPhasesEnvelopsSteelDesignSelected => CurrentViewModel == PhasesEnvelopesSteelDesignViewModel || CurrentViewModel == CircularSteelSectionsViewModel;

        #endregion

        #region public bool ShowPilePreliminaryDesignTab

        /// <summary>
        /// Only circular sections in a preliminary-design project.
        /// ShowInteractionDiagramGeneratorPreliminaryDesignTab uses the same condition.
        /// </summary>
        public bool ShowPilePreliminaryDesignTab => CurrentProject.CalculationParameters.SectionType == CalcParameters.WallSectionType.Circular && CurrentProject.CalculationParameters.ProjectType == CalcParameters.ProjectType.PreliminaryDesign;

        #endregion

        #region public bool EnablePilePreliminaryDesignTab

        /// <summary>
        /// A constant: the tab is enabled whenever it is shown. GetCircularPreliminaryDesignIcon
        /// reports invalid data through the icon, not through enablement.
        /// </summary>
        public bool EnablePilePreliminaryDesignTab => true;

        #endregion

        #region public bool ShowInteractionDiagramGeneratorPreliminaryDesignTab

        /// <summary>
        /// Same condition as ShowPilePreliminaryDesignTab, so the two preliminary-design tabs
        /// appear together.
        /// </summary>
        public bool ShowInteractionDiagramGeneratorPreliminaryDesignTab => CurrentProject.CalculationParameters.SectionType == CalcParameters.WallSectionType.Circular && CurrentProject.CalculationParameters.ProjectType == CalcParameters.ProjectType.PreliminaryDesign;

        #endregion

        #region public bool EnableInteractionDiagramGeneratorPreliminaryDesignTab

        /// <summary>
        /// A constant, like EnablePilePreliminaryDesignTab. Invalid research parameters show up
        /// only in GetCircularPreliminaryDesignInteractionDiagramIcon.
        /// </summary>
        public bool EnableInteractionDiagramGeneratorPreliminaryDesignTab => true;

        #endregion

        #region public bool ShowCalculationDetailsTab

        /// <summary>
        /// Rectangular sections only. The calculation details page has no circular counterpart
        /// among the pages.
        /// </summary>
        public bool ShowCalculationDetailsTab => CurrentProject.CalculationParameters.SectionType == CalcParameters.WallSectionType.Rectangular;


        #endregion

        #region public bool EnableCalculationDetailsTab

        /// <summary>
        /// Starts from EnableSteelSectionsTab, then ANDs in the phasage validation and each
        /// envelope's validation. Every validator runs even after one fails, because &amp;= does
        /// not short-circuit. With no envelope holding phases, EnableSteelSectionsTab is already
        /// false through HasEnvelopes.
        /// </summary>
        public bool EnableCalculationDetailsTab
        {
            get
            {
                bool result = EnableSteelSectionsTab;
                // The third argument true is also passed in EnableCageInputTab and
                // GetSteelSectionsIcon; GetPhasesEnvelopsIcon passes false.
                ValidatablePhasage phasageValidatable = new ValidatablePhasage(_context.ProjectCaseManager.CurrentCase.ScageProject.Phasage, _context.ProjectCaseManager.CurrentCase.ScageProject.CalculationParameters, true);
                result &= phasageValidatable.Validate();
                // Each envelope is validated on its own, so one invalid envelope is enough to
                // disable the tab.
                foreach (IEnvelope env in _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.Envelopes)
                {
                    ValidatableEnvelope envelopeValidatable = new ValidatableEnvelope(env, _context.ProjectCaseManager.CurrentCase.ScageProject.CalculationParameters, true);
                    result &= envelopeValidatable.Validate();
                }
                return result;
            }
        }

        #endregion

        #region public bool EnableCageTabs
        /// <summary>
        /// Rebuilds the cached rectangular cage validator from the current case and validates it
        /// once. EnableCageTabs reads this cache instead of validating on each get, so
        /// InitViewModels and the cage-related branches of OnDatachanged call this after the cage,
        /// case or context changes.
        /// </summary>
        private void RefreshCageValidation()
        {
            _cageValidatable = new ValidatableRectangularCage(_context.ProjectCaseManager.CurrentCase.ScageProject.Cage, _context.ProjectCaseManager.CurrentCase.ScageProject, _context.ProjectInfos);
            _cageValidatable.Validate();
        }
        /// <summary>
        /// Builds the cage validator lazily on first read. The tab is enabled only when the cage
        /// input tab is enabled and the cached validator reports valid. The chain is
        /// EnableCageTabs, then EnableCageInputTab, then EnableSteelSectionsTab, then HasEnvelopes,
        /// so one gap upstream disables every tab below it.
        /// </summary>
        public bool EnableCageTabs
        {
            get
            {
                if (_cageValidatable == null) RefreshCageValidation();
                return EnableCageInputTab && _cageValidatable.IsValid;
            }
        }

        #endregion

        #region public bool ShowListingTab

        /// <summary>
        /// For rectangular sections this returns ShowModule2, which is itself the rectangular test,
        /// so the listing tab always shows for them. Other section types show it only in detailed
        /// design.
        /// </summary>
        public bool ShowListingTab
        {
            get
            {
                if (CurrentProject.CalculationParameters.SectionType == CalcParameters.WallSectionType.Rectangular)
                {
                    return ShowModule2;
                }
                return CurrentProject.CalculationParameters.ProjectType == CalcParameters.ProjectType.DetailedDesign;
            }
        }

        #endregion

        #region public bool EnableListingTab

        /// <summary>
        /// The rectangular listing needs valid cage tabs; other section types depend only on the
        /// steel sections tab state.
        /// </summary>
        public bool EnableListingTab
        {
            get
            {
                if (CurrentProject.CalculationParameters.SectionType == CalcParameters.WallSectionType.Rectangular)
                {
                    return EnableCageTabs;
                }
                return EnableSteelSectionsTab;
            }
        }

        #endregion

        #region public bool EnableUlsChecks

        /// <summary>
        /// Needs valid cage tabs and at least one envelope that has a phase with limit state Uls or
        /// Sls_Uls. An envelope with no phases contributes nothing to the Any.
        /// </summary>
        public bool EnableUlsChecks
        {
            get
            {
                if (!EnableCageTabs) return false;
                return CurrentProject.Phasage.Envelopes.Any(x => CurrentProject.Phasage.GetPhasesForEnvelope(x).Any(y => y.LimitState == EnumLimitState.Uls || y.LimitState == EnumLimitState.Sls_Uls));
            }
        }

        #endregion

        #region public bool ShowELSCheck

        /// <summary>
        /// ShowModule2 is already the rectangular test, so this has the same value as ShowModule2.
        /// </summary>
        public bool ShowELSCheck => CurrentProject.CalculationParameters.SectionType == CalcParameters.WallSectionType.Rectangular && ShowModule2;

        #endregion

        #region public bool EnableELSCheck

        /// <summary>
        /// Mirrors EnableUlsChecks for Sls or Sls_Uls phases on rectangular sections. Other section
        /// types fall back to EnableSteelSectionsTab.
        /// </summary>
        public bool EnableELSCheck
        {
            get
            {
                if (CurrentProject.CalculationParameters.SectionType == CalcParameters.WallSectionType.Rectangular)
                {
                    if (!EnableCageTabs) return false;
                    return CurrentProject.Phasage.Envelopes.Any(x => CurrentProject.Phasage.GetPhasesForEnvelope(x).Any(y => y.LimitState == EnumLimitState.Sls || y.LimitState == EnumLimitState.Sls_Uls));
                }
                return EnableSteelSectionsTab;
            }
        }

        #endregion

        #region public bool EnableCageInputTab

        /// <summary>
        /// Builds on EnableSteelSectionsTab, then needs both the phasage and the wall material to
        /// validate. The wall material validator is constructed up front, but &amp;&amp; runs its
        /// Validate only when the phasage passed.
        /// </summary>
        public bool EnableCageInputTab
        {
            get
            {
                if (!EnableSteelSectionsTab) return false;
                ValidatableWallMaterial wallMaterialValidatable = new ValidatableWallMaterial(CurrentProject.WallMaterial);
                return new ValidatablePhasage(CurrentProject.Phasage, CurrentProject.CalculationParameters, true).Validate() && wallMaterialValidatable.Validate();
            }
        }

        #endregion

        #region public bool ShowPhaseEnvelopeTab

        /// <summary>
        /// Same condition as ShowSteelSectionsTab, so the phase envelope and steel sections tabs
        /// are shown together.
        /// </summary>
        public bool ShowPhaseEnvelopeTab => CurrentProject.CalculationParameters.SectionType == CalcParameters.WallSectionType.Rectangular || CurrentProject.CalculationParameters.ProjectType == CalcParameters.ProjectType.DetailedDesign;


        #endregion

        #region public bool EnablePhaseEnvelopeTab

        /// <summary>
        /// The same geometry test as EnableSteelSectionsTab, but without the HasEnvelopes
        /// precondition. This tab therefore stays enabled while no envelope has phases, whereas the
        /// steel sections tab does not.
        /// </summary>
        public bool EnablePhaseEnvelopeTab
        {
            get
            {
                ValidatableRectangularSectionGeometry rectangularGeometryValidatable = new ValidatableRectangularSectionGeometry(CurrentProject.CalculationParameters, CurrentProject.CalculationParameters.RectangularSectionGeometry, _context.ProjectInfos);
                ValidatableCircularSectionGeometry circularGeometryValidatable = new ValidatableCircularSectionGeometry(CurrentProject.CalculationParameters, CurrentProject.CalculationParameters.CircularSectionGeometry, _context.ProjectInfos);
                bool result = rectangularGeometryValidatable.Validate() && circularGeometryValidatable.Validate();
                if (_context.ProjectCaseManager.CurrentCase.ScageProject.CalculationParameters.SectionType
                    == CalcParameters.WallSectionType.Rectangular
                    && _context.ProjectCaseManager.CurrentCase.ScageProject.WorkWidth == ScageBusinessLibrary.Options.EnumWorkWidth.UnitLength
                    && rectangularGeometryValidatable.Thickness.IsValid)
                {
                    return true;
                }
                return result;
            }
        }


        #endregion

        #region public bool ShowModule2
        /// <summary>
        /// Rectangular section test. ShowListingTab and ShowELSCheck rely on it, and
        /// LaunchCalculationModule2 passes it to CalculateModule2.
        /// </summary>
        public bool ShowModule2 => CurrentProject.CalculationParameters.SectionType == CalcParameters.WallSectionType.Rectangular;


        #endregion

        #region public IUndoableDataVm<IScageFile> CurrentViewModel

        /// <summary>
        /// Page switch. The setter handles the licence gate, messaging hand-over, z-order and undo
        /// stacking, then refreshes, which may start an automatic calculation.
        /// </summary>
        public IUndoableDataVm<IScageFile> CurrentViewModel
        {
            get => _currentViewModel;
            set
            {
                // Assigning the page already shown does nothing: no notification fires and no undo
                // entry is stacked.
                if (_currentViewModel == value) return;
                // The licence is logged in on each navigation. Without a logged licence, any page
                // other than the welcome page is refused, an error message is sent, and the
                // welcome page is shown with the page index set to 0.
                ILicenceProvider licenceProvider = ServiceLocator.Current.GetInstance<ILicenceProvider>();
                licenceProvider.LogIn();
                if (value != WelcomeViewModel && !licenceProvider.IsLoggedScage)
                {
                    ServiceLocator.Current.GetInstance<IMessenger>().Send(UserErrorMessage.NoLicenceErrorMessage);
                    value = WelcomeViewModel;
                    CurrentSelectedPageIndex = 0;
                }
                // The outgoing page stops receiving messages and moves behind in z-order before
                // the new page is connected.
                if (_currentViewModel != null)
                {
                    _currentViewModel.DisconnectMessaging();
                    _currentViewModel.ZIndex = 0;
                }
                // The very first assignment stores the page directly. Later ones go through
                // StackUndo with the previous page, and its return value becomes the shown page.
                _currentViewModel = _currentViewModel == null ? value : StackUndo(value, _currentViewModel, nameof(CurrentViewModel));
                if (_currentViewModel != null)
                {
                    // The incoming page subscribes to messages and moves to ZIndex 1. It is then
                    // updated, and Refresh recomputes every tab flag and icon.
                    _currentViewModel.ConnectMessaging();
                    _currentViewModel.ZIndex = 1;
                    CurrentViewModel.Update();
                    Refresh();
                }
                // The constructor sets _firstTime back to true after its initial ShowWelcome, so
                // clearing it here on the next navigation makes MenuVisibility show the menu from
                // then on.
                _firstTime = false;
                // Every Is...Selected flag is derived from _currentViewModel, so all of them are
                // renotified after a switch for menu highlighting.
                OnPropertyChanged(nameof(ShowSummaryTab));
                OnPropertyChanged(nameof(MenuVisibility));
                OnPropertyChanged(nameof(ViewModels));
                OnPropertyChanged(nameof(HeaderVisibility));
                OnPropertyChanged(nameof(IsPhasesEnvelopesSteelDesignSelected));
                OnPropertyChanged(nameof(IsCaseManagerSelected));
                OnPropertyChanged(nameof(IsMaterialsEditorSelected));
                OnPropertyChanged(nameof(IsPhasesEnvelopsSelected));
                OnPropertyChanged(nameof(IsPhasesEnvelopesSteelDesignSelected));
                OnPropertyChanged(nameof(IsCalculationDetailsSelected));
                OnPropertyChanged(nameof(IsModule2EditorSelected));
                OnPropertyChanged(nameof(IsModule2UlsChecksSelected));
                OnPropertyChanged(nameof(IsModule2ChecksSelected));
                OnPropertyChanged(nameof(IsListingSelected));
                OnPropertyChanged(nameof(IsPilePreliminaryDesignSelected));
                OnPropertyChanged(nameof(IsInteractionDiagramGeneratorPreliminaryDesignSelected));
                OnPropertyChanged(nameof(IsAboutSelected));
                OnPropertyChanged(nameof(IsHelpSelected));
                OnPropertyChanged(nameof(IsPropertiesEditorSelected));
                OnPropertyChanged(nameof(IsConcreteCalculatorSelected));
            }
        }
        #endregion IUndoableDataVm<IScageFile> CurrentViewModel



        #region public IFooterViewModel FooterViewModel

        /// <summary>
        /// Assigned once in the constructor. InitViewModels does not replace it, so the footer
        /// survives file and case changes.
        /// </summary>
        public IFooterViewModel FooterViewModel { get; }

        #endregion

        #region private bool IsWelcomeWithoutProject

        /// <summary>
        /// True on the welcome page when no project path is set. Refresh and OnDatachanged then
        /// skip automatic calculation.
        /// </summary>
        private bool IsWelcomeWithoutProject => _currentViewModel == WelcomeViewModel && string.IsNullOrEmpty(_context?.ProjectInfos?.ProjectFilePath);

        #endregion
        #region public Visibility MenuVisibility

        /// <summary>
        /// The menu is collapsed only while the welcome page is shown at startup, that is before
        /// any further navigation clears _firstTime.
        /// </summary>
        public Visibility MenuVisibility => _currentViewModel == WelcomeViewModel && _firstTime ? Visibility.Collapsed : Visibility.Visible;

        #endregion

        #region public Visibility HeaderVisibility

        /// <summary>
        /// The header is hidden when nothing is shown and on the welcome, concrete calculator, help
        /// and print pages. Equals is used for the match, so an Equals override in those page types
        /// decides it.
        /// </summary>
        public Visibility HeaderVisibility => _currentViewModel != null && !_currentViewModel.Equals(WelcomeViewModel) && !_currentViewModel.Equals(ConcreteCalculatorViewModel) && !_currentViewModel.Equals(HelpViewModel) && !_currentViewModel.Equals(PrintWizardViewModel) ? Visibility.Visible : Visibility.Collapsed;

        #endregion

        #region public IAboutViewModel AboutViewModel
        
        /// <summary>
        /// Page setters like this one store the instance and notify; they do not touch ViewModels.
        /// InitViewModels refills that collection after replacing the pages.
        /// </summary>
        public IAboutViewModel AboutViewModel
        {
            get => _aboutViewModel;
            set
            {
                _aboutViewModel = value;
                OnPropertyChanged(nameof(AboutViewModel));
            }
        }
        #endregion

        #region public IConcreteCalculatorViewModel ConcreteCalculatorViewModel

        /// <summary>
        /// Unlike the other page setters, this one moves the PropertyChanged handler from the old
        /// calculator to the new one. HasResults changes on the current calculator then update the
        /// print command, and the disposed calculator no longer calls into this view model.
        /// </summary>
        public IConcreteCalculatorViewModel ConcreteCalculatorViewModel
        {
            get => _concreteCalculatorViewModel;
            set
            {
                // Only instances that implement INotifyPropertyChanged get the handler. For other
                // instances, print availability follows CanPrint alone.
                if (_concreteCalculatorViewModel is System.ComponentModel.INotifyPropertyChanged oldNotifyPropertyChanged)
                {
                    oldNotifyPropertyChanged.PropertyChanged -= OnConcreteCalculatorPropertyChanged;
                }
                _concreteCalculatorViewModel = value;
                if (_concreteCalculatorViewModel is System.ComponentModel.INotifyPropertyChanged newNotifyPropertyChanged)
                {
                    newNotifyPropertyChanged.PropertyChanged += OnConcreteCalculatorPropertyChanged;
                }
                OnPropertyChanged(nameof(ConcreteCalculatorViewModel));
                // CanPrint includes HasCalculatorResults, so swapping the calculator can change
                // whether printing is allowed.
                NotifyShowPrintWizardCanExecuteChanged();
            }
        }
        #endregion

        /// <summary>
        /// Filters on HasResults; other calculator property changes leave the print command
        /// untouched.
        /// </summary>
        private void OnConcreteCalculatorPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IConcreteCalculatorViewModel.HasResults))
                return;
            NotifyShowPrintWizardCanExecuteChanged();
        }


        #region public IPhasesEnvelopesViewModel PhasesEnvelopesViewModel

        public IPhasesEnvelopesViewModel PhasesEnvelopesViewModel
        {
            get => _phasesEnvelopesViewModel;
            set
            {
                _phasesEnvelopesViewModel = value;
                OnPropertyChanged(nameof(PhasesEnvelopesViewModel));
            }
        }
        #endregion

        #region public ISteelSectionsTabViewModel PhasesEnvelopesSteelDesignViewModel

        public ISteelSectionsTabViewModel PhasesEnvelopesSteelDesignViewModel
        {
            get => _phasesEnvelopesSteelDesignViewModel;
            set
            {
                _phasesEnvelopesSteelDesignViewModel = value;
                OnPropertyChanged(nameof(PhasesEnvelopesSteelDesignViewModel));
            }
        }
        #endregion


        #region public ICircularSteelSectionsTabViewModel CircularSteelSectionsViewModel

        public ICircularSteelSectionsTabViewModel CircularSteelSectionsViewModel
        {
            get => _circularSteelSectionsViewModel;
            set
            {
                _circularSteelSectionsViewModel = value;
                OnPropertyChanged(nameof(CircularSteelSectionsViewModel));
            }
        }
        #endregion


        #region public ICalculationDetailsViewModel CalculationDetailsViewModel

        public ICalculationDetailsViewModel CalculationDetailsViewModel
        {
            get => _calculationDetailsViewModel;
            set
            {
                _calculationDetailsViewModel = value;
                OnPropertyChanged(nameof(CalculationDetailsViewModel));
            }
        }
        #endregion

        #region public IMaterialsViewModel MaterialsViewModel

        public IMaterialsViewModel MaterialsViewModel
        {
            get => _materialsViewModel;
            set
            {
                _materialsViewModel = value;
                OnPropertyChanged(nameof(MaterialsViewModel));
            }
        }
        #endregion

        #region public IWelcomeViewModel WelcomeViewModel

        /// <summary>
        /// The fallback page of the licence gate and the reference for MenuVisibility,
        /// HeaderVisibility and IsWelcomeWithoutProject. InitViewModels does not replace it.
        /// </summary>
        public IWelcomeViewModel WelcomeViewModel
        {
            get => _welcomeViewModel;
            set
            {
                _welcomeViewModel = value;
                OnPropertyChanged(nameof(WelcomeViewModel));
            }
        }
        #endregion
        #region public IProjectViewModel ProjectViewModel

        public IProjectViewModel ProjectViewModel
        {
            get => _projectViewModel;
            set
            {
                _projectViewModel = value;
                OnPropertyChanged(nameof(ProjectViewModel));
            }
        }
        #endregion
        #region public IPrintWizardViewModel PrintWizardViewModel

        /// <summary>
        /// ShowPrintWizard builds and shows its own PrintWizardViewModel; this instance is the one
        /// listed in ViewModels.
        /// </summary>
        public IPrintWizardViewModel PrintWizardViewModel
        {
            get => _printWizardViewModel;
            set
            {
                _printWizardViewModel = value;
                OnPropertyChanged(nameof(PrintWizardViewModel));
            }
        }
        #endregion
        #region public IHelpViewModel HelpViewModel

        /// <summary>
        /// Kept for the life of this view model, because InitViewModels never replaces it.
        /// </summary>
        public IHelpViewModel HelpViewModel
        {
            get => _helpViewModel;
            set
            {
                _helpViewModel = value;
                OnPropertyChanged(nameof(HelpViewModel));
            }
        }
        #endregion

        #region public IModule2EditorViewModel Module2EditorViewModel

        public IModule2EditorViewModel Module2EditorViewModel
        {
            get => _module2EditorViewModel;
            set
            {
                _module2EditorViewModel = value;
                OnPropertyChanged(nameof(Module2EditorViewModel));
            }
        }
        #endregion

        #region public IModule2ChecksViewModel Module2ChecksViewModel

        public IModule2ChecksViewModel Module2ChecksViewModel
        {
            get => _module2ChecksViewModel;
            set
            {
                _module2ChecksViewModel = value;
                OnPropertyChanged(nameof(Module2ChecksViewModel));
            }
        }
        #endregion

        #region public IModule2UlsChecksViewModel Module2UlsChecks

        public IModule2UlsChecksViewModel Module2UlsChecks
        {
            get => _module2UlsChecksViewModel;
            set
            {
                _module2UlsChecksViewModel = value;
                OnPropertyChanged(nameof(Module2UlsChecks));
            }
        }
        #endregion


        #region public IModule2ListingViewModel Module2ListingViewModel

        public IModule2ListingViewModel Module2ListingViewModel
        {
            get => _module2ListingViewModel;
            set
            {
                _module2ListingViewModel = value;
                OnPropertyChanged(nameof(Module2ListingViewModel));
            }
        }
        #endregion

        #region public ICircularCageListingViewModel CircularCageListingViewModel

        public ICircularCageListingViewModel CircularCageListingViewModel
        {
            get => _circularCageListingViewModel;
            set
            {
                _circularCageListingViewModel = value;
                OnPropertyChanged(nameof(CircularCageListingViewModel));
            }
        }
        #endregion

        #region public IPilePreliminaryDesignTabViewModel PilePreliminaryDesignViewModel
        public IPilePreliminaryDesignTabViewModel PilePreliminaryDesignViewModel
        {
            get => _pilePreliminaryDesignViewModel;
            set
            {
                _pilePreliminaryDesignViewModel = value;
                OnPropertyChanged(nameof(PilePreliminaryDesignViewModel));
            }
        }

        #endregion

        #region public IInteractionDiagramGeneratorPreliminaryDesignTabViewModel InteractionDiagramGeneratorPreliminaryDesignViewModel
        public IInteractionDiagramGeneratorPreliminaryDesignTabViewModel InteractionDiagramGeneratorPreliminaryDesignViewModel
        {
            get => _interactionDiagramGeneratorPreliminaryDesignViewModel;
            set
            {
                _interactionDiagramGeneratorPreliminaryDesignViewModel = value;
                OnPropertyChanged(nameof(InteractionDiagramGeneratorPreliminaryDesignViewModel));
            }
        }

        #endregion


        /// <summary>
        /// The commands are created before the pages are assigned because the
        /// ConcreteCalculatorViewModel setter already calls
        /// ShowPrintWizardCommand.NotifyCanExecuteChanged; a null command would throw there.
        /// OnCaseChanged runs near the end and swaps every replaceable injected page for a fresh
        /// one bound to _context.
        /// </summary>
        [Unity.InjectionConstructor]
        public MainViewModel(
            IFooterViewModel footerViewModel,
            IMaterialsViewModel materialsViewModel,
            IPhasesEnvelopesViewModel phasesEnvelopesViewModel,
            IProjectViewModel projectViewModel,
            ISteelSectionsTabViewModel phasesEnvelopesSteelDesignViewModel,
            ICircularSteelSectionsTabViewModel circularSteelSectionsViewModel,
            IPrintWizardViewModel printWizardViewModel,
            IConcreteCalculatorViewModel concreteCalculator,
            ICalculationDetailsViewModel crossSectionViewModel,
            IWelcomeViewModel welcomeViewModel,
            IHelpViewModel helpViewModel,
            IModule2EditorViewModel module2EditorViewModel,
            IModule2ChecksViewModel module2ChecksViewModel,
            IModule2UlsChecksViewModel module2UlsChecks,
            IModule2ListingViewModel module2ListingViewModel,
            ICircularCageListingViewModel circularCageListingViewModel,
            IPilePreliminaryDesignTabViewModel pilePreliminaryDesignViewModel,
            IInteractionDiagramGeneratorPreliminaryDesignTabViewModel
                interactionDiagramGeneratorPreliminaryDesignTabViewModel,
            IAboutViewModel aboutViewModel,
            IScageFile scageFile)

            : base(scageFile)
        {
            // The localisation engine starts on the current culture's name. The language stored in
            // the option file replaces it at the end of the constructor.
            LocalizeDictionary.Instance.Culture = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name);
            ShowPropertiesEditorCommand = new RelayCommand(ShowPropertiesEditor);
            ShowAboutCommand = new RelayCommand(ShowAbout);

            // Printing is offered only while no calculation runs and CanPrint holds.
            // IsCalculating, CanPrint and the calculator hook call
            // NotifyShowPrintWizardCanExecuteChanged whenever either input changes.
            ShowPrintWizardCommand = new RelayCommand(ShowPrintWizard, () => !IsCalculating && CanPrint);
            ShowConcreteCalculatorCommand = new RelayCommand(ShowConcreteCalculator);
            ShowMaterialsEditorCommand = new RelayCommand(ShowMaterialsEditor);
            ShowModule2EditorCommand = new RelayCommand(ShowModule2Editor);
            ShowModule2ChecksCommand = new RelayCommand(ShowModule2Checks);
            ShowModule2UlsChecksCommand = new RelayCommand(ShowModule2UlsChecks);
            ShowListingCommand = new RelayCommand(ShowListing);
            ShowPhasesEnvelopsCommand = new RelayCommand(ShowPhasesEnvelops);
            ShowPhasesEnvelopsSteelDesignCommand = new RelayCommand(ShowPhasesEnvelopsSteelDesign);
            ShowPilePreliminaryDesignCommand = new RelayCommand(ShowPilePreliminaryDesign);
            ShowInteractionDiagramGeneratorPreliminaryDesignCommand = new RelayCommand(ShowInteractionDiagramGeneratorPreliminaryDesign);
            ShowCaseManagerCommand = new RelayCommand(ShowCaseManager);
            ShowWelcomeCommand = new RelayCommand(ShowWelcome);
            ShowHelpCommand = new RelayCommand(ShowHelp);

            // A read-only context goes through Save As, which asks for a path before writing. The
            // command is enabled only while ProjectHasChanged, and that property's setter
            // requeries it.
            SaveFileCommand = new RelayCommand(() =>
            {
                if (_context.IsReadOnly)
                {
                    SaveFileAs();
                }
                else
                {
                    SaveFile();
                }
            },
                () => ProjectHasChanged);
            SaveFileAsCommand = new RelayCommand(SaveFileAs);
            // A null or empty path makes OpenFile show the open dialog. The routed Open command
            // passes null.
            OpenFileCommand = new RelayCommand<string>((x) => OpenFile(x));
            NewFileCommand = new RelayCommand(NewFile);
            ShowCalculationDetailsCommand = new RelayCommand(ShowCalculationDetails);

            AboutViewModel = aboutViewModel;
            PhasesEnvelopesViewModel = phasesEnvelopesViewModel;
            PhasesEnvelopesSteelDesignViewModel = phasesEnvelopesSteelDesignViewModel;
            CircularSteelSectionsViewModel = circularSteelSectionsViewModel;
            ConcreteCalculatorViewModel = concreteCalculator;
            MaterialsViewModel = materialsViewModel;
            CalculationDetailsViewModel = crossSectionViewModel;
            WelcomeViewModel = welcomeViewModel;
            PrintWizardViewModel = printWizardViewModel;
            FooterViewModel = footerViewModel;
            HelpViewModel = helpViewModel;
            Module2EditorViewModel = module2EditorViewModel;
            Module2ChecksViewModel = module2ChecksViewModel;
            Module2UlsChecks = module2UlsChecks;
            Module2ListingViewModel = module2ListingViewModel;
            CircularCageListingViewModel = circularCageListingViewModel;
            PilePreliminaryDesignViewModel = pilePreliminaryDesignViewModel;
            InteractionDiagramGeneratorPreliminaryDesignViewModel = interactionDiagramGeneratorPreliminaryDesignTabViewModel;

            // Gives the injected print wizard a back reference to this shell.
            PrintWizardViewModel.MainViewModel = this;
            ProjectViewModel = projectViewModel;
            // Created once and later cleared and refilled in place by InitViewModels, so bindings
            // to the collection keep the same instance.
            ViewModels = new ObservableCollection<IViewModelBased>(Pages());

            // Runs through the CurrentViewModel setter, which logs in, connects the welcome page
            // and calls Refresh. _firstTime is set after it because that setter clears it.
            ShowWelcome();

            ServiceLocator.Current.GetInstance<ILicenceProvider>().LogIn();

            _firstTime = true;

            // Each message type is routed to a handler on the registered recipient r.
            // RefreshMessage and ResetDatasMessage act inline, and the latter hands the current
            // _context to the shown page.
            ServiceLocator.Current.GetInstance<IMessenger>().Register<MainViewModel, DataChangedMessage>(this, (r, m) => r.OnDatachanged(m));
            ServiceLocator.Current.GetInstance<IMessenger>().Register<MainViewModel, LaunchCalculationMessage>(this, (r, m) => r.OnLaunchCalculation(m));
            ServiceLocator.Current.GetInstance<IMessenger>().Register<MainViewModel, DataChangedCalculatorMessage>(this, (r, m) => r.OnDataChangedCalculator());
            ServiceLocator.Current.GetInstance<IMessenger>().Register<MainViewModel, CaseChangedMessage>(this, (r, m) => r.OnCaseChanged());
            ServiceLocator.Current.GetInstance<IMessenger>().Register<MainViewModel, OpenFileMessage>(this, (r, m) => r.OnOpenFileMessageReceived(m));
            ServiceLocator.Current.GetInstance<IMessenger>().Register<MainViewModel, NewFileMessage>(this, (r, m) => r.OnNewFileMessageReceived());
            ServiceLocator.Current.GetInstance<IMessenger>().Register<MainViewModel, ShowExamplesMessage>(this, (r, m) => r.OnShowExamplesReceived());
            ServiceLocator.Current.GetInstance<IMessenger>().Register<MainViewModel, ChangeCurrentViewMessage>(this, (r, m) => r.OnChangeCurrentViewMessageReceived(m));
            ServiceLocator.Current.GetInstance<IMessenger>().Register<MainViewModel, RefreshMessage>(this, (r, m) => r.Refresh());
            ServiceLocator.Current.GetInstance<IMessenger>().Register<MainViewModel, ResetDatasMessage>(this, (r, m) => r.CurrentViewModel.SetDatas(_context));
            ServiceLocator.Current.GetInstance<IMessenger>().Register<MainViewModel, ReloadPhasesEnvelopesMessage>(this, (r, m) => r.ReloadPhasesEnvelopes());

            // Rebuilds every replaceable page around _context and refreshes, so the injected page
            // instances are swapped for ones resolved from the service locator.
            OnCaseChanged();

            // The language stored in the option file overrides the culture set at the start of the
            // constructor.
            LocalizationProvider.ChangeLanguageTo(ServiceLocator.Current.GetInstance<IOptionFile>().Language);
        }

        private bool _isCalculating;
        /// <summary>
        /// The launch methods set this to true on the calling thread before starting the
        /// calculation task, and the task's finally block sets it back to false on the dispatcher.
        /// Refresh returns early while it is true, so refreshes do not start a second calculation.
        /// </summary>
        public bool IsCalculating
        {
            get => _isCalculating;
            set
            {
                _isCalculating = value;
                OnPropertyChanged(nameof(IsCalculating));
                NotifyShowPrintWizardCanExecuteChanged();
            }
        }

        /// <summary>
        /// Without a WPF Application the notification is raised directly. Otherwise it goes through
        /// DispatcherHelper.SafeInvoke with the application dispatcher, because CanPrint is also
        /// set from LoadResults on a background task.
        /// </summary>
        private void NotifyShowPrintWizardCanExecuteChanged()
        {
            Dispatcher dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null)
            {
                ShowPrintWizardCommand.NotifyCanExecuteChanged();
                return;
            }

            DispatcherHelper.SafeInvoke(dispatcher, () => ShowPrintWizardCommand.NotifyCanExecuteChanged());
        }

        /// <summary>
        /// Calculator edits only mark the project as changed and refresh the title. Unlike
        /// OnDatachanged, they trigger no validation refresh or calculation.
        /// </summary>
        private void OnDataChangedCalculator()
        {
            ProjectHasChanged = true;
            OnPropertyChanged(nameof(MainTitle));
        }


        /// <summary>
        /// Menu index set by each Show method: -1 for the welcome page, and 0 or 2 to 16 for the
        /// others, with 1 and 12 unused. These numbers do not follow the order of Pages().
        /// </summary>
        private int _currentSelectedPageIndex;

        /// <summary>
        /// Changed only in the CurrentViewModel setter. Members that must not go through the public
        /// getter read this field directly.
        /// </summary>
        private IUndoableDataVm<IScageFile> _currentViewModel;
        /// <summary>
        /// Cached cage validator. It stays null until EnableCageTabs or RefreshCageValidation first
        /// builds it.
        /// </summary>
        private IValidatableRectangularCage _cageValidatable;
        private IAboutViewModel _aboutViewModel;
        private IConcreteCalculatorViewModel _concreteCalculatorViewModel;
        private IPhasesEnvelopesViewModel _phasesEnvelopesViewModel;
        private ISteelSectionsTabViewModel _phasesEnvelopesSteelDesignViewModel;
        private ICircularSteelSectionsTabViewModel _circularSteelSectionsViewModel;
        private ICalculationDetailsViewModel _calculationDetailsViewModel;
        private IMaterialsViewModel _materialsViewModel;
        private IWelcomeViewModel _welcomeViewModel;
        private IProjectViewModel _projectViewModel;
        private IPrintWizardViewModel _printWizardViewModel;
        private IHelpViewModel _helpViewModel;
        private IModule2EditorViewModel _module2EditorViewModel;
        private IModule2ChecksViewModel _module2ChecksViewModel;
        private IModule2UlsChecksViewModel _module2UlsChecksViewModel;
        private IModule2ListingViewModel _module2ListingViewModel;
        private ICircularCageListingViewModel _circularCageListingViewModel;
        private IPilePreliminaryDesignTabViewModel _pilePreliminaryDesignViewModel;
        private IInteractionDiagramGeneratorPreliminaryDesignTabViewModel _interactionDiagramGeneratorPreliminaryDesignViewModel;

        public string ListingIcon { get; } = "pack://application:,,,/Resources;component/Images/MenuIcons/listing.png";

        /// <summary>
        /// Each Show method sets this before assigning CurrentViewModel. The CurrentViewModel
        /// setter sets it to 0 when the licence gate redirects to the welcome page.
        /// </summary>
        public int CurrentSelectedPageIndex
        {
            get => _currentSelectedPageIndex;
            set
            {
                _currentSelectedPageIndex = value;
                OnPropertyChanged(nameof(CurrentSelectedPageIndex));
            }
        }

        #region public bool CanPrint

        /// <summary>
        /// Reads true when loaded calculation results allow printing or the concrete calculator has
        /// results. Setting it to false therefore does not block printing while calculator results
        /// exist.
        /// </summary>
        public bool CanPrint
        {
            get => _canPrint || HasCalculatorResults;
            set
            {
                _canPrint = value;
                OnPropertyChanged(nameof(CanPrint));
                NotifyShowPrintWizardCanExecuteChanged();
            }
        }
        /// <summary>
        /// == true turns a null calculator or a null HasResults into false.
        /// </summary>
        private bool HasCalculatorResults => ConcreteCalculatorViewModel?.HasResults == true;

        #endregion


        /// <summary>
        /// Same choice as SaveFileCommand, but without the ProjectHasChanged condition. The
        /// calculation that follows runs whether or not the Save As dialog was confirmed.
        /// </summary>
        private void SaveBeforeCalculation()
        {
            if (_context.IsReadOnly)
            {
                SaveFileAs();
            }
            else
            {
                SaveFile();
            }
        }

        /// <summary>
        /// Saves, tells the shown results page to wait, and sets IsCalculating. It then runs the
        /// licence check and CalculateModule2 on a thread-pool task. ShowModule2, true for
        /// rectangular sections, is passed as the third argument, where LaunchCalculation passes
        /// false.
        /// </summary>
        private void LaunchCalculationModule2(bool reload)
        {
            SaveBeforeCalculation();

            // WaitForResults is called on the caller's thread before the task starts, so it comes
            // before the ReloadResults call in the task's finally block.
            if (CurrentViewModel is IContainsResultViewModel resultsVm)
                resultsVm.WaitForResults();

            IsCalculating = true;

            Task.Run(async () =>
            {
                try
                {
                    // The licence is checked again inside the task. Without it, the error message
                    // is sent and no calculation runs, but the finally block still clears
                    // IsCalculating and reloads the shown page.
                    ILicenceProvider licenceProvider = ServiceLocator.Current.GetInstance<ILicenceProvider>();
                    licenceProvider.LogIn();
                    if (!licenceProvider.IsLoggedScage)
                    {
                        ServiceLocator.Current.GetInstance<IMessenger>().Send(UserErrorMessage.NoLicenceErrorMessage);
                    }
                    else
                    {
                        await ServiceLocator.Current.GetInstance<IScageCalculationProvider>().CalculateModule2(reload, _context, ShowModule2);
                        // LoadResults runs on the task thread and sets CanPrint from there. Load
                        // errors are logged inside it and do not reach the finally block.
                        LoadResults();
                    }
                }
                finally
                {
                    // Runs whether the licence check, the calculation or the load threw, so
                    // IsCalculating does not stay true. There is no catch here, so an exception
                    // from the calculation ends the task after this block.
                    DispatcherHelper.SafeInvoke(Application.Current.Dispatcher, () =>
                    {
                        IsCalculating = false;
                        return false;
                    });

                    // CurrentViewModel is read after the calculation, so it is the page shown at
                    // the end, not at the start, that reloads its results.
                    IUndoableDataVm<IScageFile> viewModel = CurrentViewModel;
                    if (viewModel is IContainsResultViewModel containsResultVM2)
                    {
                        DispatcherHelper.SafeInvoke(Application.Current.Dispatcher, () =>
                        {
                            containsResultVM2.ReloadResults();
                        });
                    }
                }
            });
        }

        /// <summary>
        /// CanPrint takes the helper's return value. On an exception the error is logged and
        /// CanPrint keeps its previous value.
        /// </summary>
        private void LoadResults()
        {
            ILoggerService logger = ServiceLocator.Current.GetInstance<ILoggerService>();
            try
            {
                CanPrint = ResultsLoaderHelper.LoadProjectResults(_context);
            }
            catch (Exception ex)
            {
                logger.Error("Error while loading results" + ex);
                return;
            }
        }

        /// <summary>
        /// Same flow as LaunchCalculationModule2, but it calls Calculate with false as the third
        /// argument. Keep the two methods in step when changing either.
        /// </summary>
        private void LaunchCalculation(bool reload)
        {
            SaveBeforeCalculation();

            if (CurrentViewModel is IContainsResultViewModel resultsVm)
                resultsVm.WaitForResults();

            IsCalculating = true;

            Task.Run(async () =>
            {
                try
                {
                    ILicenceProvider licenceProvider = ServiceLocator.Current.GetInstance<ILicenceProvider>();
                    licenceProvider.LogIn();
                    if (!licenceProvider.IsLoggedScage)
                    {
                        ServiceLocator.Current.GetInstance<IMessenger>().Send(UserErrorMessage.NoLicenceErrorMessage);
                    }
                    else
                    {
                        await ServiceLocator.Current.GetInstance<IScageCalculationProvider>().Calculate(reload, _context, false);
                        LoadResults();
                    }
                }
                finally
                {
                    DispatcherHelper.SafeInvoke(Application.Current.Dispatcher, () =>
                     {
                         IsCalculating = false;
                         return false;
                     });
                    IUndoableDataVm<IScageFile> viewModel = CurrentViewModel;
                    if (viewModel is IContainsResultViewModel containsResultVM2)
                    {
                        DispatcherHelper.SafeInvoke(Application.Current.Dispatcher, () =>
                        {
                            containsResultVM2.ReloadResults();
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Renotifies every derived tab flag, since these are computed on read and have no backing
        /// fields. It then recomputes the icon strings, which raise a notification only when their
        /// value changes. Every validator runs again in the process.
        /// </summary>
        private void RaiseAllPropertyChanged()
        {
            OnPropertyChanged(nameof(HasEnvelopes));
            OnPropertyChanged(nameof(ShowPhaseEnvelopeTab));
            OnPropertyChanged(nameof(EnablePhaseEnvelopeTab));
            OnPropertyChanged(nameof(ShowSteelSectionsTab));
            OnPropertyChanged(nameof(EnableSteelSectionsTab));
            OnPropertyChanged(nameof(ShowListingTab));
            OnPropertyChanged(nameof(EnableListingTab));
            OnPropertyChanged(nameof(EnableUlsChecks));
            OnPropertyChanged(nameof(ShowELSCheck));
            OnPropertyChanged(nameof(EnableELSCheck));
            OnPropertyChanged(nameof(EnableCageTabs));
            OnPropertyChanged(nameof(EnableCageInputTab));
            OnPropertyChanged(nameof(ShowModule2));
            OnPropertyChanged(nameof(EnableCalculationDetailsTab));
            OnPropertyChanged(nameof(ShowCalculationDetailsTab));
            OnPropertyChanged(nameof(EnablePilePreliminaryDesignTab));
            OnPropertyChanged(nameof(ShowPilePreliminaryDesignTab));
            OnPropertyChanged(nameof(EnableInteractionDiagramGeneratorPreliminaryDesignTab));
            OnPropertyChanged(nameof(ShowInteractionDiagramGeneratorPreliminaryDesignTab));
            OnPropertyChanged(nameof(IsCalculating));
            CheckProjectIcon();
            CheckMaterialsIcon();
            CheckCheckIcon();
            CheckCageEditorIcon();
            CheckPhasesEnvelopsIcon();
            CheckSteelSectionsIcon();
            CheckCircularPreliminaryDesignIcon();
            CheckCircularPreliminaryDesignInteractionDiagramIcon();
            OnPropertyChanged(nameof(CurrentCaseName));
            OnPropertyChanged(nameof(CurrentViewModel));
        }

        /// <summary>
        /// Falls back to a localised label when there is no context or current case.
        /// </summary>
        public string CurrentCaseName => _context?.ProjectCaseManager?.CurrentCase?.Name ?? LocalizationProvider.Get("MainMenuCurrentCase");

        /// <summary>
        /// Shows the error icon when either geometry fails to validate. Only a different string is
        /// assigned and notified, so repeated refreshes with unchanged validity do not rebind the
        /// image; the other Check methods follow the same pattern.
        /// </summary>
        public void CheckProjectIcon()
        {
            ValidatableRectangularSectionGeometry rectangularGeometryValidatable = new ValidatableRectangularSectionGeometry(CurrentProject.CalculationParameters, CurrentProject.CalculationParameters.RectangularSectionGeometry, _context.ProjectInfos);
            ValidatableCircularSectionGeometry circularGeometryValidatable = new ValidatableCircularSectionGeometry(CurrentProject.CalculationParameters, CurrentProject.CalculationParameters.CircularSectionGeometry, _context.ProjectInfos);

            string iconToDisplay;
            if (rectangularGeometryValidatable.Validate() && circularGeometryValidatable.Validate())
            {
                iconToDisplay = "pack://application:,,,/Resources;component/Images/MenuIcons/project.png";
            }
            else
            {
                iconToDisplay = "pack://application:,,,/Resources;component/Images/MenuIcons/project_err.png";
            }

            if (ProjectIcon != iconToDisplay)
            {
                ProjectIcon = iconToDisplay;
                OnPropertyChanged(nameof(ProjectIcon));
            }
        }

        #region public string ProjectIcon
        /// <summary>
        /// Starts null, so the first CheckProjectIcon call always assigns a value and notifies.
        /// </summary>
        public string ProjectIcon { get; set; }
        #endregion

        /// <summary>
        /// Driven only by the wall material validator.
        /// </summary>
        public void CheckMaterialsIcon()
        {

            ValidatableWallMaterial wallMaterialValidatable = new ValidatableWallMaterial(CurrentProject.WallMaterial);

            string iconToDisplay;
            if (wallMaterialValidatable.Validate())
            {
                iconToDisplay = "pack://application:,,,/Resources;component/Images/MenuIcons/Materials.png";
            }
            else
            {
                iconToDisplay = "pack://application:,,,/Resources;component/Images/MenuIcons/Materials_err.png";
            }

            if (MaterialsIcon != iconToDisplay)
            {
                MaterialsIcon = iconToDisplay;
                OnPropertyChanged(nameof(MaterialsIcon));
            }
        }



        #region public string MaterialsIcon
        public string MaterialsIcon { get; set; }
        #endregion
        /// <summary>
        /// Uses the same wall material test as CheckMaterialsIcon, so the two icons switch to their
        /// error forms together.
        /// </summary>
        public void CheckCheckIcon()
        {

            ValidatableWallMaterial wallMaterialValidatable = new ValidatableWallMaterial(CurrentProject.WallMaterial);

            string iconToDisplay;
            if (wallMaterialValidatable.Validate())
            {
                iconToDisplay = "pack://application:,,,/Resources;component/Images/MenuIcons/verifs.png";
            }
            else
            {
                iconToDisplay = "pack://application:,,,/Resources;component/Images/MenuIcons/verifs_err.png";
            }

            if (CheckIcon != iconToDisplay)
            {
                CheckIcon = iconToDisplay;
                OnPropertyChanged(nameof(CheckIcon));
            }
        }

        #region public string CheckIcon
        public string CheckIcon { get; set; }
        #endregion

        /// <summary>
        /// Shows the error icon only when the cage input tab is enabled but the cached cage
        /// validation fails. A project whose upstream tabs fail keeps the plain cage icon.
        /// </summary>
        public void CheckCageEditorIcon()
        {
            string iconToDisplay;
            if (EnableCageInputTab && !EnableCageTabs)
            {
                iconToDisplay = "pack://application:,,,/Resources;component/Images/MenuIcons/cage_err.png";
            }
            else
            {
                iconToDisplay = "pack://application:,,,/Resources;component/Images/MenuIcons/cage.png";
            }

            if (CageEditorIcon != iconToDisplay)
            {
                CageEditorIcon = iconToDisplay;
                OnPropertyChanged(nameof(CageEditorIcon));
            }
        }

        #region public string CageEditorIcon
        public string CageEditorIcon { get; set; }
        #endregion

        /// <summary>
        /// Delegates the choice to GetPhasesEnvelopsIcon and notifies only on change.
        /// </summary>
        public void CheckPhasesEnvelopsIcon()
        {

            string iconToDisplay = GetPhasesEnvelopsIcon();

            if (PhasesEnvelopsIcon != iconToDisplay)
            {
                PhasesEnvelopsIcon = iconToDisplay;
                OnPropertyChanged(nameof(PhasesEnvelopsIcon));
            }
        }

        /// <summary>
        /// Tests in order. A disabled tab shows the plain icon, and an enabled tab with no envelope
        /// holding phases shows the error icon. Otherwise the phasage validator, built with false
        /// as its third argument, decides. Example: valid geometry but no envelopes gives the error
        /// icon.
        /// </summary>
        public string GetPhasesEnvelopsIcon()
        {
            if (!EnablePhaseEnvelopeTab)
            {
                return "pack://application:,,,/Resources;component/Images/MenuIcons/envelope.png";
            }

            if (!HasEnvelopes)
            {
                return "pack://application:,,,/Resources;component/Images/MenuIcons/envelope_err.png";
            }

            ValidatablePhasage phasageValidatable = new ValidatablePhasage(CurrentProject.Phasage, CurrentProject.CalculationParameters, false);

            if (phasageValidatable.Validate())
            {
                return "pack://application:,,,/Resources;component/Images/MenuIcons/envelope.png";
            }
            return "pack://application:,,,/Resources;component/Images/MenuIcons/envelope_err.png";

        }

        #region public string PhasesEnvelopsIcon
        public string PhasesEnvelopsIcon { get; set; }
        #endregion

        /// <summary>
        /// Plain icon when there is no context or the tab is disabled. Otherwise it shows the error
        /// icon unless the phasage validates and, for non-rectangular sections, the circular cage
        /// validates too. The rectangular cage is not checked here; CheckCageEditorIcon reports on
        /// it.
        /// </summary>
        public string GetSteelSectionsIcon()
        {

            if (_context == null || !EnableSteelSectionsTab)
            {
                return "pack://application:,,,/Resources;component/Images/MenuIcons/steel.png";
            }

            ValidatablePhasage phasageValidatable = new ValidatablePhasage(CurrentProject.Phasage, CurrentProject.CalculationParameters, true);
            if (phasageValidatable.Validate())
            {
                if (CurrentProject.CalculationParameters.SectionType == CalcParameters.WallSectionType.Rectangular)
                {
                    return "pack://application:,,,/Resources;component/Images/MenuIcons/steel.png";
                }
                ValidatableCircularCage circularCageValidatable = new ValidatableCircularCage(CurrentProject.CircularCage, CurrentProject, _context.ProjectInfos);

                if (circularCageValidatable.Validate())
                {
                    return "pack://application:,,,/Resources;component/Images/MenuIcons/steel.png";
                }

            }
            return "pack://application:,,,/Resources;component/Images/MenuIcons/steel_err.png";
        }
        public void CheckSteelSectionsIcon()
        {

            string iconToDisplay = GetSteelSectionsIcon();

            if (SteelSectionsIcon != iconToDisplay)
            {
                SteelSectionsIcon = iconToDisplay;
                OnPropertyChanged(nameof(SteelSectionsIcon));
            }
        }

        #region public string SteelSectionsIcon
        public string SteelSectionsIcon { get; set; }
        #endregion



        /// <summary>
        /// Delegates the choice to GetCircularPreliminaryDesignIcon and notifies only on change.
        /// </summary>
        public void CheckCircularPreliminaryDesignIcon()
        {

            string iconToDisplay = GetCircularPreliminaryDesignIcon();

            if (CircularPreliminaryDesignIcon != iconToDisplay)
            {
                CircularPreliminaryDesignIcon = iconToDisplay;
                OnPropertyChanged(nameof(CircularPreliminaryDesignIcon));
            }
        }

        /// <summary>
        /// The validation runs whatever the section type, so the icon can be in its error form
        /// while the tab itself is hidden.
        /// </summary>
        public string GetCircularPreliminaryDesignIcon()
        {
            if (_context == null) return "pack://application:,,,/Resources;component/Images/MenuIcons/circular_prelim.png";
            ValidatableCircularPreliminaryDesign circularPreliminaryDesignValidatable =
                new ValidatableCircularPreliminaryDesign(CurrentProject.CircularPreliminaryDesign, _context.ProjectInfos, CurrentProject.WallMaterial);
            if (circularPreliminaryDesignValidatable.Validate())
            {
                return "pack://application:,,,/Resources;component/Images/MenuIcons/circular_prelim.png";
            }
            return "pack://application:,,,/Resources;component/Images/MenuIcons/circular_prelim_err.png";
        }

        #region public string CircularPreliminaryDesignIcon
        public string CircularPreliminaryDesignIcon { get; set; }
        #endregion

        public void CheckCircularPreliminaryDesignInteractionDiagramIcon()
        {

            string iconToDisplay = GetCircularPreliminaryDesignInteractionDiagramIcon();

            if (CircularPreliminaryDesignInteractionDiagramIcon != iconToDisplay)
            {
                CircularPreliminaryDesignInteractionDiagramIcon = iconToDisplay;
                OnPropertyChanged(nameof(CircularPreliminaryDesignInteractionDiagramIcon));
            }
        }

        /// <summary>
        /// Validates the research parameters nested in the project's CircularPreliminaryDesign
        /// against the project infos and the wall material.
        /// </summary>
        public string GetCircularPreliminaryDesignInteractionDiagramIcon()
        {
            if (_context == null) return "pack://application:,,,/Resources;component/Images/MenuIcons/circular_prelim_interaction_diagram.png";
            ValidatableInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters interactionDiagramGeneratorCircularPreliminaryDesignResearchParametersValidatable =
                new ValidatableInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters(CurrentProject.CircularPreliminaryDesign.InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters, _context.ProjectInfos, CurrentProject.WallMaterial);
            if (interactionDiagramGeneratorCircularPreliminaryDesignResearchParametersValidatable.Validate())
            {
                return "pack://application:,,,/Resources;component/Images/MenuIcons/circular_prelim_interaction_diagram.png";
            }
            return "pack://application:,,,/Resources;component/Images/MenuIcons/circular_prelim_interaction_diagram_err.png";
        }

        #region public string CircularPreliminaryDesignInteractionDiagramIcon
        public string CircularPreliminaryDesignInteractionDiagramIcon { get; set; }
        #endregion

        #region public string MainTitle
        /// <summary>
        /// Built from the app version, the shortened file path when one is set, and a trailing " -
        /// *" while there are unsaved changes. It is computed on read, so callers raise MainTitle
        /// after changing ProjectHasChanged or the path.
        /// </summary>
        public string MainTitle
        {
            get
            {
                string result = string.Empty;
                if (string.IsNullOrEmpty(_context?.ProjectInfos?.ProjectFilePath))
                {
                    result = "Scage V" + Reflexion.GetAppVersion();
                }
                else
                {
                    result = "Scage V" + Reflexion.GetAppVersion() + " - " +
                        FormattedPath(_context.ProjectInfos.ProjectFilePath, 15);
                }

                if (ProjectHasChanged)
                {
                    result += " - *";
                }

                return result;
            }
        }

        /// <summary>
        /// Paths shorter than 120 characters are returned whole. Longer ones keep the first
        /// prefixLength characters, then "(...)", then the last 120 characters. Example: a
        /// 150-character path with prefix 15 gives 15 + 5 + 120 = 140 characters. The Substring
        /// bounds hold because the path has at least 120 characters and the only caller passes 15.
        /// </summary>
        private string FormattedPath(string projectFilePath, int prefixLength)
        {
            int lengthLimit = 120;

            if (projectFilePath.Length >= lengthLimit)
            {
                return projectFilePath.Substring(0, prefixLength) + "(...)" + projectFilePath.Substring(projectFilePath.Length - lengthLimit, lengthLimit);
            }
            else
            {
                return projectFilePath;
            }
        }

        #endregion public string MainTitle

        #region public RelayCommand ShowWelcomeCommand

        public RelayCommand ShowWelcomeCommand { get; }
        /// <summary>
        /// Refreshes the welcome page before showing it. Index -1 hides the summary tab through
        /// ShowSummaryTab.
        /// </summary>
        public void ShowWelcome()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("MainViewModel ShowWelcome");
            WelcomeViewModel.Refresh();
            CurrentSelectedPageIndex = -1;
            CurrentViewModel = WelcomeViewModel;
        }

        #endregion public RelayCommand ShowWelcomeCommand

        #region public RelayCommand ShowPrintWizardCommand

        public RelayCommand ShowPrintWizardCommand { get; }
        /// <summary>
        /// Builds a new PrintWizardViewModel on each call rather than using the
        /// PrintWizardViewModel property. It records whether the calculator page was shown, loads
        /// the context into it, updates and refreshes it, and then shows it in a modal window
        /// centred on the main window.
        /// </summary>
        public void ShowPrintWizard()
        {
            // Repeats the command's CanExecute test, so direct calls to this public method obey it
            // too.
            if (IsCalculating || !CanPrint)
            {
                return;
            }
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("MainViewModel ShowPrintWizard");
            PrintWizardViewModel printViewModel = new PrintWizardViewModel
            {
                MainViewModel = this,
                OpenedFromConcreteCalculator = CurrentViewModel == ConcreteCalculatorViewModel,
            };
            printViewModel.SetDatas(_context);
            printViewModel.Update();
            printViewModel.Refresh();
            // Without a main window the prepared print view model is dropped and no dialog opens.
            Window mainWindow = Application.Current?.MainWindow;
            if (mainWindow == null)
            {
                return;
            }
            Window printWindow = new Window
            {
                Title = LocalizationProvider.Get("Print"),
                Content = printViewModel,
                Owner = mainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Width = 1100,
                Height = 780,
            };
            // ShowDialog blocks until the print window is closed.
            printWindow.ShowDialog();
        }

        #endregion public RelayCommand ShowPrintWizardCommand

        #region public RelayCommand ShowCaseManagerCommand

        public RelayCommand ShowCaseManagerCommand { get; }
        public bool IsCaseManagerSelected => CurrentViewModel == ProjectViewModel;
        /// <summary>
        /// Index 0. NewFile and OpenProjectFromFile land here after building a project.
        /// </summary>
        public void ShowCaseManager()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("MainViewModel ShowCaseManager");
            CurrentSelectedPageIndex = 0;
            CurrentViewModel = ProjectViewModel;
        }

        #endregion public RelayCommand ShowCaseManagerCommand

        #region public RelayCommand ShowMaterialsEditorCommand

        public RelayCommand ShowMaterialsEditorCommand { get; }
        public bool IsMaterialsEditorSelected => CurrentViewModel == MaterialsViewModel;
        private void ShowMaterialsEditor()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("MainViewModel ShowMaterialsEditor");
            CurrentSelectedPageIndex = 2;
            CurrentViewModel = MaterialsViewModel;
        }

        #endregion public RelayCommand ShowMaterialsEditorCommand

        #region public RelayCommand ShowPhasesEnvelopsCommand
        
        public RelayCommand ShowPhasesEnvelopsCommand { get; }
        public bool IsPhasesEnvelopsSelected => CurrentViewModel == PhasesEnvelopesViewModel;
        public void ShowPhasesEnvelops()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("MainViewModel ShowPhasesEnvelops");
            CurrentSelectedPageIndex = 3;
            CurrentViewModel = PhasesEnvelopesViewModel;
        }

        #endregion public RelayCommand ShowPhasesEnvelopsCommand

        #region public RelayCommand ShowPhasesEnvelopsSteelDesign

        public RelayCommand ShowPhasesEnvelopsSteelDesignCommand { get; }
        public bool IsPhasesEnvelopesSteelDesignSelected => CurrentViewModel == PhasesEnvelopesSteelDesignViewModel || CurrentViewModel == CircularSteelSectionsViewModel;

        /// <summary>
        /// Picks the rectangular or circular steel page from the current section type. Both use
        /// index 4, and IsPhasesEnvelopesSteelDesignSelected covers both.
        /// </summary>
        public void ShowPhasesEnvelopsSteelDesign()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("MainViewModel ShowPhasesEnvelopsSteelDesign");
            CurrentSelectedPageIndex = 4;
            if (CurrentProject.CalculationParameters.SectionType == CalcParameters.WallSectionType.Rectangular)
            {
                CurrentViewModel = PhasesEnvelopesSteelDesignViewModel;
            }
            else
            {
                CurrentViewModel = CircularSteelSectionsViewModel;
            }
        }

        #endregion public RelayCommand ShowPhasesEnvelopeSteelDesignCommand

        #region public RelayCommand ShowCalculationDetailsCommand
        public RelayCommand ShowCalculationDetailsCommand { get; }
        public bool IsCalculationDetailsSelected => CurrentViewModel == CalculationDetailsViewModel;
        public void ShowCalculationDetails()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("MainViewModel ShowCalculationDetailsCommand");
            CurrentSelectedPageIndex = 5;
            CurrentViewModel = CalculationDetailsViewModel;
        }

        #endregion public RelayCommand ShowCalculationDetailsCommand

        #region public RelayCommand ShowModule2EditorCommand

        public RelayCommand ShowModule2EditorCommand { get; }
        public bool IsModule2EditorSelected => CurrentViewModel == Module2EditorViewModel;
        private void ShowModule2Editor()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("MainViewModel ShowModule2Editor");
            CurrentSelectedPageIndex = 6;
            CurrentViewModel = Module2EditorViewModel;
        }
        #endregion public RelayCommand ShowModule2EditorCommand

        #region public RelayCommand ShowModule2UlsChecksCommand

        public RelayCommand ShowModule2UlsChecksCommand { get; }
        public bool IsModule2UlsChecksSelected => CurrentViewModel == Module2UlsChecks;

        private void ShowModule2UlsChecks()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("MainViewModel ShowModule2Checks");
            CurrentSelectedPageIndex = 7;
            CurrentViewModel = Module2UlsChecks;
        }
        #endregion public RelayCommand ShowModule2UlsChecksCommand

        #region public RelayCommand ShowModule2ChecksCommand

        public RelayCommand ShowModule2ChecksCommand { get; }
        public bool IsModule2ChecksSelected => CurrentViewModel == Module2ChecksViewModel;

        private void ShowModule2Checks()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("MainViewModel ShowModule2Checks");
            CurrentSelectedPageIndex = 8;
            CurrentViewModel = Module2ChecksViewModel;
        }
        #endregion public RelayCommand ShowModule2ChecksCommand

        #region public RelayCommand ShowListingCommand
        public RelayCommand ShowListingCommand { get; }
        /// <summary>
        /// Covers both listing pages, since ShowListing picks one by section type.
        /// </summary>
        public bool IsListingSelected => CurrentViewModel == Module2ListingViewModel || CurrentViewModel == CircularCageListingViewModel;
        /// <summary>
        /// Index 9 for both listing pages. The rectangular section gets Module2ListingViewModel and
        /// any other section type gets CircularCageListingViewModel.
        /// </summary>
        private void ShowListing()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("MainViewModel ShowModule2Listing");
            CurrentSelectedPageIndex = 9;
            if (CurrentProject.CalculationParameters.SectionType == CalcParameters.WallSectionType.Rectangular)
            {
                CurrentViewModel = Module2ListingViewModel;
            }
            else
            {
                CurrentViewModel = CircularCageListingViewModel;
            }
        }

        #endregion public RelayCommand ShowListingCommand

        #region public RelayCommand ShowPilePreliminaryDesignCommand

        public RelayCommand ShowPilePreliminaryDesignCommand { get; }
        public bool IsPilePreliminaryDesignSelected => CurrentViewModel == PilePreliminaryDesignViewModel;
        public void ShowPilePreliminaryDesign()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("MainViewModel ShowPilePreliminaryDesign");
            CurrentSelectedPageIndex = 10;
            CurrentViewModel = PilePreliminaryDesignViewModel;
        }
        #endregion

        #region public RelayCommand ShowInteractionDiagramGeneratorPreliminaryDesignCommand

        public RelayCommand ShowInteractionDiagramGeneratorPreliminaryDesignCommand { get; }
        public bool IsInteractionDiagramGeneratorPreliminaryDesignSelected => CurrentViewModel == InteractionDiagramGeneratorPreliminaryDesignViewModel;
        public void ShowInteractionDiagramGeneratorPreliminaryDesign()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("MainViewModel ShowInteractionDiagramGeneratorPreliminaryDesign");
            CurrentSelectedPageIndex = 11;
            CurrentViewModel = InteractionDiagramGeneratorPreliminaryDesignViewModel;
        }
        #endregion

        #region public RelayCommand ShowAboutCommand

        public RelayCommand ShowAboutCommand { get; }
        public bool IsAboutSelected => CurrentViewModel == AboutViewModel;
        public void ShowAbout()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("MainViewModel ShowAbout");
            CurrentSelectedPageIndex = 13;
            CurrentViewModel = AboutViewModel;
        }
        #endregion public RelayCommand ShowAboutCommand

        #region public RelayCommand ShowHelpCommand

        public RelayCommand ShowHelpCommand { get; }
        public bool IsHelpSelected => CurrentViewModel == HelpViewModel;
        private void ShowHelp()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("MainViewModel ShowHelp");
            CurrentSelectedPageIndex = 14;
            CurrentViewModel = HelpViewModel;
        }
        #endregion public RelayCommand ShowHelpCommand

        #region public RelayCommand ShowPropertiesEditorCommand

        public RelayCommand ShowPropertiesEditorCommand { get; }
        /// <summary>
        /// The properties editor is a child of ProjectViewModel. After InitViewModels replaces that
        /// page, this compares against the new instance's editor.
        /// </summary>
        public bool IsPropertiesEditorSelected => CurrentViewModel == ProjectViewModel.PropertyEditor;
        /// <summary>
        /// Navigates to the current ProjectViewModel's editor, so a rebuilt project page brings a
        /// rebuilt editor.
        /// </summary>
        public void ShowPropertiesEditor()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("MainViewModel ShowPropertiesEditor");
            CurrentSelectedPageIndex = 15;
            CurrentViewModel = ProjectViewModel.PropertyEditor;
        }

        #endregion public RelayCommand ShowPropertiesEditorCommand

        #region public RelayCommand ShowConcreteCalculatorCommand

        public RelayCommand ShowConcreteCalculatorCommand { get; }
        public bool IsConcreteCalculatorSelected => CurrentViewModel == ConcreteCalculatorViewModel;
        /// <summary>
        /// Also called by OpenProjectFromFile when the opened file holds only calculator data.
        /// </summary>
        public void ShowConcreteCalculator()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("MainViewModel ShowConcreteCalculator");
            CurrentSelectedPageIndex = 16;
            CurrentViewModel = ConcreteCalculatorViewModel;
        }

        #endregion public RelayCommand ShowConcreteCalculatorCommand

        #region public RelayCommand SaveFileAsCommand

        public RelayCommand SaveFileAsCommand { get; }
        /// <summary>
        /// On confirm, the context path is switched to the new file before SaveFile runs, so
        /// SaveFile takes its path branch. Results kept under the previous path are then moved by
        /// ResultFilePathResolver. Cancelling changes nothing and leaves ProjectHasChanged as it
        /// was, which the save-prompt callers check afterwards.
        /// </summary>
        private void SaveFileAs()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = Resources.Strings.ScageFiles + " (*.scg)|*.scg",
            };
            if (saveFileDialog.ShowDialog() == true)
            {
                // The previous path is kept for MigrateResults and may be empty for a project that
                // was never saved.
                string oldPath = _context.ProjectInfos.ProjectFilePath;
                _context.ProjectInfos.ProjectFilePath = saveFileDialog.FileName;
                SaveFile();
                ResultFilePathResolver.MigrateResults(oldPath, saveFileDialog.FileName);
            }
        }
        #endregion public RelayCommand SaveFileAsCommand
        #region public RelayCommand SaveFileCommand

        public RelayCommand SaveFileCommand { get; }
        /// <summary>
        /// With no path it defers to SaveFileAs, which sets a path and calls back in. A confirmed
        /// dialog therefore leads to exactly one write, and a cancelled one to none.
        /// </summary>
        private void SaveFile()
        {
            if (string.IsNullOrEmpty(_context.ProjectInfos.ProjectFilePath))
            {
                SaveFileAs();
            }
            else
            {
                ServiceLocator.Current.GetInstance<ILoggerService>().Info("Save project " + _context.ProjectInfos.ProjectFilePath);

                // The context serialises itself through its serializer proxy to the project path.
                _context.GetSerializerProxy().Serialize<ISerializerProxy<IScageFile>, IScageFile>(_context.ProjectInfos.ProjectFilePath);
                Providers.RecentFileListProvider.UpdateRencentFiles(_context.ProjectInfos.ProjectFilePath);
                if (_context.IsReadOnly)
                {
                    // Saving to a path clears the read-only flag, so later saves write in place
                    // instead of opening Save As.
                    _context.IsReadOnly = false;
                }
                // IdInitialized is cleared on every in-memory case after serialising.
                // OpenProjectFromFile sets ProjectHasChanged from the current case's flag after
                // loading.
                foreach (var userCase in _context.ProjectCaseManager.Cases)
                {
                    userCase.IdInitialized = false;
                }
                // Clearing the flag disables SaveFileCommand through the ProjectHasChanged setter.
                ProjectHasChanged = false;
                OnPropertyChanged(nameof(MainTitle));
            }
        }

        #endregion public RelayCommand SaveFileCommand

        #region public RelayCommand NewFileCommand

        public RelayCommand NewFileCommand { get; }

        /// <summary>
        /// Runs in order: the licence check, then the save prompt, then a reset of temporary
        /// results and a fresh context. InitViewModels must follow CreateNewScageFile, so that
        /// every page holds the new context before ShowCaseManager navigates and refreshes.
        /// </summary>
        private void NewFile()
        {
            ILicenceProvider licenceProvider = ServiceLocator.Current.GetInstance<ILicenceProvider>();
            licenceProvider.LogIn();
            if (!licenceProvider.IsLoggedScage)
            {
                ServiceLocator.Current.GetInstance<ILoggerService>().Info("No licence");
                ServiceLocator.Current.GetInstance<IMessenger>().Send(UserErrorMessage.NoLicenceErrorMessage);
                return;
            }
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("Create new project");

            // Yes saves, No discards the changes and Cancel keeps the current project.
            if (ProjectHasChanged)
            {
                MessageBoxResult result = MessageBox.Show(LocalizationProvider.Get("AskSave"),
                    "Scage", MessageBoxButton.YesNoCancel, MessageBoxImage.Information);

                if (result == MessageBoxResult.Yes)
                {
                    SaveFile();
                    // A Save As cancelled leaves the changes unsaved: the current project stays.
                    if (ProjectHasChanged)
                    {
                        return;
                    }
                }
                else if (result == MessageBoxResult.Cancel)
                {
                    return;
                }
            }
            // Temporary results of the previous project are reset before the new context is built.
            ResultFilePathResolver.ResetTempResults();
            CreateNewScageFile();
            InitViewModels();
            ShowCaseManager();
            // Cleared after ShowCaseManager, so the new project opens as unchanged and the Save
            // command is disabled.
            ProjectHasChanged = false;
            OnPropertyChanged(nameof(CurrentViewModel));

            OnPropertyChanged(nameof(MainTitle));
        }

        /// <summary>
        /// Resolves an IScageFile and seeds its current case with a new Guid id, a localised name
        /// ending in " 1", one phase source, one circular and one rectangular cage element, and the
        /// unit system from the option file. It reads the current case and its project without null
        /// checks.
        /// </summary>
        private void CreateNewScageFile()
        {
            _context = ServiceLocator.Current.GetInstance<IScageFile>();
            _context.ProjectCaseManager.CurrentCase.Id = Guid.NewGuid();
            _context.ProjectCaseManager.CurrentCase.Name = LocalizationProvider.Get("Case") + " 1";
            _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.AddPhaseSource();
            _context.ProjectCaseManager.CurrentCase.ScageProject.CircularCage.AddCageElement(new CircularCageElement(_context.ProjectCaseManager.CurrentCase.ScageProject.CircularCage));
            _context.ProjectCaseManager.CurrentCase.ScageProject.Cage.AddCageElement(new RectangularCageElement(_context.ProjectCaseManager.CurrentCase.ScageProject.Cage));
            IOptionFile optionFile = ServiceLocator.Current.GetInstance<IOptionFile>();
            _context.ProjectInfos.UnitSystem = optionFile.UnitSystem;
        }

        #endregion public RelayCommand NewFileCommand

        #region RelayCommand OpenFileCommand

        public RelayCommand<string> OpenFileCommand { get; }
        /// <summary>
        /// Opens without the licence check or the save prompt that OpenFile uses. It clears
        /// ProjectHasChanged, replacing the value OpenProjectFromFile took from IdInitialized. A
        /// missing file leaves the current project loaded, yet Update and Refresh still run.
        /// </summary>
        public void OpenProjectSilently(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }
            OpenProjectFromFile(filePath);
            ProjectHasChanged = false;
            CurrentViewModel.Update();
            Refresh();
        }

        /// <summary>
        /// Exposes the live context, which changes identity whenever a file is opened or created.
        /// </summary>
        public IScageFile CurrentFile => _context;

        /// <summary>
        /// Checks the licence first, then shows the same save prompt as NewFile. With no path
        /// given, it opens a file dialog that starts in defaultPath when one is set. Cancelling the
        /// dialog keeps the current project.
        /// </summary>
        private void OpenFile(string filePath, string defaultPath = "")
        {
            ILicenceProvider lp = ServiceLocator.Current.GetInstance<ILicenceProvider>();
            // Here LogIn receives the current licence, unlike the parameterless calls elsewhere.
            lp.LogIn(lp.CurrentLicence);
            if (!lp.IsLoggedScage)
            {
                ServiceLocator.Current.GetInstance<IMessenger>().Send(UserErrorMessage.NoLicenceErrorMessage);
                return;
            }
            if (ProjectHasChanged)
            {
                MessageBoxResult result = MessageBox.Show(LocalizationProvider.Get("AskSave"),
                    "Scage", MessageBoxButton.YesNoCancel, MessageBoxImage.Information);

                if (result == MessageBoxResult.Yes)
                {
                    SaveFile();
                    // A Save As cancelled leaves the changes unsaved: the current project stays.
                    if (ProjectHasChanged)
                    {
                        return;
                    }
                }
                else if (result == MessageBoxResult.Cancel)
                {
                    return;
                }
            }

            if (string.IsNullOrEmpty(filePath))
            {
                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    Filter = Resources.Strings.ScageFiles + " (*.scg)|*.scg",
                };
                if (!string.IsNullOrEmpty(defaultPath))
                {
                    openFileDialog.InitialDirectory = defaultPath;
                }
                if (openFileDialog.ShowDialog() == true)
                {
                    filePath = openFileDialog.FileName;
                }
                else
                {
                    return;
                }
            }
            // A path that does not exist is ignored by OpenProjectFromFile, which leaves the
            // current project, but the shown page is still updated and refreshed.
            OpenProjectFromFile(filePath);
            CurrentViewModel.Update();
            Refresh();
        }

        #endregion RelayCommand

        /// <summary>
        /// Resets temporary results, resolves a context, empties its cases and deserialises the
        /// file into it. It then picks the first case, rebuilds the pages and sends an All data
        /// change. Calculator-only files open on the calculator page, and all others open on the
        /// case manager.
        /// </summary>
        private void OpenProjectFromFile(string filePath)
        {
            if (System.IO.File.Exists(filePath))
            {
                ResultFilePathResolver.ResetTempResults();
                ServiceLocator.Current.GetInstance<ILoggerService>().Info("Opening " + filePath);
                _context = ServiceLocator.Current.GetInstance<IScageFile>();
                // Any cases the resolved context already holds are removed before the file is
                // read.
                _context.ProjectCaseManager.Cases.Clear();
                _context.GetSerializerProxy().DeserializeFromFile<ISerializerProxy<IScageFile>, IScageFile>(filePath);

                // The path is set after deserialising, so the title and later saves use the file
                // just opened.
                _context.ProjectInfos.ProjectFilePath = filePath;
                if (_context.ProjectCaseManager.Cases.Count == 0)
                {
                    // A file with no case still gets one, so Cases[0] below cannot be out of
                    // range.
                    _context.ProjectCaseManager.Add(ServiceLocator.Current.GetInstance<IScageCase>());
                }
                _context.ProjectCaseManager.CurrentCase = _context.ProjectCaseManager.Cases[0];
                Providers.RecentFileListProvider.UpdateRencentFiles(filePath);
                InitViewModels();
                // IMessenger.Send delivers synchronously, so OnDatachanged has already flagged
                // everything and set ProjectHasChanged before the assignment at the end of this
                // method replaces it.
                ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.All));

                // Evaluated against the freshly loaded context, after the All message.
                if (OnlyReinforcedConcreteCalculator)
                {
                    ShowConcreteCalculator();
                    _context.ProjectCaseManager.CurrentCase.ScageProject.NeedWallValidation = false;
                }
                else
                {
                    ShowCaseManager();
                    _context.ProjectCaseManager.CurrentCase.ScageProject.NeedWallValidation = true;
                }
                // For preliminary-design projects, the two change flags that the All message just
                // set are cleared again.
                if (_context.ProjectCaseManager.CurrentCase.ScageProject.CalculationParameters.ProjectType == CalcParameters.ProjectType.PreliminaryDesign)
                {
                    _context.ProjectCaseManager.CurrentCase.ScageProject.CircularPreliminaryDesign.PilePreliminaryDesignHasChanged = false;
                    _context.ProjectCaseManager.CurrentCase.ScageProject.CircularPreliminaryDesign.CircularPreliminaryDesignInteractionDiagramHasChanged = false;
                }
                // ProjectHasChanged ends as the current case's IdInitialized value, not the true
                // set by the All message.
                ProjectHasChanged = _context.ProjectCaseManager.CurrentCase.IdInitialized;
                OnPropertyChanged(nameof(MainTitle));
            }
        }

        /// <summary>
        /// True when the file has at most one case, is not preliminary design, and has no phases in
        /// its current case (a null list counts as none), while the calculator holds at least one
        /// circular or other design parameter set. Example: one case, detailed design, zero phases
        /// and two DesignParameters gives true.
        /// </summary>
        public bool OnlyReinforcedConcreteCalculator => _context.ProjectCaseManager.Cases.Count <= 1
            && _context.ProjectCaseManager.CurrentCase.ScageProject.CalculationParameters.ProjectType != CalcParameters.ProjectType.PreliminaryDesign
            && (_context.ProjectCaseManager.CurrentCase?.ScageProject?.Phasage?.Phases == null
                || _context.ProjectCaseManager.CurrentCase.ScageProject.Phasage.Phases.Count == 0)
            && (_context.ReinforcedConcreteCalculator.CircularDesignParameters.Count > 0 || _context.ReinforcedConcreteCalculator.DesignParameters.Count > 0);

        #region public bool CanBeClosed

        /// <summary>
        /// Set only by Close, and read by its caller after Close returns.
        /// </summary>
        public bool CanBeClosed { get; private set; }

        bool _projectHasChanged;

        /// <summary>
        /// The setter always requeries both save commands, so SaveFileCommand's condition is
        /// re-evaluated. MainTitle is not renotified here, so callers raise it themselves.
        /// </summary>
        private bool ProjectHasChanged
        {
            get => _projectHasChanged;
            set
            {
                _projectHasChanged = value;
                SaveFileCommand.NotifyCanExecuteChanged();
                SaveFileAsCommand.NotifyCanExecuteChanged();
                OnPropertyChanged(nameof(ProjectHasChanged));
            }
        }

        /// <summary>
        /// Set by LoadResults and OnLaunchCalculation, and read only through CanPrint together with
        /// the calculator results.
        /// </summary>
        private bool _canPrint;
        /// <summary>
        /// CanBeClosed is false after Cancel, or after Yes when nothing was saved. Answering Yes
        /// saves, which for a project with no file path opens Save As first.
        /// </summary>
        public void Close()
        {
            // Starts as true, so the window may close when there are no unsaved changes or after
            // No.
            CanBeClosed = true;
            if (ProjectHasChanged)
            {
                MessageBoxResult result = MessageBox.Show(LocalizationProvider.Get("AskSave"),
                    "Scage", MessageBoxButton.YesNoCancel, MessageBoxImage.Information);

                if (result == MessageBoxResult.Yes)
                {
                    SaveFile();
                    // A Save As cancelled leaves the changes unsaved: the window stays open.
                    CanBeClosed = !ProjectHasChanged;
                }
                else if (result == MessageBoxResult.Cancel)
                {
                    CanBeClosed = false;
                    return;
                }
            }
        }

        #endregion public bool CanBeClosed

        /// <summary>
        /// The same instance for the life of this view model. InitViewModels clears it and refills
        /// it in Pages() order.
        /// </summary>
        public ObservableCollection<IViewModelBased> ViewModels { get; }

        /// <summary>
        /// The page view models in the order of the bound page list.
        /// </summary>
        private IViewModelBased[] Pages() =>
            [
                Module2EditorViewModel,
                Module2ChecksViewModel,
                Module2UlsChecks,
                Module2ListingViewModel,
                CircularCageListingViewModel,
                PhasesEnvelopesViewModel,
                ProjectViewModel,
                ProjectViewModel.PropertyEditor,

                PhasesEnvelopesSteelDesignViewModel,
                CircularSteelSectionsViewModel,
                PilePreliminaryDesignViewModel,
                InteractionDiagramGeneratorPreliminaryDesignViewModel,
                ConcreteCalculatorViewModel,
                MaterialsViewModel,
                WelcomeViewModel,
                CalculationDetailsViewModel,
                PrintWizardViewModel,
                HelpViewModel,
                AboutViewModel,
            ];

        /// <summary>
        /// Creates a context when none exists and refreshes the cage validator. Then, for each
        /// replaceable page, it disposes the old instance, resolves a new one and gives it
        /// _context. The welcome, help and footer view models are kept. Example: with the materials
        /// page shown at position 13, the new materials page at position 13 becomes current.
        /// </summary>
        private void InitViewModels()
        {
            if (_context == null)
            {
                CreateNewScageFile();
            }
            ILoggerService logger = ServiceLocator.Current.GetInstance<ILoggerService>();
            logger.Info($"Initialize view models: {CurrentViewModel}");

            // Comes after the context check, because the validator reads the current case's cage.
            RefreshCageValidation();

            // The pages are replaced through their property setters; ViewModels and the shown page
            // follow at the end.
            ProjectViewModel?.Dispose();
            ProjectViewModel = ServiceLocator.Current.GetInstance<IProjectViewModel>();
            // The case manager and property editor are children of the project page, and each
            // takes the context separately.
            ProjectViewModel.CaseManagerViewModel.SetDatas(_context);
            ProjectViewModel.PropertyEditor.SetDatas(_context);

            ConcreteCalculatorViewModel?.Dispose();
            // Assigned through the property, which moves the HasResults handler from the disposed
            // calculator to the new one.
            ConcreteCalculatorViewModel = ServiceLocator.Current.GetInstance<IConcreteCalculatorViewModel>();
            ConcreteCalculatorViewModel.SetDatas(_context);

            MaterialsViewModel?.Dispose();
            MaterialsViewModel = ServiceLocator.Current.GetInstance<IMaterialsViewModel>();
            MaterialsViewModel.SetDatas(_context);

            PhasesEnvelopesViewModel?.Dispose();
            PhasesEnvelopesViewModel = ServiceLocator.Current.GetInstance<IPhasesEnvelopesViewModel>();
            PhasesEnvelopesViewModel.SetDatas(_context);

            PhasesEnvelopesSteelDesignViewModel?.Dispose();
            PhasesEnvelopesSteelDesignViewModel = ServiceLocator.Current.GetInstance<ISteelSectionsTabViewModel>();
            PhasesEnvelopesSteelDesignViewModel.SetDatas(_context);

            CircularSteelSectionsViewModel?.Dispose();
            CircularSteelSectionsViewModel = ServiceLocator.Current.GetInstance<ICircularSteelSectionsTabViewModel>();
            CircularSteelSectionsViewModel.SetDatas(_context);

            CalculationDetailsViewModel?.Dispose();
            CalculationDetailsViewModel = ServiceLocator.Current.GetInstance<ICalculationDetailsViewModel>();
            CalculationDetailsViewModel.SetDatas(_context);

            Module2EditorViewModel?.Dispose();
            Module2EditorViewModel = ServiceLocator.Current.GetInstance<IModule2EditorViewModel>();
            Module2EditorViewModel.SetDatas(_context);

            Module2ListingViewModel?.Dispose();
            Module2ListingViewModel = ServiceLocator.Current.GetInstance<IModule2ListingViewModel>();
            Module2ListingViewModel.SetDatas(_context);

            CircularCageListingViewModel?.Dispose();
            CircularCageListingViewModel = ServiceLocator.Current.GetInstance<ICircularCageListingViewModel>();
            CircularCageListingViewModel.SetDatas(_context);

            PilePreliminaryDesignViewModel?.Dispose();
            PilePreliminaryDesignViewModel = ServiceLocator.Current.GetInstance<IPilePreliminaryDesignTabViewModel>();
            PilePreliminaryDesignViewModel.SetDatas(_context);

            InteractionDiagramGeneratorPreliminaryDesignViewModel?.Dispose();
            InteractionDiagramGeneratorPreliminaryDesignViewModel = ServiceLocator.Current.GetInstance<IInteractionDiagramGeneratorPreliminaryDesignTabViewModel>();
            InteractionDiagramGeneratorPreliminaryDesignViewModel.SetDatas(_context);

            Module2UlsChecks?.Dispose();
            Module2UlsChecks = ServiceLocator.Current.GetInstance<IModule2UlsChecksViewModel>();
            Module2UlsChecks.SetDatas(_context);


            Module2ChecksViewModel?.Dispose();
            Module2ChecksViewModel = ServiceLocator.Current.GetInstance<IModule2ChecksViewModel>();
            Module2ChecksViewModel.SetDatas(_context);

            PrintWizardViewModel?.Dispose();
            // The print wizard is replaced as well. ShowPrintWizard still builds its own instance
            // when printing.
            PrintWizardViewModel = ServiceLocator.Current.GetInstance<IPrintWizardViewModel>();
            PrintWizardViewModel.SetDatas(_context);

            AboutViewModel?.Dispose();
            AboutViewModel = ServiceLocator.Current.GetInstance<IAboutViewModel>();
            AboutViewModel.SetDatas(_context);

            // The bound page list holds the new instances, and a shown page that was replaced is
            // shown again through its replacement.
            int shownPage = ViewModels.IndexOf(_currentViewModel);
            ViewModels.Clear();
            foreach (IViewModelBased page in Pages())
            {
                ViewModels.Add(page);
            }
            // The replacement is assigned through CurrentViewModel, so messaging is reconnected
            // and an undo entry is stacked. Kept pages such as welcome or help match themselves
            // and are left alone.
            if (shownPage >= 0 && ViewModels[shownPage] != _currentViewModel)
            {
                CurrentViewModel = ViewModels[shownPage] as IUndoableDataVm<IScageFile>;
            }
        }

        /// <summary>
        /// Only flags the three envelope-related pages; the reload itself is done by those pages.
        /// </summary>
        private void ReloadPhasesEnvelopes()
        {
            CircularSteelSectionsViewModel.ToReload = true;
            PhasesEnvelopesSteelDesignViewModel.ToReload = true;
            PhasesEnvelopesViewModel.ToReload = true;

        }

        /// <summary>
        /// Binds the Save, Print, New and Open application commands and a Ctrl+Shift+S routed
        /// command to the handlers below. Each binding is registered both at class level through
        /// CommandManager and on this instance's CommandBindings.
        /// </summary>
        protected override void InitialiseCommandBindings()
        {
            base.InitialiseCommandBindings();

            RoutedCommand saveAs = new RoutedCommand();
            // Ctrl+Shift+S is attached to the new routed command. Save, Print, New and Open keep
            // the default gestures of WPF's ApplicationCommands.
            saveAs.InputGestures.Add(new KeyGesture(Key.S, ModifierKeys.Control | ModifierKeys.Shift));

            CommandBinding save = new CommandBinding(ApplicationCommands.Save, SaveExecuted);
            CommandBinding saveAsBinding = new CommandBinding(saveAs, SaveAsExecuted);
            CommandBinding print = new CommandBinding(ApplicationCommands.Print, PrintExecuted);
            CommandBinding newCmd = new CommandBinding(ApplicationCommands.New, NewExecuted);
            CommandBinding open = new CommandBinding(ApplicationCommands.Open, OpenExecuted);

            CommandManager.RegisterClassCommandBinding(GetType(), save);
            CommandManager.RegisterClassCommandBinding(GetType(), print);
            CommandManager.RegisterClassCommandBinding(GetType(), saveAsBinding);
            CommandManager.RegisterClassCommandBinding(GetType(), newCmd);
            CommandManager.RegisterClassCommandBinding(GetType(), open);

            CommandBindings.Add(save);
            CommandBindings.Add(print);
            CommandBindings.Add(saveAsBinding);
            CommandBindings.Add(newCmd);
            CommandBindings.Add(open);
        }

        /// <summary>
        /// Routes to NewFileCommand, which runs NewFile with its licence check and save prompt.
        /// </summary>
        protected void NewExecuted (object sender, ExecutedRoutedEventArgs e)
        {
            NewFileCommand.Execute(null);
        }

        protected void SaveAsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            SaveFileAsCommand.Execute(null);
        }

        /// <summary>
        /// Checks CanExecute first, since the routed Print command does not follow the relay
        /// command's enablement. ShowPrintWizard checks again itself.
        /// </summary>
        protected void PrintExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (ShowPrintWizardCommand.CanExecute(null))
            {
                ShowPrintWizardCommand.Execute(null);
            }
        }

        /// <summary>
        /// A null path makes OpenFile show the open dialog.
        /// </summary>
        protected void OpenExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            OpenFileCommand.Execute(null);
        }

        /// <summary>
        /// Goes through SaveFileCommand, whose action chooses Save or Save As from the read-only
        /// flag.
        /// </summary>
        protected void SaveExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            SaveFileCommand.Execute(null);
        }

        #region Message reactions

        /// <summary>
        /// Only Calculator, Help and About are handled; other EnumView values are ignored.
        /// </summary>
        private void OnChangeCurrentViewMessageReceived(ChangeCurrentViewMessage obj)
        {
            switch (obj.ViewModelToShow)
            {
                case EnumView.Calculator:
                    ShowConcreteCalculator();
                    break;
                case EnumView.Help:
                    ShowHelp();
                    break;
                case EnumView.About:
                    ShowAbout();
                    break;
            }
        }

        private void OnNewFileMessageReceived()
        {
            NewFile();
        }

        private void OnOpenFileMessageReceived(OpenFileMessage obj)
        {
            OpenFile(obj.FilePath);
        }

        /// <summary>
        /// The empty path forces the open dialog, which starts in the Exemples folder next to the
        /// executing assembly.
        /// </summary>
        private void OnShowExamplesReceived()
        {
            OpenFile(string.Empty, Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Exemples"));
        }

        /// <summary>
        /// A case switch rebuilds every page against the same context and refreshes.
        /// CurrentCaseName already returns the new case name when this logs.
        /// </summary>
        private void OnCaseChanged()
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("Switch to case: " + CurrentCaseName);
            InitViewModels();
            Refresh();
        }

        /// <summary>
        /// Refreshes the shown page and every tab flag, then stops if a calculation is running.
        /// With automatic calculation on and a project present, a changed cage starts the Module2
        /// calculation, and otherwise a changed selected envelope starts the other one, both with
        /// reload false. Results are then loaded, and the shown page reloads them here only when no
        /// calculation started.
        /// </summary>
        public override void Refresh()
        {
            bool refreshResults = true;
            IOptionFile optionFile = ServiceLocator.Current.GetInstance<IOptionFile>();
            CurrentViewModel.Refresh();
            RaiseAllPropertyChanged();

            if (IsCalculating)
            {
                return;
            }

            bool shouldReload = optionFile.CalculateAutomatically && !IsWelcomeWithoutProject;
            // Cage changes take precedence over envelope changes, so at most one calculation
            // starts per refresh.
            if (shouldReload && CurrentProject.Cage.HasChanged)
            {
                LaunchCalculationModule2(false);
                refreshResults = false;

            }
            else if (shouldReload && CurrentProject.Phasage.SelectedEnvelope != null && CurrentProject.Phasage.SelectedEnvelope.HasChanged)
            {
                LaunchCalculation(false);
                refreshResults = false;
            }

            // Runs even when a calculation was just started, loading whatever results exist at
            // this moment.
            LoadResults();

            if (refreshResults)
            {
                IUndoableDataVm<IScageFile> viewModel = CurrentViewModel;
                if (viewModel is IContainsResultViewModel containsResultVM)
                {
                    // Not awaited, so ReloadResults runs on a thread-pool thread while Refresh
                    // returns.
                    Task.Run(() =>
                    {
                        return containsResultVM.ReloadResults();
                    });
                }
            }
        }

        /// <summary>
        /// Marks the project as changed, then sets change flags by message type. Module1 and
        /// Module1AllCases flag every envelope. Cage flags the cage and marks envelopes with a
        /// phase lacking results for shifted-curve recalculation. Module1AndCage also flags the
        /// selected envelope. All flags everything, and the two preliminary-design types flag their
        /// own part. NoImpact returns before any refresh.
        /// </summary>
        private void OnDatachanged(DataChangedMessage dataChangedMessage)
        {
            ServiceLocator.Current.GetInstance<ILoggerService>().Info("MainViewModel.OnDatachanged (caller " + (dataChangedMessage?.CallerName ?? "unknown") + ")");
            ProjectHasChanged = true;
            OnPropertyChanged(nameof(MainTitle));
            IOptionFile optionFile = ServiceLocator.Current.GetInstance<IOptionFile>();

            switch (dataChangedMessage.DataChangedType)
            {
                case DataChangedType.Module1AllCases:
                    CurrentProject.Phasage.Envelopes.ForEach(x => x.HasChanged = true);
                    break;
                case DataChangedType.All:
                    CurrentProject.Phasage.Envelopes.ForEach(x => x.HasChanged = true);
                    CurrentProject.Cage.HasChanged = true;
                    // Cage-related branches rebuild the cached validator, so EnableCageTabs and
                    // the cage icon see the edit.
                    RefreshCageValidation();
                    CurrentProject.CircularPreliminaryDesign.PilePreliminaryDesignHasChanged = true;
                    CurrentProject.CircularPreliminaryDesign.CircularPreliminaryDesignInteractionDiagramHasChanged = true;
                    break;
                case DataChangedType.Module1:
                    CurrentProject.Phasage.Envelopes.ForEach(x => x.HasChanged = true); break;

                case DataChangedType.Cage:
                    CurrentProject.Cage.HasChanged = true;
                    RefreshCageValidation();
                    CurrentProject.Phasage.Envelopes.ForEach(env =>
                    {
                        // A phase without a PhaseResult makes its envelope need its shifted curves
                        // recomputed. Envelopes whose phases all have results keep their flag as
                        // it was.
                        if (CurrentProject.Phasage.GetPhasesForEnvelope(env).Any(phase => phase.PhaseResult == null))
                        {
                            env.HasChangedShiftedCurves = true;
                        }
                    });
                    break;
                case DataChangedType.Module1AndCage:
                    // Only the selected envelope is marked as changed, while every envelope with a
                    // missing phase result gets the shifted-curve flag.
                    CurrentProject.Phasage.SelectedEnvelope.HasChanged = true;
                    CurrentProject.Cage.HasChanged = true;
                    RefreshCageValidation();
                    CurrentProject.Phasage.Envelopes.ForEach(env =>
                    {
                        if (CurrentProject.Phasage.GetPhasesForEnvelope(env).Any(phase => phase.PhaseResult == null))
                        {
                            env.HasChangedShiftedCurves = true;
                        }
                    });
                    break;
                case DataChangedType.Module1ShiftedCurves:
                    // The envelope flags are set only when an envelope is selected, but then every
                    // envelope is flagged, not only the selected one.
                    if (CurrentProject.Phasage.SelectedEnvelope != null)
                    {
                        CurrentProject.Phasage.Envelopes.ForEach(x => { x.HasChanged = true; x.HasChangedShiftedCurves = true; });
                    }
                    CurrentProject.Cage.HasChanged = true;
                    RefreshCageValidation();
                    // Pages other than the shown one are told to reload later. The shown page is
                    // refreshed below through CurrentViewModel.Refresh.
                    if (CurrentViewModel != PhasesEnvelopesViewModel)
                    {
                        PhasesEnvelopesViewModel.ToReload = true;
                    }
                    if (CurrentViewModel != PhasesEnvelopesSteelDesignViewModel)
                    {
                        PhasesEnvelopesSteelDesignViewModel.ToReload = true;
                        CircularSteelSectionsViewModel.ToReload = true;
                    }
                    break;
                case DataChangedType.PilePreliminaryDesign:

                    CurrentProject.CircularPreliminaryDesign.PilePreliminaryDesignHasChanged = true;
                    break;
                case DataChangedType.CircularPreliminaryDesignInteractionDiagram:

                    CurrentProject.CircularPreliminaryDesign.CircularPreliminaryDesignInteractionDiagramHasChanged = true;
                    break;
                // Returns before the refresh and calculation below, so only the changed flag and
                // the title are updated.
                case DataChangedType.NoImpact:
                    return;
            }

            // The shown page is refreshed first, then every tab flag and icon from the new change
            // flags.
            CurrentViewModel.Refresh();
            RaiseAllPropertyChanged();

            // Module1 and PilePreliminaryDesign changes start the Module 1 calculation.
            // Cage-related and All changes start the Module 2 one. Other types recalculate
            // nothing. As on the calculate command, nothing is calculated with no selected
            // envelope, but for a preliminary-design project, which has none.
            if (optionFile.CalculateAutomatically && !IsWelcomeWithoutProject
                && (CurrentProject.Phasage.SelectedEnvelope != null || CurrentProject.CalculationParameters.ProjectType == CalcParameters.ProjectType.PreliminaryDesign))
            {
                // The reload argument is true only when the selected envelope needs its shifted
                // curves recomputed. With no selected envelope, in a preliminary-design project,
                // it is false.
                if (dataChangedMessage.DataChangedType == DataChangedType.Module1 || dataChangedMessage.DataChangedType == DataChangedType.PilePreliminaryDesign)
                {
                    LaunchCalculation(CurrentProject.Phasage.SelectedEnvelope?.HasChangedShiftedCurves == true);
                }
                else if (dataChangedMessage.DataChangedType == DataChangedType.Module1AllCases || dataChangedMessage.DataChangedType == DataChangedType.Cage || dataChangedMessage.DataChangedType == DataChangedType.Module1AndCage || dataChangedMessage.DataChangedType == DataChangedType.All || dataChangedMessage.DataChangedType == DataChangedType.NoImpact)
                {
                    LaunchCalculationModule2(CurrentProject.Phasage.SelectedEnvelope?.HasChangedShiftedCurves == true);
                }
            }

            {
                // The shown page reloads its results in the background even when a calculation was
                // just started. That calculation reloads it again in its finally block.
                IUndoableDataVm<IScageFile> viewModel = CurrentViewModel;
                if (viewModel is IContainsResultViewModel containsResultVM)
                {
                    Task.Run(() =>
                    {
                        return containsResultVM.ReloadResults();
                    });
                }
            }
        }

        /// <summary>
        /// Printing is blocked while the calculation is dispatched and re-enabled in finally, even
        /// if dispatch throws. With no selected envelope nothing is calculated, but for a
        /// preliminary-design project, which has no envelope.
        /// </summary>
        private void OnLaunchCalculation(LaunchCalculationMessage message)
        {
            CanPrint = false;
            // The selected envelope decides both whether anything is calculated and whether a
            // reload is forced.
            IEnvelope loadsEnvScope = CurrentProject.Phasage.SelectedEnvelope;

            if (loadsEnvScope == null && CurrentProject.CalculationParameters.ProjectType != CalcParameters.ProjectType.PreliminaryDesign)
            {
                CanPrint = true;
                return;
            }

            IList<IPhase> loadsPhases = CurrentProject.Phasage.GetPhasesForEnvelope(loadsEnvScope);
            // Forces a reload when the envelope's shifted curves changed, when any phase lacks a
            // result, or when any phase has a null or empty LoadsSection. Example: three phases
            // that all have results and loads, with unchanged curves, give false.
            bool reload = loadsEnvScope?.HasChangedShiftedCurves == true
                || loadsPhases.Any(p => p.PhaseResult == null)
                || loadsPhases.Any(p => p.LoadsSection == null || p.LoadsSection.Count == 0);

            try
            {
                // Module1 runs LaunchCalculation and All runs LaunchCalculationModule2. Any other
                // CalculationType starts nothing.
                if (message.CalculationType == CalculationType.Module1)
                {
                    LaunchCalculation(reload);
                }
                else if (message.CalculationType == CalculationType.All)
                {
                    LaunchCalculationModule2(reload);
                }
            }
            finally
            {
                // Set back to true as soon as dispatch returns, while the calculation may still be
                // running. IsCalculating keeps the print command disabled until it ends, and
                // LoadResults later sets CanPrint from the loaded results.
                CanPrint = true;
            }
        }

        #region Case Management

        /// <summary>
        /// True only between the constructor's initial ShowWelcome and the next navigation.
        /// MenuVisibility reads it.
        /// </summary>
        private bool _firstTime;

        #endregion Case Management

        #endregion Message reactions
    }
}
