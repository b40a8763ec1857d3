/*
 * Declares the project page as two read-only parts, the case manager and the properties editor,
 * each undoable over the project file.
 */
using ScageBusinessLibrary;
using SydeNo.ViewModels;  
using ViewModels.ViewModel.Properties;

namespace ViewModels.ViewModel.Project
{
    public interface IProjectViewModel:IUndoableDataVm<IScageFile>
    {
        ICaseManagerViewModel CaseManagerViewModel { get; }
        IPropertiesEditorViewModel PropertyEditor { get; }
    }
}
