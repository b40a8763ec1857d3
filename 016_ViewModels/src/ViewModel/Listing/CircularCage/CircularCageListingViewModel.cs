/*
 * Builds the listing for the current case's circular cage: one listing per cage element, a bar
 * total synthesis, a cage synthesis and an elevation drawing. Update rebuilds all of them and then
 * raises change notifications. The project and unit system are read through the context on each
 * access, so when the case or unit system changes, Update must run again for the listing to
 * follow. The unit labels wrap the formatter's unit in square brackets.
 */
using CommonServiceLocator;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using System.Collections.ObjectModel;
using Unity;
using ScageBusinessLibrary.CircularCage;
using Providers.DataFormater;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.ViewModels;
namespace ViewModels.ViewModel.Listing.CircularCage;

public class CircularCageListingViewModel : UndoableDataVm<IScageFile>, ICircularCageListingViewModel
{
    private IProjectInfos Infos => _context.ProjectInfos;
    private IScageProject Project => _context.ProjectCaseManager.CurrentCase.ScageProject;

    public ObservableCollection<IElementListingViewModel> ElementListingItems { get; } =
        new ObservableCollection<IElementListingViewModel>();

    [InjectionConstructor]
    public CircularCageListingViewModel(IScageFile scageFile)
        : base(scageFile)
    {
    }

    public override void Update()
    {
        base.Update();
        // Clearing first keeps repeated updates from duplicating element listings.
        ElementListingItems.Clear();
        Project.CircularCage.CageElementItems.ForEach(n =>
        {

            ElementListingItems.Add(new CircularElementListingViewModel(n,Infos.UnitSystem));
        });

        // Both syntheses are rebuilt as new objects, so bindings pick them up through the
        // notifications below.
        BarTotalSynthesis = new CircularBarTotalSynthesis(Project.CircularCage, Infos.UnitSystem);
        CageSynthesis = new CageSynthesis(Project.CircularCage, Infos);
        RefreshElevationDrawing();


        OnPropertyChanged(nameof(ElementListingItems));
        OnPropertyChanged(nameof(MillimeterLengthUnit));
        OnPropertyChanged(nameof(MassUnit));
        OnPropertyChanged(nameof(BarTotalSynthesis));
        OnPropertyChanged(nameof(CageSynthesis));
    }

    public ICageSynthesis CageSynthesis { get; private set; }

    public string MillimeterLengthUnit =>
        $"[{MilimeterLengthDataFormater.GetUnit(Infos.UnitSystem)}]";

    public string MeterLengthUnit =>
        $"[{MeterLengthDataFormater.GetUnit(Infos.UnitSystem)}]";

    public string MassUnit =>
        $"[{KilogramMassDataFormater.GetUnit(Infos.UnitSystem)}]";

    public IBarTotalSynthesis BarTotalSynthesis { get; private set; }

    public IDrawingService<ICircularCage, IScageProject> ElevationDrawingService { get; set;  }
    
    /// <summary>
    /// A new drawing service is resolved on each call. YScale is the cage height in meters plus 2,
    /// so a 10 m cage gives 12, with a 5% margin. XScale is NaN.
    /// </summary>
    private void RefreshElevationDrawing()
    {
        var scalingParameters = new ScalingParameters()
        {
            XScale = double.NaN,
            YScale = Project.CircularCage.GetHeight().Meters + 2,
            ScalingMargin = .05
        };
        ElevationDrawingService = ServiceLocator.Current.GetInstance<IDrawingService<ICircularCage, IScageProject>>();

        ElevationDrawingService
            .SetModel(Project.CircularCage, Project, scalingParameters, Infos);
        OnPropertyChanged(nameof(ElevationDrawingService));
    }
}
