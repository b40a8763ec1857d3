/*
 * Module view model that forwards its lifecycle to one injected cage checks view model. Each
 * override calls the base first and then the same member on the child, and the result calls are
 * passed straight through. IsValid is always true. Disposing this view model also disposes the
 * child.
 */
using System.Threading.Tasks;
using ScageBusinessLibrary;
using SydeNo.ViewModels;
using Unity;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.SlsChecks;

public class Module2ChecksViewModel : UndoableDataVm<IScageFile>, IModule2ChecksViewModel
{
    #region Constructors

    [InjectionConstructor]
    public Module2ChecksViewModel(ICageChecksViewModel cageChecksViewModel, IScageFile scageFile) : base(scageFile)
    {
        CageChecksViewModel = cageChecksViewModel;
    }

    #endregion

    #region Public properties

    public ICageChecksViewModel CageChecksViewModel { get; }

    /// <summary>
    /// It is true in every case and does not depend on the state of the checks.
    /// </summary>
    public bool IsValid => true;

    #endregion

    #region Public methods

    public override void ConnectMessaging()
    {
        base.ConnectMessaging();
        CageChecksViewModel.ConnectMessaging();
    }

    public override void Update()
    {
        base.Update();
        CageChecksViewModel.Update();
    }

    public override void Refresh()
    {
        base.Refresh();
        CageChecksViewModel.Refresh();
    }

    public async Task ReloadResults()
    {
        await CageChecksViewModel.ReloadResults();
    }

    public override void DisconnectMessaging()
    {
        base.DisconnectMessaging();
        CageChecksViewModel.DisconnectMessaging();
    }

    public override void SetDatas(IScageFile scageFile)
    {
        base.SetDatas(scageFile);
        CageChecksViewModel.SetDatas(scageFile);
    }

    public void WaitForResults()
    {
        CageChecksViewModel.WaitForResults();
    }

    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        // The child is disposed after the base cleanup.
        CageChecksViewModel.Dispose();
    }

    #endregion
}
