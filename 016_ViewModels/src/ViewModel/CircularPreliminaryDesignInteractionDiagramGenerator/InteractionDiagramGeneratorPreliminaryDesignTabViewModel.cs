/*
 * Combines a search-parameters view model and a results view model into one tab, forwarding
 * SetDatas, Update, Refresh and disposal to both, parameters first and then results. Result
 * reloading is delegated to Results, either awaited on a thread-pool thread or blocked on
 * synchronously.
 */
using ScageBusinessLibrary;
using System.Threading.Tasks;
using SydeNo.ModelUtils;
using SydeNo.ViewModels;
using Unity;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator
{
    public class InteractionDiagramGeneratorPreliminaryDesignTabViewModel : UndoableDataVm<IScageFile>, IInteractionDiagramGeneratorPreliminaryDesignTabViewModel, IContainsResultViewModel
    {
        /// <summary>
        /// Supplied by the injection constructor; the setter allows it to be replaced afterwards.
        /// </summary>
        public IInteractionDiagramGeneratorPreliminaryDesignSearchParametersViewModel SearchParameters { get; set; }

        public IInteractionDiagramGeneratorPreliminaryDesignResultViewModel Results { get; set; }

        public EnumUnitSystem UnitSystem { get => _context.ProjectInfos.UnitSystem; }

        #region Constructor

        [InjectionConstructor]
        public InteractionDiagramGeneratorPreliminaryDesignTabViewModel(IScageFile context,
            IInteractionDiagramGeneratorPreliminaryDesignSearchParametersViewModel searchParameters,
            IInteractionDiagramGeneratorPreliminaryDesignResultViewModel results) : base(context)
        {
            SearchParameters = searchParameters;
            Results = results;
        }

        #endregion

        #region Function
        #region Result

        /// <summary>
        /// Blocks the calling thread until ReloadResults completes.
        /// </summary>
        public void ReloadResultsSync()
        {
            ReloadResults().Wait();
        }

        public async Task ReloadResults()
        {
            // Runs the reload on a thread-pool thread; ConfigureAwait(false) lets the method
            // finish without returning to the caller's context, so the blocking Wait in
            // ReloadResultsSync does not need that context to be free.
            await Task.Run(() =>
            {
                return Results.ReloadResults();
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Delegates to Results without starting a reload itself.
        /// </summary>
        public void WaitForResults()
        {
            Results.WaitForResults();
        }
        #endregion
        #endregion

        #region Override

        #region IDataViewModelBased

        public override void SetDatas(IScageFile context)
        {
            base.SetDatas(context);

            SearchParameters.SetDatas(context);

            Results.SetDatas(context);
        }

        public override void Update()
        {
            base.Update();

            SearchParameters.Update();

            Results.Update();
        }

        public override void Refresh()
        {
            base.Refresh();

            SearchParameters.Refresh();

            Results.Refresh();
        }

        #endregion IDataViewModelBased

        #region DisposeBase

        /// <summary>
        /// Disposes the child view models after the base cleanup; both are owned by this tab from
        /// the point of injection.
        /// </summary>
        protected override void ManagedDispose()
        {
            base.ManagedDispose();

            SearchParameters.Dispose();
            Results.Dispose();
        }

        #endregion DisposeBase

        #endregion Override
    }
}
