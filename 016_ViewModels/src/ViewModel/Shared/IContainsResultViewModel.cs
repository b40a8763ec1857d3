/*
 * Adds to the undoable data contract a void WaitForResults and a ReloadResults that returns a Task
 * callers can await.
 */
using System.Threading.Tasks;
using ScageBusinessLibrary;
using SydeNo.ViewModels;

namespace ViewModels.ViewModel.Shared
{
    public interface IContainsResultViewModel : IUndoableDataVm<IScageFile>
    {
        void WaitForResults();
        Task ReloadResults();
    }
}
