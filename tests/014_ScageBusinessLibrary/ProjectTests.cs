/*
 * Maps each business-library interface to its class in a Unity container, resolves a new file and
 * checks its starting case. It then checks the load multiplicator for each work width and the
 * default SLS zone an envelope gets. RegisterType without a lifetime manager gives a new instance
 * on each resolve. Unity builds constructor arguments through these mappings, so any interface a
 * constructor needs must be registered or Resolve throws.
 */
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
using ScageBusinessLibrary.Wall;
using Unity;
using UnitsNet;

namespace Tests.ScageBusinessLibrary;

public class ProjectTests
{
    [Fact]
    public void NewFile_ResolvesThroughUnity_OneCaseWhoseCagesStandOnTheProjectSection()
    {
        // The business-library registrations of 002 Bootstrap.
        var container = new UnityContainer();
        container.RegisterType<IPhase, Phase>();
        container.RegisterType<ISteel, Steel>();
        container.RegisterType<IConcrete, Concrete>();
        container.RegisterType<IWallMaterial, WallMaterial>();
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
        // Not registered in 002 Bootstrap, which PrintParameters needs.
        container.RegisterType<ISheetPilePrintParameters, SheetPilePrintParameters>();
        container.RegisterType<ICircularPreliminaryDesign, CircularPreliminaryDesign>();
        container.RegisterType<ICircularPreliminaryDesignResearchParameters, CircularPreliminaryDesignResearchParameters>();
        container.RegisterType<IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters, InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters>();

        // Resolving the file builds its whole graph through constructor injection: case manager,
        // case, project, parameters, materials and print parameters.
        var file = container.Resolve<IScageFile>();

        var project = Assert.Single(file.ProjectCaseManager.Cases).ScageProject;
        // The circular cage holds the very section object of the calculation parameters, so a
        // diameter edited on the section reaches the cage.
        Assert.Same(project.CalculationParameters.CircularSectionGeometry, project.CircularCage.WallGeom);
        Assert.False(project.HasPhases);

        // Loads are per metre: worked on the cage width, they are multiplied by it.
        project.CalculationParameters.RectangularSectionGeometry.Width = Length.FromMeters(2.4);
        // With the default Cage work width, the multiplicator is the section width, 2.4 m, and the
        // out flag says it was used. With UnitLength it becomes 1 m and the flag is false.
        Assert.Equal(2.4, project.GetMultiplicator(new PhaseSource(), out var used).Meters);
        Assert.True(used);
        project.WorkWidth = EnumWorkWidth.UnitLength;
        Assert.Equal(1, project.GetMultiplicator(new PhaseSource(), out used).Meters);
        Assert.False(used);

        // An envelope without SLS limits gets one zone at the top of its phases.
        var envelope = new Envelope();
        // The phase has load sections at −1 m and −8 m; the highest level, −1 m, is where the
        // default zone must start.
        var phase = new Phase { RefEnvelope = envelope };
        phase.LoadsSection.Add(new LoadsSection { Level = Length.FromMeters(-1) });
        phase.LoadsSection.Add(new LoadsSection { Level = Length.FromMeters(-8) });
        project.Phasage.AddPhase(phase);
        project.AddSlsSigmaLineWithDefaultValue(envelope);
        var zone = Assert.Single(envelope.SigmaSlsZones);
        Assert.Equal(-1, zone.Level.Meters);
        // The default SLS stress is 0.8 fyk; with the default steel's 500 MPa that is 400 MPa. The
        // crack width limit is 0.3 mm.
        Assert.Equal(0.8 * project.WallMaterial.Steel.Fyk.Megapascals, zone.SigmaSlsLeft.Megapascals, 9);
        Assert.Equal(0.3, zone.WkMax.Millimeters, 9);
    }
}
