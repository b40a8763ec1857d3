/*
 * View model for the rectangular cage listing screen. It owns a cage result view model and a
 * section drawings view model, and forwards messaging, data, refresh and dispose calls to both
 * after the base class handles them. Update rebuilds all derived content from the current case's
 * cage: one element listing per cage element, the per-bar-type totals and the cage summary. It
 * then raises change notifications so bound views re-read them. Graphical click messages add the
 * clicked level to the section drawings.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using Providers.DataFormater;
using ScageBusinessLibrary;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Unity;
using ViewModels.Messages;
using ViewModels.ViewModel.Cage;
using ViewModels.ViewModel.Shared;
using SydeNo.ViewModels;

namespace ViewModels.ViewModel.Listing.RectangularCage;

public class Module2ListingViewModel : UndoableDataVm<IScageFile>, IModule2ListingViewModel
{
    /// <summary>
    /// Both are read through the context on every access, so they follow whichever case is current.
    /// </summary>
    private ScageBusinessLibrary.Options.IProjectInfos Infos => _context.ProjectInfos;
    private IScageProject Project => _context.ProjectCaseManager.CurrentCase.ScageProject;

    public ObservableCollection<IRectangularElementListingViewModel> ElementListingItems { get; } = new();

    [InjectionConstructor]
    public Module2ListingViewModel(ICageResultViewModel cageResultViewModel, IScageFile scageFile)
        : base(scageFile)
    {
        CageResultViewModel = cageResultViewModel;
        // Built from the same file passed to the base class.
        SectionDrawings=new SectionDrawingsViewModel(scageFile);
    }

    public ICageResultViewModel CageResultViewModel { get; }
    public ISectionDrawingsViewModel SectionDrawings { get; }

    public override void ConnectMessaging()
    {
        base.ConnectMessaging();
        CageResultViewModel.ConnectMessaging();
        SectionDrawings.ConnectMessaging();

        // The handler works through r, the recipient, rather than capturing this.
        ServiceLocator.Current.GetInstance<IMessenger>()
            .Register<Module2ListingViewModel, GraphicalClickMessage>(this, (r, m) =>
            {
                r.SectionDrawings.AddLevel(m.Level);
            });
    }

    public override void DisconnectMessaging()
    {
        base.DisconnectMessaging();
        CageResultViewModel.DisconnectMessaging();
        SectionDrawings.DisconnectMessaging();
    }

    public override void SetDatas(IScageFile scageFile)
    {
        base.SetDatas(scageFile);
        CageResultViewModel.SetDatas(scageFile);
        SectionDrawings.SetDatas(scageFile);
    }

    public override void Update()
    {
        base.Update();
        // Cleared first so repeated Update calls replace the rows rather than appending to them.
        ElementListingItems.Clear();
        Project.Cage.CageElementItems.ForEach(n =>
            ElementListingItems.Add(new RectangularElementListingViewModel(n, Infos.UnitSystem)));

        // Both are replaced with new objects because the totals are computed once, in their
        // constructor, from the cage as it is now.
        BarTotalSynthesis=new RectangularBarTotalSynthesis(Project.Cage, Infos.UnitSystem);
        CageSynthesis=new CageSynthesis(Project.Cage, Infos);

        SectionDrawings.Update();
        // The private setters raise nothing themselves, so these calls are what make bound views
        // pick up the new objects.
        OnPropertyChanged(nameof(ElementListingItems));
        OnPropertyChanged(nameof(MillimeterLengthUnit));
        OnPropertyChanged(nameof(MassUnit));
        OnPropertyChanged(nameof(BarTotalSynthesis));
        OnPropertyChanged(nameof(CageSynthesis));
    }

    public override void Refresh()
    {
        base.Refresh();
        SectionDrawings.Refresh();
        CageResultViewModel.Refresh();
    }

    public void WaitForResults()
    {
        CageResultViewModel.WaitForResults();
    }

    public async Task ReloadResults()
    {
        await CageResultViewModel.ReloadResults();
    }

    public ICageSynthesis CageSynthesis { get; private set; }
    /// <summary>
    /// String concatenation turns a null unit into an empty one, giving "[]".
    /// </summary>
    public string MillimeterLengthUnit => "[" + MilimeterLengthDataFormater.GetUnit(Infos.UnitSystem)+ "]";
    public string MeterLengthUnit => "[" + MeterLengthDataFormater.GetUnit(Infos.UnitSystem)+ "]";
    public string MassUnit => "[" + KilogramMassDataFormater.GetUnit(Infos.UnitSystem) + "]";
    public IBarTotalSynthesis BarTotalSynthesis { get; private set; }

    /// <summary>
    /// Disposes both child view models after the base cleanup.
    /// </summary>
    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        CageResultViewModel.Dispose();
        SectionDrawings.Dispose();
    }
}
