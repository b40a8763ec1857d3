/*
 * Builds the Unity container the tests resolve through and makes it the process-wide service
 * locator. Each call to Install creates a new container and registers a shared test logger. It
 * registers the options and the Excel catalogue providers with one instance per container, and the
 * business interfaces with a new instance on each resolution. It then points ServiceLocator at the
 * container and returns it, so a test can add registrations. Because the locator is global, the
 * assembly attribute below turns off parallel test runs, and a test that calls Install starts from
 * a fresh container.
 */
using CommonServiceLocator;
using Providers.Excel;
using Providers.Module2;
using Providers.Options;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Cases;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Print;
using ScageBusinessLibrary.RectangularCage;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using SydeNo.Logging;
using Unity;
using Unity.Lifetime;
using Unity.ServiceLocation;

// Tests of several parts set the process-wide service locator, so they must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.Providers;

/// <summary>
/// The registrations of 002's Bootstrap that the project, catalogue and calculation code of 004
/// resolve, in a Unity container behind the service locator.
/// </summary>
public static class ProvidersLocator
{
    /// <summary>
    /// The logger is a static property, so every container registers this same instance and it
    /// lives longer than any one container.
    /// </summary>
    public static Tests.SydeNo.TestLocator Logger { get; } = new();

    public static IUnityContainer Install()
    {
        // Each call makes a new container, so types one test adds, such as the circular result
        // types, do not carry over into the next test.
        var container = new UnityContainer();
        container.RegisterInstance<ILoggerService>(Logger);
        // ContainerControlledLifetimeManager keeps one instance per container, so every resolution
        // within a test gets the same options object and the same catalogue provider objects.
        container.RegisterType<IOptionFile, ScageOptions>(new ContainerControlledLifetimeManager());
        container.RegisterType<IBarTypeProvider, ExcelBarTypeProvider>(new ContainerControlledLifetimeManager());
        container.RegisterType<ICrossTieFoldingProvider, ExcelCrossTieFoldingProvider>(new ContainerControlledLifetimeManager());
        container.RegisterType<IHoopFoldingProvider, ExcelHoopFoldingProvider>(new ContainerControlledLifetimeManager());
        container.RegisterType<IStirrupFoldingProvider, ExcelStirrupFoldingProvider>(new ContainerControlledLifetimeManager());
        container.RegisterType<IRingFoldingProvider, ExcelRingFoldingProvider>(new ContainerControlledLifetimeManager());
        // From here on no lifetime manager is given, so Unity builds a new object on each
        // resolution. The tests rely on this when they resolve a second IScageFile to read a saved
        // project into.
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
        container.RegisterType<IScageProject, ScageProject>();
        container.RegisterType<IScageCase, ScageCase>();
        container.RegisterType<ICaseManager, CaseManager>();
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
        container.RegisterType<IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters, InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters>();
        container.RegisterType<ICircularTorsorPreliminaryDesign, CircularTorsorPreliminaryDesign>();
        container.RegisterType<IDiameter, Diameter>();
        container.RegisterType<ICircularCageResults, CircularCageResults>();
        container.RegisterType<IPhaseResult, PhaseResult>();
        // The provider is a delegate, so each ServiceLocator.Current call gets a
        // UnityServiceLocator over this container, and a later Install replaces it with one over
        // the new container.
        ServiceLocator.SetLocatorProvider(() => new UnityServiceLocator(container));
        // Registrations a test adds to the returned container are seen by the locator too, because
        // it wraps the same container.
        return container;
    }
}
