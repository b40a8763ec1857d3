/*
 * Builds the application's dependency-injection container with Unity and makes it available
 * through the CommonServiceLocator static facade. BootstrapInitialize maps each interface to one
 * implementation. Services such as logging, messaging, options, licensing and the Excel-backed
 * providers get one shared instance through ContainerControlledLifetimeManager, while business
 * objects and view models use Unity's default of a new instance per resolution. The forTesting
 * flag swaps in a design-time logger and a fake licence provider. Some drawing services and graph
 * view models are registered under names and must be resolved with that name. BootstrapInitialize
 * must run before MainViewModel or any ServiceLocator.Current lookup, because the locator provider
 * is only set on its last line.
 */
using CommunityToolkit.Mvvm.Messaging;
using CommonServiceLocator;
using SydeNo.Logging;
using SydeNo.Services;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Unity.ServiceLocation;
using ViewModels.Shared;
using ViewModels.ViewModel;
using ViewModels.ViewModel.About;
using ViewModels.ViewModel.Calculator;
using ViewModels.ViewModel.Calculator.Circular;
using ViewModels.ViewModel.Calculator.Rectangular;
using ViewModels.ViewModel.CalculationDetails;
using ViewModels.ViewModel.CircularCage;
using ViewModels.ViewModel.Materials;
using ViewModels.ViewModel.Project;
using ViewModels.ViewModel.PhasesEnvelopes;
using ViewModels.ViewModel.Print;
using ViewModels.ViewModel.Properties;
using ViewModels.ViewModel.Cage;
using ViewModels.ViewModel.SlsChecks;
using ViewModels.ViewModel.UlsChecks;
using ViewModels.ViewModel.Listing.CircularCage;
using ViewModels.ViewModel.Listing.RectangularCage;
using ViewModels.ViewModel.CircularSteelSections;
using ViewModels.ViewModel.SteelSectionsViewModel;
using System;
using ViewModels.ViewModel.Results;
using ViewModels.ViewModel.Home;
using ViewModels.ViewModel.CircularPreliminaryDesign;
using ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;
using ViewModels.ViewModel.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Print;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using Providers.Options;
using Providers.Calculation;
using Providers.DrawingService;
using Providers.DrawingService.ElevationView;
using Providers.Excel;
using Providers.Files.Validation;
using Providers.Licensing;
using Providers.Module2;

using ViewModels.Workflow;
using UnitsNet;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.Licence;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.Message;
using ViewModels.Other;

namespace Bootstrap;

/// <summary>
/// Keeps no state of its own: the container exists only inside BootstrapInitialize and can be
/// reached afterwards only through ServiceLocator.Current.
/// </summary>
public static class Bootstrap
{
    /// <summary>
    /// Resolves through the global locator on every read. IMainViewModel has no lifetime manager,
    /// so each access builds a new MainViewModel with its dependencies, and callers that need one
    /// shared instance should read it once and keep the reference. Reading it before
    /// BootstrapInitialize has set the locator provider fails inside CommonServiceLocator.
    /// </summary>
    public static IMainViewModel MainViewModel => ServiceLocator.Current.GetInstance<IMainViewModel>();

