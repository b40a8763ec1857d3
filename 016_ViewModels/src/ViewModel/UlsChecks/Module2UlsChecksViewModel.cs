/*
 * Presents the cage ULS checks view model as the module 2 ULS page and adds no state of its own.
 * It forwards messaging, data, update, refresh, reload, waiting and disposal to that inner view
 * model, and in the overridden lifecycle calls the base class runs its part first.
 */
using ScageBusinessLibrary;
using SydeNo.ViewModels;
using Unity;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.UlsChecks {
  public class Module2UlsChecksViewModel : UndoableDataVm<IScageFile>, IModule2UlsChecksViewModel {
    #region Constructors
    [InjectionConstructor]
    public Module2UlsChecksViewModel(ICageUlsChecksViewModel cageUlsChecksViewModel, IScageFile scageFile) : base(scageFile) {

      CageUlsChecksViewModel = cageUlsChecksViewModel;
    }

    public override void ConnectMessaging() {
      base.ConnectMessaging();
      CageUlsChecksViewModel.ConnectMessaging();
    }

    /// <summary>
    /// Completes when the inner reload's task completes.
    /// </summary>
    public async Task ReloadResults() {
      await CageUlsChecksViewModel.ReloadResults();
    }

    public override void DisconnectMessaging() {
      base.DisconnectMessaging();
      CageUlsChecksViewModel.DisconnectMessaging();
    }

    public override void SetDatas(IScageFile scageFile) {
      base.SetDatas(scageFile);
      CageUlsChecksViewModel.SetDatas(scageFile);
    }
    #endregion

    #region Getters & Setters
    public ICageUlsChecksViewModel CageUlsChecksViewModel {
      get;
    }
    #endregion

    #region Validations

    /// <summary>
    /// Reports valid unconditionally; nothing is checked here.
    /// </summary>
    public bool IsValid => true;
    #endregion

    #region Methods from ViewModelBased

    public override void Update() {
      base.Update();
      CageUlsChecksViewModel.Update();
    }
    #endregion

    #region IUndoableDataVm

    public override void Refresh() {
      base.Refresh();
      CageUlsChecksViewModel.Refresh();
    }
    #endregion

    public void WaitForResults() {
      CageUlsChecksViewModel.WaitForResults();
    }
    #region Dispose
    protected override void ManagedDispose() {
      base.ManagedDispose();
      CageUlsChecksViewModel.Dispose();
    }
    #endregion
  }
}
