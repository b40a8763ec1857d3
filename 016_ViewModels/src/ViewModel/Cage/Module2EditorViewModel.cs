/*
 * Combines a cage editor and a cage result view model over one scage file and forwards lifecycle
 * calls to them. Connecting and disconnecting messaging, Refresh, SetDatas and disposal reach both
 * children, while Update reaches only the editor. Graphical click messages from the messenger
 * become a personalised level on the element editor that is current. ReloadResults awaits the
 * result reload before asking the editor to refresh its calculated values, so the editor reads the
 * reloaded results.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using Resources;
using ScageBusinessLibrary;
using SydeNo.ViewModels;
using Unity;
using ViewModels.Messages;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Cage;
public class Module2EditorViewModel : UndoableDataVm<IScageFile>, IModule2EditorViewModel
{
    public ICageEditorViewModel CageEditorViewModel { get; }

    public ICageResultViewModel CageResultViewModel { get; }

    /// <summary>
    /// Marks this constructor as the one Unity uses, so the container resolves and injects both
    /// child view models.
    /// </summary>
    [InjectionConstructor]
    public Module2EditorViewModel(ICageEditorViewModel cageEditorViewModel, ICageResultViewModel cageResultViewModel,
        IScageFile scageFile) : base(scageFile)
    {
        CageEditorViewModel = cageEditorViewModel;
        CageResultViewModel = cageResultViewModel;
    }

    public override void ConnectMessaging()
    {
        base.ConnectMessaging();
        CageEditorViewModel.ConnectMessaging();
        CageResultViewModel.ConnectMessaging();
        // The handler receives the recipient as r and calls through it rather than capturing this.
        ServiceLocator.Current.GetInstance<IMessenger>().Register<Module2EditorViewModel, GraphicalClickMessage>(this, (r, m) => r.OnGraphicalClickMessage(m));
    }

    private void OnGraphicalClickMessage(GraphicalClickMessage msg)
    {
        // When no element editor is current, the null-conditional call is skipped and the click
        // has no effect.
        CageEditorViewModel.CurrentCageElementEditorViewModel?.AddPersonnalizedLevel(msg.Level);
    }

    public override void Update()
    {
        base.Update();
        CageEditorViewModel.Update();
    }

    public override void Refresh()
    {
        base.Refresh();
        CageEditorViewModel.Refresh();
        CageResultViewModel.Refresh();
    }

    public override void DisconnectMessaging()
    {
        base.DisconnectMessaging();
        CageEditorViewModel.DisconnectMessaging();
        CageResultViewModel.DisconnectMessaging();
    }

    public bool IsValid => CageEditorViewModel.IsValid;

    /// <summary>
    /// The new file is handed only to the two children; the base implementation is not called here.
    /// </summary>
    public override void SetDatas(IScageFile scageFile)
    {
        CageEditorViewModel.SetDatas(scageFile);
        CageResultViewModel.SetDatas(scageFile);
    }

    public void WaitForResults()
    {
        CageResultViewModel.WaitForResults();
    }

    public async Task ReloadResults()
    {
        await CageResultViewModel.ReloadResults();
        // Runs only after the awaited reload has finished.
        CageEditorViewModel.RefreshCalculated();
    }

    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        CageEditorViewModel.Dispose();
        CageResultViewModel.Dispose();
    }
}
