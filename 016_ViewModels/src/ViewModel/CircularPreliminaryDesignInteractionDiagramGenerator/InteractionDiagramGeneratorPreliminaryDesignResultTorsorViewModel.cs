/*
 * Adapts a circular torsor for the preliminary-design result view, reusing the pile torsor base
 * view model but handing its value refresh to a caller-supplied callback.
 */
using System;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Loads;
using ViewModels.Shared;
using ViewModels.ViewModel.CircularPreliminaryDesign;

namespace ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator
{
    public class InteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel : PilePreliminaryDesignTorsorViewModel, IInteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel
    {
        private readonly Action _onChanged;

        public InteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel(IScageFile context, ICircularTorsorPreliminaryDesign torsor, Action onChanged) : base(context, torsor)
        {
            _onChanged = onChanged;
        }

        /// <summary>
        /// Forwards every refresh to the owner rather than recomputing here, so onChanged must be
        /// non-null.
        /// </summary>
        protected override void RefreshValues()
        {
            _onChanged();
        }
    }
}
