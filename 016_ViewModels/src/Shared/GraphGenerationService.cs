/*
 * Builds the chart series for an envelope's results. The base class offers a helper that turns a
 * depth/steel-area diagram into one line series, and the generic class drives the whole rendering.
 * GetGraphResults fetches the envelope's phases and validates the envelope and the phasage. It
 * then either draws per-phase lines in parallel or draws the aggregated envelope graphs.
 * Subclasses supply the loads, the series and the graph containers through the abstract hooks, and
 * all hooks write into one shared EnvelopeGraphResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using CommonServiceLocator;
using Common;
using OxyPlot;
using Providers;
using Providers.DataFormater;
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using DalveNo.DiagramManager;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.Localisation;
using SydeNo.Logging;
using SydeNo.ModelUtils;
using UnitsNet;
using ViewModels.ViewModel.Charts;
using ViewModels.ViewModel.Shared.PhaseEnvelope;

namespace ViewModels.Shared
{
    public abstract class GraphGenerationService : IGraphGenerationService
    {
        /// <summary>
        /// Area goes on the horizontal axis and depth on the vertical one. zMin and zMax are
        /// widened with every depth, so the caller's values accumulate across several calls.
        /// </summary>
        static public ISeries  GetSeriesFromList(IProjectInfos projectInfos, List<Tuple<Length, Area>> diagram, bool invert, 
            ref double zMin, ref double zMax)
        {
            ISeries series = new LineSeries(ChartHelper.FormatNumber , ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                StrokeThickness = 2,
                Color = Colors.Green,
                Graphlegend = LocalizationProvider.Get("AsAvailable") ?? "",
                ShowInLegend = true,
            } ;

            // Inverting mirrors the curve to the left of the axis: an area of 5 is plotted at -5,
            // while depth stays unchanged.
            double sign = invert ? -1 : 1;
            foreach(var point in diagram)
            {
                var x = point.Item1.Formater(EnumDataFormat.MeterLength).GetDouble(projectInfos.UnitSystem);
                zMin = Utils.NoNaNMin(zMin, x);
                zMax = Utils.NoNaNMax(zMax, x);
                series.DataPointValues.Add(new DataPoint(sign * point.Item2.Formater(EnumDataFormat.SquareCentimeterArea).GetDouble(projectInfos.UnitSystem), x));
            }

            return series; 
        }

        public abstract EnvelopeGraphResult GetGraphResults(List<EnumGraph> graphAsked, bool showPhases, bool showPhasesGraph, bool displayallPhases);
    }

    /// <summary>
    /// TLoadSection is the load entry type a derived service supplies through GetLoads for drawing
    /// initial load sections.
    /// </summary>
    public abstract class GraphGenerationService<TLoadSection> : GraphGenerationService where TLoadSection : IDiagramEntry
    {
        protected IScageProject _project;
        protected IProjectInfos _projectInfos;
        protected EnumSlsUls _typeElsElu;
        protected IEnvelope? _envelope;

        public GraphGenerationService(IScageProject project, IProjectInfos projectInfos, IEnvelope? envelope, EnumSlsUls typeElsElu)
        {
            this._project = project;
            this._projectInfos = projectInfos;
            this._typeElsElu = typeElsElu;
            this._envelope = envelope;
        }

        /// <summary>
        /// The result is null when there is no envelope or when anything throws, and the exception
        /// is logged. With no phases, an empty result is returned and no graphs are added.
        /// </summary>
        public override EnvelopeGraphResult? GetGraphResults(List<EnumGraph> graphAsked, bool showPhases, bool showPhasesGraph, bool displayAllPhases)
        {
            try
            {
                if (_envelope == null)
                    return null;

                var stopwatch = Stopwatch.StartNew();

                IList<IPhase> phases = _project.Phasage.GetPhasesForEnvelope(_envelope);
                EnvelopeGraphResult envelopeGraphResult = new EnvelopeGraphResult();
                var envelopeValidation = new ValidatableEnvelope(_envelope, _project.CalculationParameters, true);
                var phasageValidation = new ValidatablePhasage(_project.Phasage, _project.CalculationParameters, true);
                if (phases.Count > 0)
                {
                    // Because of &&, the phasage is validated only when the envelope validation
                    // passes.
                    bool modelValid = envelopeValidation.Validate() && phasageValidation.Validate();

                    if (showPhasesGraph)
                    {
                        LineColorEnumerator colorEnumerator = new LineColorEnumerator();
                        // This filter applies only when not all phases are shown. For ULS it keeps
                        // ULS and SLS+ULS phases, and for any other limit-state choice it keeps
                        // SLS and SLS+ULS phases.
                        var filteredPhases = displayAllPhases
                            ? phases
                            : phases.Where(x =>
                                _typeElsElu != EnumSlsUls.Uls ? x.LimitState == EnumLimitState.Sls || x.LimitState == EnumLimitState.Sls_Uls : x.LimitState == EnumLimitState.Uls || x.LimitState == EnumLimitState.Sls_Uls).ToList();

                        // AddGraphsForPhases runs once per phase of the full list, not the
                        // filtered one, and before the parallel pass. It receives only the result
                        // object.
                        foreach (var phase in phases)
                        {
                            AddGraphsForPhases(envelopeGraphResult);
                        }

                        // Phases are drawn concurrently into the same envelopeGraphResult, so
                        // AddEnvelopesSeriesGraph and AddLoadSectionsInitialSeriesGraph
                        // implementations must tolerate concurrent calls.
                        Parallel.ForEach(filteredPhases, phase =>
                        {
                            // Index and colour come from the unfiltered list, so a phase keeps
                            // them whatever the filter does. For example, with phases [A, B, C]
                            // and only B and C kept, they get indices 1 and 2.
                            int iPhase = phases.IndexOf(phase);
                            AddGraphLines(phase, iPhase, colorEnumerator.GetColorForIndex(iPhase), modelValid, envelopeGraphResult, showPhases);
                        });
                    }
                    else
                    {
                        AddGraphEnvelope(graphAsked, envelopeGraphResult, modelValid, displayAllPhases);
                    }

                    // Envelope graphs need a valid model unless a subclass overrides
                    // EnvelopeGraphsRequireValidModel to return false.
                    if (modelValid || !EnvelopeGraphsRequireValidModel)
                    {
                        AddEnvelopeGraphs(envelopeGraphResult);
                    }
                }
                // The logged time covers validation and drawing, including the parallel phase
                // pass.
                ServiceLocator.Current.GetInstance<ILoggerService>().Info($"Total time taken: {stopwatch.ElapsedMilliseconds} ms - Render graph");
                return envelopeGraphResult;
            }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILoggerService>().Error($"{ex.Message}: {ex.StackTrace}");
                return null;
            }
        }

        public abstract void AddEnvelopeGraphs(EnvelopeGraphResult results);
        protected abstract void AddGraphsForPhases(EnvelopeGraphResult results);

        /// <summary>
        /// The default is true, so an invalid model hides the envelope graphs.
        /// </summary>
        protected virtual bool EnvelopeGraphsRequireValidModel => true;

        /// <summary>
        /// Exceptions are caught per phase, so a failing phase is logged and the other parallel
        /// iterations keep drawing.
        /// </summary>
        private void AddGraphLines(IPhase phase, int phaseIndex, Color color, bool modelValid, EnvelopeGraphResult envelopeGraphResult, bool showPhases)
        {
            try
            {
                AddEnvelopesSeriesGraph(phase, phaseIndex, color, envelopeGraphResult, modelValid);
                // Initial load sections need both the caller's showPhases flag and the project's
                // ShowInitialMoment parameter, and loads are fetched only in that case.
                if (showPhases && _project.Phasage.PhasageParameters.ShowInitialMoment)
                {
                    var loadSections = GetLoads(phase);
                    AddLoadSectionsInitialSeriesGraph(color, envelopeGraphResult, loadSections);
                }
            }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILoggerService>().Error($"{ex.Message}: {ex.StackTrace}");
            }
        }

        protected abstract IList<TLoadSection> GetLoads(IPhase phase);

        /// <summary>
        /// Add a graph of normal force, shear force and bending moment of the load considered for wall verification
        /// </summary>
        /// <param name="envelopeGraphResult"> results of a Phase </param>
        /// <param name="color">Color of the graph line</param>
        protected abstract void AddLoadSectionsInitialSeriesGraph(Color color, EnvelopeGraphResult envelopeGraphResult, IList<TLoadSection> loads);
        /// <summary>
        /// Add a graph of normal force, shear force and bending moment of the Envelope
        /// </summary>
        /// <param name="envelopeGraphResult"> results of a Phase </param>
        /// <param name="modelValid">IsMOdel Valid</param>
        /// <param name="displayAllPhases">display All Phases </param>
        protected abstract void AddGraphEnvelope(List<EnumGraph> graphAsked, EnvelopeGraphResult envelopeGraphResult, bool modelValid, bool displayAllPhases);
        /// <summary>
        /// Add a Line in graph of normal force, shear force and bending moment of the Envelope for a Phase
        /// </summary>
        /// <param name="phase">Phage used</param>
        /// <param name="color">Color of the graph line</param>
        /// <param name="envelopeGraphResult"> results of a Phase </param>
        /// <param name="modelValid">IsMOdel Valid</param>
        protected abstract void AddEnvelopesSeriesGraph(IPhase phase, int phaseIndex, Color color, EnvelopeGraphResult envelopeGraphResult, bool modelValid);
    }
}
