/*
 * Drives the steel-sections results tab by owning an EnvelopesSteelSectionViewmodel built on the
 * shared context, two graph-visibility entries, and two injected graph/table view models for
 * longitudinal and transversal steel areas. When UpdateCharts receives envelope results, a
 * ChartHelper built for the selected envelope fills both graphs and gives them a common subtitle.
 * Any exception there is logged and not rethrown. ChangeTableVisibility switches both views
 * between graph and table mode together. Phases are neither shown nor all displayed, and the tab
 * reports calculation type Module1.
 */
using CommonServiceLocator;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.Localisation;
using SydeNo.Logging;
using Unity;
using ViewModels.Messages;
using ViewModels.ViewModel.Charts;
using ViewModels.ViewModel.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using ViewModels.ViewModel.SteelSections;

namespace ViewModels.ViewModel.SteelSectionsViewModel
{
    /// <summary>
    /// Implements the <see cref="ISteelSectionsTabViewModel"/> and the <see cref="IContainsResultViewModel"/> interfaces.
    /// </summary>
    public sealed class SteelSectionsTabViewModel : PhasesEnvelopesBasedViewModel<IEnvelopesSteelSectionViewmodel>,  ISteelSectionsTabViewModel
    {
        [InjectionConstructor]
        public SteelSectionsTabViewModel(IGraphWithTableViewModel asLong, IGraphWithTableViewModel asTrans, IScageFile scageFile) : base(scageFile)
        {
            // The envelopes view model is built from the base class's _context rather than from
            // the scageFile parameter.
            EnvelopesViewModel = new EnvelopesSteelSectionViewmodel(_context);

          
            GraphTypes = new ObservableCollection<IGraphVisibilityViewModel>
            {
                new GraphVisibilityViewModel(scageFile, EnumGraph.Transversal, false),
                new GraphVisibilityViewModel(scageFile, EnumGraph.Longitudinal, false),
            };
          
            // Tooltip labels are fixed strings set once here. Both graphs label their Y value as
            // "Z:".
            AsLong = asLong;
            AsLong.GraphXTooltipDataLabel = "As,long:";
            AsLong.GraphYTooltipDataLabel = "Z:";

            AsTrans = asTrans;
            AsTrans.GraphXTooltipDataLabel = "As,trans:";
            AsTrans.GraphYTooltipDataLabel = "Z:";
        }

        protected override async Task UpdateCharts(EnvelopeGraphResult results)
        {
            try
            {
                // The helper is built from the current selection, which may be null. The subtitle
                // below handles that case separately.
                var helper = new ChartHelper(Project, Project.Phasage.SelectedEnvelope, ProjectInfos);

                // With no selected envelope the subtitle is empty. Otherwise it is the envelope
                // name, " - ", and the ELS/ELU text, for example "E1 - ELU".
                string graphSubtitleSuffix = Project.Phasage.SelectedEnvelope != null
                    ? Project.Phasage.SelectedEnvelope.Name + " - " + ElsEluLocalizedText
                    : string.Empty;

                AsLong.GraphSubtitle = graphSubtitleSuffix;
                AsTrans.GraphSubtitle = graphSubtitleSuffix;

                // The two charts are updated one after the other, longitudinal first. If the first
                // update throws, the second is skipped and the error goes to the log.
                await helper.UpdateChartsAsync(AsLong, results, EnumGraph.Longitudinal, false, false);
                await helper.UpdateChartsAsync(AsTrans, results, EnumGraph.Transversal, false, false);

                OnPropertyChanged("GraphVisibility");
                OnPropertyChanged("AsLong");
                OnPropertyChanged("AsTrans");
            }
            catch (Exception e)
            {
                // Errors are logged with message and stack trace and then swallowed, so a chart
                // failure does not propagate to the caller.
                ILoggerService? loggerService = ServiceLocator.Current.GetInstance<ILoggerService>();
                loggerService.Error($"{e.Message}: {e.StackTrace}");
            }
        }

        /// <summary>
        /// Gets the <see cref="IGraphWithTableViewModel"/> for As,Long.
        /// </summary>
        public IGraphWithTableViewModel AsLong { get; }

        /// <summary>
        /// Gets the <see cref="IGraphWithTableViewModel"/> As,trans.
        /// </summary>
        public IGraphWithTableViewModel AsTrans { get; }

        protected override void ChangeTableVisibility()
        {
            // Both graphs always receive the same command, so they stay in the same mode. The
            // null-conditional calls skip a graph that exposes no command.
            if (ShowGraphTable == EnumGraphTable.Graph)
            {
                AsLong?.ShowGraphCommand?.Execute(null);
                AsTrans?.ShowGraphCommand?.Execute(null);
            }
            else
            {
                AsLong?.ShowTableCommand?.Execute(null);
                AsTrans?.ShowTableCommand?.Execute(null);
            }
        }

        /// <summary>
        /// This is always Visible. UpdateCharts still raises it so bindings re-read it.
        /// </summary>
        public Visibility GraphVisibility => Visibility.Visible;

        protected override bool ShowPhases => false;

        protected override bool DisplayAllPhases => false;

        public override ObservableCollection<IGraphVisibilityViewModel> GraphTypes { get; }

        public string LeftLegend => Project.Phasage.PhasageParameters.LeftLegendOfGraph;

        public string DLeftLegend => string.Format(LocalizationProvider.Get("DLeft_description"), LeftLegend);

        public string RightLegend => Project.Phasage.PhasageParameters.RightLegendOfGraph;

        public string DRightLegend => string.Format(LocalizationProvider.Get("DRight_description"), RightLegend);

        /// <summary>
        /// Reports a change when no envelope is selected or when the selected envelope reports
        /// HasChanged.
        /// </summary>
        protected override bool HasChanged => Project.Phasage.SelectedEnvelope == null || Project.Phasage.SelectedEnvelope.HasChanged;

        protected override CalculationType CalculationType => CalculationType.Module1;

        protected override void ManagedDispose()
        {
            base.ManagedDispose();

            // Each graph-visibility entry created in the constructor is disposed after the base
            // disposal.
            foreach (IGraphVisibilityViewModel instance in GraphTypes)
            {
                instance.Dispose();
            }
        }
    }
}