    /// <summary>
    /// Bootstrap classes for dependency injection
    /// </summary>
    public static void BootstrapInitialize(bool forTesting)
    {
        // Each call creates a fresh container, so calling BootstrapInitialize twice yields a
        // second, independent set of singletons, and the locator then points at the second one.
        var container = new UnityContainer();

        // Test runs get a design logger instead of the one built with the "scage" argument, so the
        // production logger is never created in that mode.
        if (forTesting)
        {
            container.RegisterType<ILoggerService, DesignLoggerService>(new ContainerControlledLifetimeManager());
        }
        else
        {
            // InjectionConstructor makes Unity call the LoggerService constructor that takes one
            // string and pass "scage" to it, instead of choosing a constructor itself and
            // resolving its parameters. The container-controlled lifetime keeps a single logger
            // for the life of the container.
            container.RegisterType<ILoggerService, LoggerService>(new ContainerControlledLifetimeManager(), new InjectionConstructor("scage"));
        }

        //Services
        container.RegisterType<ITempFileService, TempFileService>(new ContainerControlledLifetimeManager());
        // Registered as singletons, so every consumer resolved from this container receives the
        // same instance, and any state the instance keeps is shared between them.
        container.RegisterType<IScientificReferentialService, ScientificReferentialService>(new ContainerControlledLifetimeManager());
        container.RegisterType<IScageCalculationProvider, ScageCalculationProvider>(new ContainerControlledLifetimeManager());

        // Same switch as the logger: tests get FakeLicenceProvider, so licence lookups go through
        // the fake rather than LicenceProvider.
        if (forTesting == true)
        {
            container.RegisterType<ILicenceProvider, FakeLicenceProvider>(new ContainerControlledLifetimeManager());
        }
        else
        {
            container.RegisterType<ILicenceProvider, LicenceProvider>(new ContainerControlledLifetimeManager());
        }

       
        // One shared StrongReferenceMessenger means every object that resolves IMessenger sends
        // and receives on the same messenger. It holds recipients by strong reference, so a
        // registered recipient stays alive until it is unregistered.
        container.RegisterType<IMessenger, StrongReferenceMessenger>(new ContainerControlledLifetimeManager());
        container.RegisterType<IMessageService, WpfMessageService>(new ContainerControlledLifetimeManager());
        // A single workflow service instance is injected into every consumer, so any workflow
        // state it keeps is seen by all of them.
        container.RegisterType<IProjectWorkflowService, ProjectWorkflowService>(new ContainerControlledLifetimeManager());

        // One ScageOptions instance backs IOptionFile, so a change made through one consumer's
        // reference is visible to every other consumer.
        container.RegisterType<IOptionFile, ScageOptions>(new ContainerControlledLifetimeManager());
        // This bar-type provider and the four folding providers below are singletons, so any data
        // they hold is kept once for the container's lifetime rather than once per resolution.
        container.RegisterType<IBarTypeProvider, ExcelBarTypeProvider>(new ContainerControlledLifetimeManager());

        container.RegisterType<ICrossTieFoldingProvider, ExcelCrossTieFoldingProvider>(new ContainerControlledLifetimeManager());
        container.RegisterType<IHoopFoldingProvider, ExcelHoopFoldingProvider>(new ContainerControlledLifetimeManager());
        container.RegisterType<IStirrupFoldingProvider, ExcelStirrupFoldingProvider>(new ContainerControlledLifetimeManager());
        container.RegisterType<IRingFoldingProvider, ExcelRingFoldingProvider>(new ContainerControlledLifetimeManager());

        // Unlike the Excel providers above, these two have no lifetime manager, so Unity creates a
        // new instance each time one is resolved or injected.
        container.RegisterType<IExcelPreliminaryDesignTorsorProvider, ExcelPreliminaryDesignTorsorProvider>();
        container.RegisterType<IExcelPreliminaryDesignSynthesisTableProvider, ExcelPreliminaryDesignSynthesisTableProvider>();

        // These rectangular drawing services are keyed by the ToString of an EnumSectionZone
        // member. A consumer must resolve IDrawingService with the matching generic arguments and
        // that name, for example EnumSectionZone.CurrentElement.ToString() for the cage element
        // service. Resolving one of these interfaces without the name finds no default
        // registration.
        container.RegisterType<IDrawingService<IRectangularCageElement, IScageProject>, CurrentElementScageDrawingService>(EnumSectionZone.CurrentElement.ToString());
        container.RegisterType<IDrawingService<IRectangularTransversalZone, IScageProject>, CurrentRectangularTransversalZoneScageDrawingService>(EnumSectionZone.CurrentTransversalZone.ToString());
        container.RegisterType<IDrawingService<IRectangularLongitudinalBar, IScageProject>, CurrentRectangularLongitudinalBarScageDrawingService>(EnumSectionZone.CurrentLongitudinalBar.ToString());
        // The input type pairs a rectangular cage with a UnitsNet Length, and the registration is
        // keyed by EnumSectionZone.PersonnalizedLevel.ToString().
        container.RegisterType<IDrawingService<Tuple<IRectangularCage, Length>, IScageProject>, PersonnalizedLevelScageDrawingService>(EnumSectionZone.PersonnalizedLevel.ToString());
        // The two elevation-view services carry no name, so they are the default registrations and
        // are resolved by type alone.
        container.RegisterType<IDrawingService<IRectangularCage, IScageProject>, ElevationViewDrawingService>();
        container.RegisterType<IDrawingService<ICircularCage, IScageProject>, CircularElevationViewDrawingService>();

        //ModuleView
        container.RegisterType<IGraphWithTableViewModel, GraphWithTableViewModel>();
        // PhasesEnvelopesViewModel takes one graph per internal effort, each under its own name.
        container.RegisterType<IGraphWithTableViewModel, GraphWithTableViewModel>(UnityNames.GraphWithTableBendingMomentsGraphType);
        container.RegisterType<IGraphWithTableViewModel, GraphWithTableViewModel>(UnityNames.GraphWithTableBendingMomentsXGraphType);
        container.RegisterType<IGraphWithTableViewModel, GraphWithTableViewModel>(UnityNames.GraphWithTableBendingMomentsYGraphType);
        container.RegisterType<IGraphWithTableViewModel, GraphWithTableViewModel>(UnityNames.GraphWithTableShearForcesGraphType);
        container.RegisterType<IGraphWithTableViewModel, GraphWithTableViewModel>(UnityNames.GraphWithTableShearForcesXGraphType);
        container.RegisterType<IGraphWithTableViewModel, GraphWithTableViewModel>(UnityNames.GraphWithTableShearForcesYGraphType);
        container.RegisterType<IGraphWithTableViewModel, GraphWithTableViewModel>(UnityNames.GraphWithTableAxialForcesGraphType);

        //Business Library
        container.RegisterType<IEnvelope, Envelope>();
        container.RegisterType<IPhase, Phase>();
        container.RegisterType<IPhaseSource, PhaseSource>();
        container.RegisterType<ISteelPositions, SteelPositions>();
        container.RegisterType<ISteel, Steel>();
        container.RegisterType<IConcrete, Concrete>();
        container.RegisterType<IConcreteDesignParameters, ConcreteDesignParameters>();
        container.RegisterType<IWallMaterial, WallMaterial>();
        container.RegisterType<ITorsor, Torsor>();
        container.RegisterType<ILoadsSection, LoadsSection>();
        container.RegisterType<ICircularLoadsSection, CircularLoadsSection>();
        container.RegisterType<ICircularTorsor, CircularTorsor>();
        container.RegisterType<ISigmaSlsZone, SigmaSlsZone>();
        container.RegisterType<ILoadsSectionResults, LoadsSectionResults>();
        container.RegisterType<ICircularLoadSectionResult, CircularLoadSectionResult>();
        container.RegisterType<ICircularPreliminaryDesignPileAnalysisResults, CircularPreliminaryDesignPileAnalysisResults>();
        container.RegisterType<ICrackOpeningInputParameters, CrackOpeningInputParameters>();
        container.RegisterType<ISectionCalculationParameters, SectionCalculationParameters>();
        container.RegisterType<ICircularDesignParameters, CircularDesignParameters>();
        container.RegisterType<IRectangularSectionGeometry, RectangularSectionGeometry>();
        container.RegisterType<ITSectionGeometry, TSectionGeometry>();
        container.RegisterType<ICircularSectionGeometry, CircularSectionGeometry>();
        container.RegisterType<ICalculationParameters, CalculationParameters>();
        container.RegisterType<IReinforcedConcreteCalculator, ReinforcedConcreteCalculator>();
        container.RegisterType<IPhasage, Phasage>();
        container.RegisterType<IProjectInfos, ProjectInfos>();
        // A new ScageProject is created per resolution, so code that needs the project another
        // object already holds must be given that instance; resolving IScageProject again returns
        // a different object.
        container.RegisterType<IScageProject, ScageProject>();
        container.RegisterType<IScageCase, ScageCase>();
        container.RegisterType<ICaseManager, CaseManager>();
        container.RegisterType<IPhasage, Phasage>();
        container.RegisterType<IScageFile, ScageFile>();
        container.RegisterType<IPrintParameters, PrintParameters>();
        container.RegisterType<IRectangularPrintParameters, RectangularPrintParameters>();
        container.RegisterType<ICircularPrintParameters, CircularPrintParameters>();
        container.RegisterType<ICircularPreliminaryDesignPrintParameters, CircularPreliminaryDesignPrintParameters>();
        container.RegisterType<ISheetPilePrintParameters, SheetPilePrintParameters>();
        container.RegisterType<IBarGroupPosition, BarGroupPosition>();
        container.RegisterType<IRectangularCage, RectangularCage>();
        container.RegisterType<IRectangularCageElement, RectangularCageElement>();
        container.RegisterType<ICircularCage, CircularCage>();
        container.RegisterType<ICircularCageElement, CircularCageElement>();
        container.RegisterType<ICircularTransversalZone, CircularTransversalZone>();
        container.RegisterType<ICircularLongitudinalBar, CircularLongitudinalBar>();
        container.RegisterType<ICircularLongitudinalBarWizard, CircularLongitudinalBarWizard>();
        container.RegisterType<ICircularPreliminaryDesign, CircularPreliminaryDesign>();
        container.RegisterType<ICircularPreliminaryDesignResearchParameters, CircularPreliminaryDesignResearchParameters>();
        // The preliminary-design search and result view models are registered here alongside the
        // business types and, like them, give a new instance on each resolution.
        container.RegisterType<IPilePreliminaryDesignSearchParametersViewModel, PilePreliminaryDesignSearchParametersViewModel>();
        container.RegisterType<IPilePreliminaryDesignResultViewModel, PilePreliminaryDesignResultViewModel>();
        container.RegisterType<IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters, InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters>();
        container.RegisterType<IInteractionDiagramGeneratorPreliminaryDesignSearchParametersViewModel, InteractionDiagramGeneratorPreliminaryDesignSearchParametersViewModel>();
        container.RegisterType<IInteractionDiagramGeneratorPreliminaryDesignResultViewModel, InteractionDiagramGeneratorPreliminaryDesignResultViewModel>();
        container.RegisterType<ICircularTorsorPreliminaryDesign, CircularTorsorPreliminaryDesign>();
        container.RegisterType<IDiameter, Diameter>();

        //ViewModel
        container.RegisterType<IRectangularAsideDrawRenderer, RectangularAsideDrawRenderer>();
        container.RegisterType<ISectionTAsideDrawRenderer, SectionTAsideDrawRenderer>();
        container.RegisterType<IConcreteCalcDetailedResultsViewModel, ConcreteCalcDetailedResultsViewModel>();
        container.RegisterType<IPartialFactorCalculatorViewModel, PartialFactorCalculatorViewModel>();
        container.RegisterType<IPartialFactorMaterialsViewModel, PartialFactorMaterialsViewModel>();
        container.RegisterType<IAboutViewModel, AboutViewModel>();
        container.RegisterType<ICalculatorRectangularDesignViewModel, CalculatorRectangularDesignViewModel>();
        container.RegisterType<ICalculatorTSectionDesignViewModel, CalculatorTSectionDesignViewModel>();
        container.RegisterType<ICalculatorCircularDesignViewModel, CalculatorCircularDesignViewModel>();
        container.RegisterType<ICalculationDetailsDesignViewModel, CalculationDetailsDesignViewModel>();
        container.RegisterType<IGeometryEditorCalculatorViewModel, GeometryEditorCalculatorViewModel>();
        container.RegisterType<IConcreteEditorMaterialsViewModel, ConcreteEditorMaterialsViewModel>();
        container.RegisterType<IConcreteEditorCalculatorViewModel, ConcreteEditorCalculatorViewModel>();
        container.RegisterType<IStandardAnnexCalculatorViewModel, StandardAnnexCalculatorViewModel>();
        container.RegisterType<IStandardAnnexMaterialsViewModel, StandardAnnexMaterialsViewModel>();
        container.RegisterType<ISteelEditorMaterialsViewModel, SteelEditorMaterialsViewModel>();
        container.RegisterType<ISteelEditorCalculatorViewModel, SteelEditorCalculatorViewModel>();
        container.RegisterType<IEnvelopeSelectionHandlerViewModel, EnvelopeSelectionHandlerViewModel>();
        container.RegisterType<ICircularSteelSectionsTabViewModel, CircularSteelSectionsTabViewModel>();
        container.RegisterType<ICircularCageEditorViewModel, CircularCageEditorViewModel>();
        container.RegisterType<IPilePreliminaryDesignTabViewModel, PilePreliminaryDesignTabViewModel>();
        container.RegisterType<IInteractionDiagramGeneratorPreliminaryDesignTabViewModel, InteractionDiagramGeneratorPreliminaryDesignTabViewModel>();
        container.RegisterType<IPhasesViewModel, PhasesViewModel>();
        container.RegisterType<IPhasageParametersViewModel, PhasageParametersViewModel>();
        container.RegisterType<IPhaseSourceCreationWizardViewModel, PhaseSourceCreationWizardViewModel>();
        container.RegisterType<IPhasesEnvelopesViewModel, PhasesEnvelopesViewModel>();
        container.RegisterType<ISteelSectionsTabViewModel, SteelSectionsTabViewModel>();
        container.RegisterType<IPropertiesEditorViewModel, PropertiesEditorViewModel>();
        container.RegisterType<IMaterialsViewModel, MaterialsViewModel>();
        container.RegisterType<IStressesCurvesViewModel, StressesCurvesViewModel>();
        container.RegisterType<IRectangularCalculatorDesignGraphCardViewModel, RectangularCalculatorDesignGraphCardViewModel>();
        container.RegisterType<ISectionTCalculatorDesignGraphCardViewModel, SectionTCalculatorDesignGraphCardViewModel>();
        container.RegisterType<ICalculationDetailsDesignGraphCardViewModel, CalculationDetailsDesignGraphCardViewModel>();
        container.RegisterType<IConcreteCalculatorViewModel, ConcreteCalculatorViewModel>();
        container.RegisterType<IFooterViewModel, FooterViewModel>();
        container.RegisterType<ICaseManagerViewModel, CaseManagerViewModel>();
        container.RegisterType<ICalculationDetailsViewModel, CalculationDetailsViewModel>();
        container.RegisterType<IPrintWizardViewModel, PrintWizardViewModel>();
        container.RegisterType<IProjectViewModel, ProjectViewModel>();

        container.RegisterType<IWelcomeViewModel, WelcomeViewModel>();
        container.RegisterType<IKeysLicencesInformationWizardViewModel, KeysLicencesInformationWizardViewModel>();
        container.RegisterType<IHelpViewModel, HelpViewModel>();
        container.RegisterType<ICageResultViewModel, CageResultViewModel>();
        container.RegisterType<ICageElementEditorViewModel, CageElementEditorViewModel>();
        container.RegisterType<ICageEditorViewModel, CageEditorViewModel>();
        container.RegisterType<ICageChecksViewModel, CageChecksViewModel>();
        container.RegisterType<ICageUlsChecksViewModel, CageUlsChecksViewModel>();
        container.RegisterType<IUlsEnvelopesSelectionHandlerViewModel, UlsEnvelopesSelectionHandlerViewModel>();
        container.RegisterType<ISlsEnvelopesSelectionHandlerViewModel, SlsEnvelopesSelectionHandlerViewModel>();
        container.RegisterType<IModule2EditorViewModel, Module2EditorViewModel>();
        container.RegisterType<IModule2ChecksViewModel, Module2ChecksViewModel>();
        container.RegisterType<IModule2UlsChecksViewModel, Module2UlsChecksViewModel>();
        container.RegisterType<IModule2ListingViewModel, Module2ListingViewModel>();
        container.RegisterType<ICircularCageListingViewModel, CircularCageListingViewModel>();
        // Resolved through the MainViewModel property. With no lifetime manager, each resolution
        // also rebuilds every transient dependency in its constructor chain.
        container.RegisterType<IMainViewModel, MainViewModel>();

        // The result types below are transient, so each resolution gives a separate result object
        // that no other consumer shares.
        container.RegisterType<ICircularCageResults, CircularCageResults>();
        container.RegisterType<IPhaseResult, PhaseResult>();
        // Resolved by the result-file serializers (004) when results are read back.
        container.RegisterType<ISectionValidityDomain, SectionValidityDomain>();
        container.RegisterType<IResistantResultantTorsor, ResistantResultantTorsor>();
        container.RegisterType<IInteractionDiagramSegment, InteractionDiagramSegment>();
        container.RegisterType<ICircularResultsUls, CircularResultsUls>();
        container.RegisterType<ICircularResultsSls, CircularResultsSls>();

        // Wraps the container, so lookups through CommonServiceLocator follow the lifetimes and
        // names registered above.
        var locator = new UnityServiceLocator(container);
        // The provider lambda returns the same captured locator on every call, so
        // ServiceLocator.Current yields this container until BootstrapInitialize runs again. This
        // is the last step because the locator is the only reference to the container that
        // outlives the method, and it offers no way to add registrations.
        ServiceLocator.SetLocatorProvider(() => locator);
    }
}
