using System.Threading.Tasks;
using SydeNo.ViewModels;

namespace ViewModels.ViewModel.Shared
{
    public interface IContainsResultViewModel : IViewModelBased
    {
        /// <summary>
        /// Blocking wait on results, alongside the asynchronous ReloadResults below.
        /// </summary>
        void WaitForResults();
        Task ReloadResults();
    }
}
