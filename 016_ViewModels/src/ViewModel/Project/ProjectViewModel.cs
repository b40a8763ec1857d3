/*
 * Combines the property editor and the case manager view models into the project view. SetDatas,
 * Update, refresh and dispose are forwarded to both children after the base call, case manager
 * first, so a new file reaches both together. Both children are injected by the container and
 * disposed along with this view model.
 */
using CommunityToolkit.Mvvm.Input;
using Providers.DataFormater;
using ScageBusinessLibrary;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Properties;

namespace ViewModels.ViewModel.Project;

public class ProjectViewModel : UndoableDataVm<IScageFile>, IProjectViewModel
{
    [Unity.InjectionConstructor]
    public ProjectViewModel(IPropertiesEditorViewModel propertyEditor,
        ICaseManagerViewModel caseManagerViewModel,
        IScageFile scageFile)
        :base(scageFile)
    {
        PropertyEditor = propertyEditor;
        CaseManagerViewModel = caseManagerViewModel;
    }


    public IPropertiesEditorViewModel PropertyEditor { get; }
    public ICaseManagerViewModel CaseManagerViewModel { get; }

    public override void SetDatas(IScageFile scageFile)
    {
        base.SetDatas(scageFile);
        CaseManagerViewModel.SetDatas(scageFile);        
        PropertyEditor.SetDatas(scageFile);
    }

    public override void Update()
    {
        base.Update();
        CaseManagerViewModel.Update();
        PropertyEditor.Update();
    }

    public override void Refresh()
    {
        base.Update();
        CaseManagerViewModel.Refresh();
        PropertyEditor.Refresh();
    }

    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        CaseManagerViewModel.Dispose();
        PropertyEditor.Dispose();
    }
}
