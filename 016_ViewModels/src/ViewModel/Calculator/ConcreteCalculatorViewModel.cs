/*
 * Drives a reinforced-concrete calculator screen by owning child view models for geometry,
 * standard annex, materials, partial factors, stress curves, design lines and result cards, and
 * passing messaging, update, refresh, data and disposal calls down to them. The section type in
 * the calculator's calculation parameters picks one of three paths: rectangular, T-section or
 * circular. On a selection change or data-changed message it validates the inputs, runs the
 * calculation provider on a pool thread, and maps the returned results back onto design lines by
 * their order among the valid lines. It then redraws the stress-curve annotations and the result
 * card for the selected line. SetDatas must come first, since nearly every member reads _context,
 * and SetDatas loads stored results instead of calculating.
 */
using CommunityToolkit.Mvvm.Messaging;
using Providers.Calculation;
using Providers.Validation.ModelValidation;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Wall;
using System;
using System.Linq;
using System.Threading.Tasks;
using SydeNo.Logging;
using SydeNo.Validation;
using SydeNo.ViewModels;
using ViewModels.Helpers;
using ViewModels.Messages;
using ViewModels.ViewModel.Calculator.Circular;
using ViewModels.ViewModel.Calculator.Rectangular;
using ViewModels.ViewModel.Charts;
using ViewModels.ViewModel.Data;
using ViewModels.ViewModel.Materials;
using ViewModels.ViewModel.Shared;
using ICircularDesignViewModel = ViewModels.ViewModel.Calculator.Circular.ICalculatorCircularDesignViewModel;
using IRectangularDesignViewModel = ViewModels.ViewModel.Calculator.Rectangular.ICalculatorRectangularDesignViewModel;
using static CommonServiceLocator.ServiceLocator;
using SydeNo.InterProcessCommunication.UserInterface;
using Providers.Files.Results;
using SydeNo.GraphWithTable.ViewModel;
namespace ViewModels.ViewModel.Calculator
{
    /// <summary>
    /// Main viewModel for the Calculator interface
    /// </summary>
    public class ConcreteCalculatorViewModel : UndoableDataVm<IScageFile>, IConcreteCalculatorViewModel
    {
        /// <summary>
        /// Resolved from _context on every access, so once SetDatas swaps the file, all section
        /// checks and calculations follow the new calculator without any cached copy to update.
        /// </summary>
        private IReinforcedConcreteCalculator Calculator => _context.ReinforcedConcreteCalculator;
        // methods
        [Unity.InjectionConstructor] // necessary to not take the constructor with all object registered on Unity
        public ConcreteCalculatorViewModel(IPartialFactorCalculatorViewModel partialFactors,
            IConcreteEditorCalculatorViewModel concreteEditor, ISteelEditorCalculatorViewModel steelEditor,
            IStressesCurvesViewModel stressesCharts, IRectangularCalculatorDesignGraphCardViewModel rectangularResultCardViewModel,
            ISectionTCalculatorDesignGraphCardViewModel sectionTresultCardViewModel, IRectangularDesignViewModel designViewModel,
            ICalculatorTSectionDesignViewModel tSectionDesignViewModel, ICircularDesignViewModel circularDesign,
            IStandardAnnexCalculatorViewModel standardAnnex, IGeometryEditorCalculatorViewModel geometryViewModel, IScageFile scageFile) : base(scageFile)
        {
            // The children are only stored here; they receive no messages and no data until
            // ConnectMessaging and SetDatas are called on this instance.
            PartialFactors = partialFactors;
            ConcreteEditor = concreteEditor;
            SteelEditor = steelEditor;
            StressesCharts = stressesCharts;
            StandardAnnex = standardAnnex;
            Design = designViewModel;
            TSectionDesign = tSectionDesignViewModel;
            CircularDesign = circularDesign;
            RectangularCalculatorResultsCardViewModel = rectangularResultCardViewModel;
            SectionTCalculatorResultsCardViewModel = sectionTresultCardViewModel;
            GeometryViewModel = geometryViewModel;
        }
        public override void ConnectMessaging()
        {
            base.ConnectMessaging();
            // The message content is ignored: any selection change recalculates the current
            // section type, and the async lambda is not awaited by the messenger, so the sender
            // continues at once.
            Current.GetInstance<IMessenger>().Register<SelectionChangedMessage>(this, async (r, m) =>
            {
                await SelectionChangedAsync();
            });
            // The two-type overload hands the registered recipient in as r, so the handler
            // refreshes that instance without capturing this.
            Current.GetInstance<IMessenger>().Register<ConcreteCalculatorViewModel, DataChangedCalculatorMessage>(this, (r, m) =>
            {
                r.Refresh();
            });
            // Only the editor and result-card children are connected here; the three design-line
            // view models are connected elsewhere, yet DisconnectMessaging below disconnects them
            // too.
            GeometryViewModel.ConnectMessaging();
            StandardAnnex.ConnectMessaging();
            ConcreteEditor.ConnectMessaging();
            SteelEditor.ConnectMessaging();
            PartialFactors.ConnectMessaging();
            RectangularCalculatorResultsCardViewModel.ConnectMessaging();
            SectionTCalculatorResultsCardViewModel.ConnectMessaging();
        }

        /// <summary>
        /// Task.Run starts the refresh on a pool thread, so the validation and result mapping do
        /// not run on the messenger's calling thread.
        /// </summary>
        private async Task SelectionChangedAsync()
        {
            await Task.Run(() => RefreshCalculationAsync());
        }
        public bool IsRectangular => Calculator.CalculationParameters.SectionType == WallSectionType.Rectangular;
        /// <summary>
        /// True for both polygonal shapes; for example a T-section gives IsPolygon true,
        /// IsRectangular false and IsTSection true.
        /// </summary>
        public bool IsPolygon => Calculator.CalculationParameters.SectionType == WallSectionType.Rectangular ||
            Calculator.CalculationParameters.SectionType == WallSectionType.TSection;
        public bool IsCircular => Calculator.CalculationParameters.SectionType == WallSectionType.Circular;
        public bool IsTSection => Calculator.CalculationParameters.SectionType == WallSectionType.TSection;

        /// <summary>
        /// Circular sections keep results per load, so a circular section counts as calculated when
        /// any load of any line has a section result. Other sections keep one Results per line.
        /// With no lines, Any returns false.
        /// </summary>
        public bool HasResults
        {
            get
            {
                if (IsCircular)
                {
                    return CircularDesign.DesignLines.Any(line => line.Loads.Any(load => load.LoadsSectionResult != null));
                }
                else if (IsTSection)
                {
                    return TSectionDesign.DesignLines.Any(line => line.Results != null);
                }
                else
                {
                    return Design.DesignLines.Any(line => line.Results != null);
                }
            }
        }
        /// <summary>
        /// Any section type other than Rectangular or Circular falls through to the T-section path.
        /// </summary>
        private async Task RefreshCalculationAsync()
        {
            if (IsRectangular)
            {
                await RefreshRectangularCalculationAsync();
            }
            else if (IsCircular)
            {
                await RefreshCircularCalculationAsync();
            }
            else
            {
                await RefreshTSectionCalculationAsync();
            }
        }
        /// <summary>
        /// Only the selected circular line is calculated, unlike the polygonal paths, which send
        /// every valid line in one call. Without a selected line, nothing is done, not even the
        /// final refresh.
        /// </summary>
        private async Task RefreshCircularCalculationAsync()
        {
            try
            {
                if (CircularDesign.SelectedLineDesignViewModel == null)
                {
                    return;
                }

                var calculationProvider = Current.GetInstance<IScageCalculationProvider>();

                // Three conditions must all hold before calculating: a valid calculator, valid
                // design parameters for the selected line, and at least one load section that
                // passes its own validation.
                var calculatorValid = new ValidatableCalculator(Calculator, ProjectInfos).Validate();
                var designParameters = CircularDesign.SelectedLineDesignViewModel.DesignParameters;
                var validatableParameters = new ValidatableCircularDesignParameters(designParameters, Calculator, ProjectInfos, false);

                // Loads are validated one by one and invalid ones are only dropped, so a line with
                // 5 loads, 2 of them invalid, still calculates the other 3.
                var validLoads = designParameters.Loads
                    .Where(x => new ValidatableCircularLoadSection(x).Validate())
                    .ToList();
                var designValid = validatableParameters.Validate();

                bool isValid = calculatorValid && designValid && validLoads.Count != 0;
                if (!isValid)
                {
                    // Stale results are cleared only when some loads are valid. If every load is
                    // invalid, the method returns and leaves the earlier results shown.
                    if (validLoads.Count > 0)
                    {
                        foreach (var load in CircularDesign.SelectedLineDesignViewModel.Loads)
                        {
                            load.Result = null;
                            load.Refresh();
                        }
                        CircularDesign.Refresh();
                    }
                    return;
                }

                // The parameters are copied before their Loads list is replaced with the valid
                // subset, so the line's own parameters keep every load, including the invalid
                // ones.
                var inputParams = designParameters.Copy();
                inputParams.Loads = validLoads;

                var input = new CircularDesignCalculationInput
                {
                    CircularDesignParameter = inputParams,
                    Geometry = Calculator.CalculationParameters.CircularSectionGeometry,
                    WallMaterial = Calculator.WallMaterial
                };

                // The provider call runs on a pool thread, and its results are saved under the
                // path and case given by ResultsParameters.
                var results = await Task.Run(() =>
                    calculationProvider.CalculateCircularLineDesign(ResultsParameters, input));

                if (results == null)
                {
                    return;
                }
                // Every load's result is cleared before any is assigned, so loads with no matching
                // result end up null instead of keeping an older value.
                foreach (ICircularLoadViewModel load in CircularDesign.SelectedLineDesignViewModel.Loads)
                {
                    load.LoadsSectionResult = null;
                }
                // Results are taken to be in the same order as validLoads, and the loop stops at
                // the shorter list. For example, 4 valid loads and 3 results leave the fourth load
                // with no result.
                for (var i = 0; i < validLoads.Count && i < results.Count; i++)
                {
                    var loadSection = validLoads[i];
                    // Each result is tagged with the load section it was calculated for, before it
                    // is handed to the matching load view models.
                    results[i].Loads = loadSection;
                    foreach (ICircularLoadViewModel loadVm in CircularDesign.SelectedLineDesignViewModel.Loads)
                    {
                        // Load view models are matched with == against the section objects taken
                        // from designParameters.Loads, which are the same objects placed in the
                        // copied input.
                        if (loadVm.LoadsSection == loadSection)
                        {
                            loadVm.LoadsSectionResult = results[i];
                        }
                    }
                }

                UpdateCircularResultsFromSelectedLine();
            }
            catch (Exception ex)
            {
                // Errors are logged with message and stack trace and not rethrown, since callers
                // such as the messenger handler have no way to observe them.
                CommonServiceLocator.ServiceLocator.Current.GetInstance<ILoggerService>().Error($"{ex.Message}: {ex.StackTrace}");
            }
            // Runs after normal completion or a caught exception, but not after the early returns
            // inside the try block.
            CircularDesign.Refresh();
        }

        /// <summary>
        /// Calls ResetResult and Refresh on each load of the selected line, then refreshes the line
        /// and the whole circular design so bindings pick up the new load results.
        /// </summary>
        private void UpdateCircularResultsFromSelectedLine()
        {
            var selectedLineDesignViewModel = CircularDesign.SelectedLineDesignViewModel;

            if (selectedLineDesignViewModel == null)
            {
                return;
            }
            foreach (ICircularLoadViewModel load in selectedLineDesignViewModel.Loads)
            {
                load.ResetResult();
                load.Refresh();
            }

            selectedLineDesignViewModel.Refresh();
            CircularDesign.Refresh();
        }
        /// <summary>
        /// Every rectangular line that passes geometry validation is calculated in one provider
        /// call. Line results are written even when the calculator itself is invalid; only the
        /// chart update waits on that check.
        /// </summary>
        private async Task RefreshRectangularCalculationAsync()
        {
            try
            {
                var calculationProvider = Current.GetInstance<IScageCalculationProvider>();

                var calculatorValid = new ValidatableCalculator(Calculator, ProjectInfos).Validate();

                var designParametersViewModels = Design.DesignLines.ToList();
                // Validity is checked against the current rectangular geometry, so changing the
                // geometry can change which lines are sent.
                var designParametersList = designParametersViewModels
                    .Where(x => new ValidatableRectangularDesignParameters(x.DesignParameters, Calculator.CalculationParameters.RectangularSectionGeometry).Validate())
                    .Select(x => x.DesignParameters)
                    .ToList();

                // Envelope is left null and DefaultCalculation is false for this line-by-line
                // calculation. The same input shape is used by the T-section path.
                var input = new RectangularDesignCalculationInput
                {
                    Envelope = null,
                    DesignParameters = designParametersList,
                    Geometry = Calculator.CalculationParameters.RectangularSectionGeometry,
                    WallMaterial = Calculator.WallMaterial,
                    DefaultCalculation = false
                };

                var results = await Task.Run(() =>
                    calculationProvider.CalculateDesignLines(ResultsParameters, input));

                if (results == null)
                {
                    return;
                }

                var resultIndex = 0;
                // Results come back only for valid lines, in list order. Each valid line takes the
                // next result and each invalid line is cleared. For example, lines A valid, B
                // invalid, C valid with results [r0, r1] give A=r0, B=null, C=r1.
                for (var i = 0; i < Design.DesignLines.Count; i++)
                {
                    if (resultIndex > results.Count)
                    {
                        break;
                    }
                    // The index check covers DesignLines having grown since the snapshot, which is
                    // possible because the provider call was awaited. Contains matches the
                    // parameter objects gathered before the call.
                    if (i >= designParametersViewModels.Count || !designParametersList.Contains(designParametersViewModels[i].DesignParameters))
                    {
                        Design.DesignLines[i].Results = null;
                    }
                    else
                    {
                        Design.DesignLines[i].Results = results[resultIndex];
                        resultIndex++;
                    }
                }
                // The selected line's charts and card are redrawn only when the calculator as a
                // whole validates.
                if (calculatorValid)
                {
                    UpdateRectangularResultsFromSelectedLine();
                }
            }
            catch (Exception ex)
            {
                CommonServiceLocator.ServiceLocator.Current.GetInstance<ILoggerService>().Error($"{ex.Message}: {ex.StackTrace}");
            }
        }
        /// <summary>
        /// Redraws the rectangular result card and the stress-curve annotations for the selected
        /// line from the Results already stored on it, without recalculating.
        /// </summary>
        private void UpdateRectangularResultsFromSelectedLine()
        {
            var designParametersValidated = Design.SelectedLineDesignViewModel != null
                && new ValidatableRectangularDesignParameters(Design.SelectedLineDesignViewModel.DesignParameters, Calculator.CalculationParameters.RectangularSectionGeometry).Validate();
            // With no selected line, or one whose parameters fail validation against the current
            // geometry, the five result charts are reset, the calculation view model is refreshed
            // with nulls, annotations are emptied and details are hidden.
            if (Design.SelectedLineDesignViewModel == null || !designParametersValidated)
            {
                Task.WhenAll(ChartHelper.ResetGraphAsync(RectangularCalculatorResultsCardViewModel.StrainChart),
                    ChartHelper.ResetGraphAsync(RectangularCalculatorResultsCardViewModel.AsideDrawSls),
                    ChartHelper.ResetGraphAsync(RectangularCalculatorResultsCardViewModel.AsideDrawUls),
                    ChartHelper.ResetGraphAsync(RectangularCalculatorResultsCardViewModel.StrainChartSls),
                    ChartHelper.ResetGraphAsync(RectangularCalculatorResultsCardViewModel.StrainChartUls));

                RectangularCalculatorResultsCardViewModel.ReinforcedConcreteCalcViewModel.Refresh(null, _context, null, true);
                StressesCharts.ConcreteCurve.AnnotationsCollection = new AnnotationsCollection();
                StressesCharts.SteelCurve.AnnotationsCollection = new AnnotationsCollection();
                StressesCharts.Update();

                RectangularCalculatorResultsCardViewModel.ShowDetails = false;

                return;
            }
            // A valid selected line with no results yet leaves the charts exactly as they are.
            var results = Design.SelectedLineDesignViewModel.Results;
            if (results == null)
            {
                return;
            }

            // The sign of the selected line's moment chooses which bending direction to annotate.
            // For example, -12 kNm uses NegativeFlexural, while 0 or +8 kNm uses PositiveFlexural.
            if (Design.SelectedLineDesignViewModel.MUls.Value.KilonewtonMeters < 0)
            {
                StressesCharts.AddConcreteAnnotation(results.Design.Uls.NegativeFlexural.EpsilonConcreteMax
                                                     , Design.SelectedLineDesignViewModel.UlsSituation);
                StressesCharts.AddSteelAnnotation(results.Design.Uls.NegativeFlexural.As2Needed,
                            results.Design.Uls.NegativeFlexural.EpsilonS1,
                            results.Design.Uls.NegativeFlexural.EpsilonS2,
                            Design.SelectedLineDesignViewModel.UlsSituation);
            }
            else
            {
                StressesCharts.AddConcreteAnnotation(results.Design.Uls.PositiveFlexural.EpsilonConcreteMax
                    , Design.SelectedLineDesignViewModel.UlsSituation);
                StressesCharts.AddSteelAnnotation(results.Design.Uls.PositiveFlexural.As2Needed,
                            results.Design.Uls.PositiveFlexural.EpsilonS1,
                            results.Design.Uls.PositiveFlexural.EpsilonS2,
                            Design.SelectedLineDesignViewModel.UlsSituation);
            }

            // Update is called after both annotations are added, so the two stress curves redraw
            // together.
            StressesCharts.Update();

            RectangularCalculatorResultsCardViewModel.Refresh(results, Calculator.CalculationParameters, Design.SelectedLineDesignViewModel.DesignParameters);
        }
        /// <summary>
        /// Mirrors RefreshCalculationAsync, but results are read back from stored files through
        /// ResultsLoaderHelper instead of being calculated, which is what SetDatas needs when a
        /// project opens.
        /// </summary>
        private void LoadResults()
        {
            if (IsRectangular)
            {
                LoadRectangularResults();
            }
            else if (IsCircular)
            {
                LoadCircularResults();
            }
            else
            {
                LoadTResults();
            }

        }
        /// <summary>
        /// A new instance is built on each access from the current project path and current case
        /// id, so a calculation started after a case switch saves under the new case. The result
        /// file path is derived from the project file path by the resolver.
        /// </summary>
        private SaveResultsParameters ResultsParameters => new()
        {
            FilePath = _context.ProjectInfos.ProjectFilePath,
            ResultFilePath = ResultFilePathResolver.GetResultFilePath(_context.ProjectInfos.ProjectFilePath),
            CaseId = _context.ProjectCaseManager.CurrentCase.Id
        };


        /// <summary>
        /// Loads stored T-section results and maps them to the lines with the same valid-line
        /// ordering used by RefreshTSectionCalculationAsync. It does not touch the charts or the
        /// result card.
        /// </summary>
        private void LoadTResults()
        {
            try
            {
                var designParametersViewModels = TSectionDesign.DesignLines.ToList();
                var designParametersList = designParametersViewModels
                    .Where(x => new ValidatableTSectionDesignParameters(x.DesignParameters, Calculator.CalculationParameters.TSectionGeometry).Validate())
                    .Select(x => x.DesignParameters)
                    .ToList();
                // Stored results are taken to be in the same order as the lines that pass
                // validation now. If validity has changed since they were saved, results can land
                // on different lines.
                var results = ResultsLoaderHelper.LoadCalculatorTSectionResults(_context);

                if (results == null)
                {
                    return;
                }

                var resultIndex = 0;
                for (var i = 0; i < TSectionDesign.DesignLines.Count; i++)
                {
                    if (resultIndex > results.Count)
                    {
                        break;
                    }
                    if (!designParametersList.Contains(designParametersViewModels[i].DesignParameters))
                    {
                        TSectionDesign.DesignLines[i].Results = null;
                    }
                    else
                    {
                        TSectionDesign.DesignLines[i].Results = results[resultIndex];
                        resultIndex++;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonServiceLocator.ServiceLocator.Current.GetInstance<ILoggerService>().Error($"{ex.Message}: {ex.StackTrace}");
            }
        }
        /// <summary>
        /// Loads stored results only for the selected circular line, pairing them in order with the
        /// loads that pass their own validation. Calculator and design-parameter validity are not
        /// checked here.
        /// </summary>
        private void LoadCircularResults()
        {
            try
            {
                if (CircularDesign.SelectedLineDesignViewModel == null)
                {
                    return;
                }

                var results = ResultsLoaderHelper.LoadCalculatorCircularResults(_context);
                if (results == null)
                {
                    return;
                }

                var loadSections = CircularDesign.SelectedLineDesignViewModel
                    .DesignParameters.Loads
                    .Where(x => new ValidatableCircularLoadSection(x).Validate())
                    .ToList();

                // Same pairing as in RefreshCircularCalculationAsync: it stops at the shorter of
                // the two lists, and each result is tagged with its load section.
                for (var i = 0; i < loadSections.Count && i < results.Count; i++)
                {
                    var loadSection = loadSections[i];
                    results[i].Loads = loadSection;
                    foreach (ICircularLoadViewModel loadVm in CircularDesign.SelectedLineDesignViewModel.Loads)
                    {
                        if (loadVm.LoadsSection == loadSection)
                        {
                            loadVm.LoadsSectionResult = results[i];
                        }
                    }
                }

                // ResetResult runs on every load after the stored results have been assigned, as
                // UpdateCircularResultsFromSelectedLine does after a calculation.
                foreach (ICircularLoadViewModel loadVm in CircularDesign.SelectedLineDesignViewModel.Loads)
                {
                    loadVm.ResetResult();
                }
            }
            catch (Exception ex)
            {
                CommonServiceLocator.ServiceLocator.Current.GetInstance<ILoggerService>().Error($"{ex.Message}: {ex.StackTrace}");
            }
            // Sits outside the try block, so it also runs after a logged exception, but not after
            // either early return.
            CircularDesign.Refresh();
        }

        /// <summary>
        /// Loads stored rectangular results onto the lines with the same valid-line ordering, then
        /// annotates the stress curves and fills the result card for the selected line, in the same
        /// way as the calculated path.
        /// </summary>
        private void LoadRectangularResults()
        {
            try
            {
                var results = ResultsLoaderHelper.LoadCalculatorRectangularResults(_context);
                if (results == null)
                {
                    return;
                }
                var designParametersViewModels = Design.DesignLines.ToList();
                var designParametersList = designParametersViewModels
                    .Where(x => new ValidatableRectangularDesignParameters(x.DesignParameters, Calculator.CalculationParameters.RectangularSectionGeometry).Validate())
                    .Select(x => x.DesignParameters)
                    .ToList();
                var resultIndex = 0;
                for (var i = 0; i < Design.DesignLines.Count; i++)
                {
                    if (resultIndex > results.Count)
                    {
                        break;
                    }
                    if (i >= designParametersViewModels.Count || !designParametersList.Contains(designParametersViewModels[i].DesignParameters))
                    {
                        Design.DesignLines[i].Results = null;
                    }
                    else
                    {
                        Design.DesignLines[i].Results = results[resultIndex];
                        resultIndex++;
                    }
                }

                _ = new ValidatableRectangularDesignParameters(Design.SelectedLineDesignViewModel.DesignParameters, Calculator.CalculationParameters.RectangularSectionGeometry).Validate();
                var selectedLineResults = Design.SelectedLineDesignViewModel.Results;
                if (selectedLineResults == null)
                {
                    return;
                }

                // Same sign rule as in UpdateRectangularResultsFromSelectedLine: a negative moment
                // selects NegativeFlexural, zero or positive selects PositiveFlexural.
                if (Design.SelectedLineDesignViewModel.MUls.Value.KilonewtonMeters < 0)
                {
                    StressesCharts.AddConcreteAnnotation(selectedLineResults.Design.Uls.NegativeFlexural.EpsilonConcreteMax
                        , Design.SelectedLineDesignViewModel.UlsSituation);
                    StressesCharts.AddSteelAnnotation(selectedLineResults.Design.Uls.NegativeFlexural.As2Needed,
                                selectedLineResults.Design.Uls.NegativeFlexural.EpsilonS1,
                                selectedLineResults.Design.Uls.NegativeFlexural.EpsilonS2,
                                Design.SelectedLineDesignViewModel.UlsSituation);
                }
                else
                {
                    StressesCharts.AddConcreteAnnotation(selectedLineResults.Design.Uls.PositiveFlexural.EpsilonConcreteMax
                        , Design.SelectedLineDesignViewModel.UlsSituation);
                    StressesCharts.AddSteelAnnotation(selectedLineResults.Design.Uls.PositiveFlexural.As2Needed,
                                selectedLineResults.Design.Uls.PositiveFlexural.EpsilonS1,
                                selectedLineResults.Design.Uls.PositiveFlexural.EpsilonS2,
                                Design.SelectedLineDesignViewModel.UlsSituation);
                }

                StressesCharts.Update();

                // The card receives the selected line's stored results together with the current
                // calculation parameters and that line's design parameters.
                RectangularCalculatorResultsCardViewModel.Refresh(selectedLineResults, Calculator.CalculationParameters, Design.SelectedLineDesignViewModel.DesignParameters);
            }
            catch (Exception ex)
            {
                CommonServiceLocator.ServiceLocator.Current.GetInstance<ILoggerService>().Error($"{ex.Message}: {ex.StackTrace}");
            }
        }
        /// <summary>
        /// T-section counterpart of RefreshRectangularCalculationAsync. It validates against the
        /// T-section geometry and calls the T-section provider method with the same Envelope null
        /// and DefaultCalculation false settings.
        /// </summary>
        private async Task RefreshTSectionCalculationAsync()
        {
            try
            {
                var calculationProvider = Current.GetInstance<IScageCalculationProvider>();

                var calculatorValid = new ValidatableCalculator(Calculator, ProjectInfos).Validate();

                var designParametersViewModels = TSectionDesign.DesignLines.ToList();
                var designParametersList = designParametersViewModels
                    .Where(x => new ValidatableTSectionDesignParameters(x.DesignParameters, Calculator.CalculationParameters.TSectionGeometry).Validate())
                    .Select(x => x.DesignParameters)
                    .ToList();

                var input = new TSectionDesignCalculationInput
                {
                    Envelope = null,
                    DesignParameters = designParametersList,
                    Geometry = Calculator.CalculationParameters.TSectionGeometry,
                    WallMaterial = Calculator.WallMaterial,
                    DefaultCalculation = false
                };

                var results = await Task.Run(() =>
                    calculationProvider.CalculateTSectionDesignLines(ResultsParameters, input));

                if (results == null)
                {
                    return;
                }

                // Same mapping rule: valid lines consume results in order and invalid lines get
                // null, so lines A valid, B invalid give A=results[0], B=null.
                var resultIndex = 0;
                for (var i = 0; i < TSectionDesign.DesignLines.Count; i++)
                {
                    if (resultIndex > results.Count)
                    {
                        break;
                    }
                    if (!designParametersList.Contains(designParametersViewModels[i].DesignParameters))
                    {
                        TSectionDesign.DesignLines[i].Results = null;
                    }
                    else
                    {
                        TSectionDesign.DesignLines[i].Results = results[resultIndex];
                        resultIndex++;
                    }
                }

                // As for rectangles, line results are stored whatever the calculator validity, but
                // the selected-line display is redrawn only when the calculator validates.
                if (calculatorValid)
                {
                    UpdateTSectionResultsFromSelectedLine();
                }
            }
            catch (Exception ex)
            {
                CommonServiceLocator.ServiceLocator.Current.GetInstance<ILoggerService>().Error($"{ex.Message}: {ex.StackTrace}");
            }
        }
        /// <summary>
        /// T-section counterpart of UpdateRectangularResultsFromSelectedLine. It works on the
        /// T-section result card and validates against the T-section geometry; the stress-curve
        /// annotations are shared with the rectangular path.
        /// </summary>
        private void UpdateTSectionResultsFromSelectedLine()
        {
            var designParametersValidated = TSectionDesign.SelectedLineDesignViewModel != null
                && new ValidatableTSectionDesignParameters(TSectionDesign.SelectedLineDesignViewModel.DesignParameters, Calculator.CalculationParameters.TSectionGeometry).Validate();
            if (TSectionDesign.SelectedLineDesignViewModel == null || !designParametersValidated)
            {
                Task.WhenAll(ChartHelper.ResetGraphAsync(SectionTCalculatorResultsCardViewModel.StrainChart),
                    ChartHelper.ResetGraphAsync(SectionTCalculatorResultsCardViewModel.AsideDrawSls),
                    ChartHelper.ResetGraphAsync(SectionTCalculatorResultsCardViewModel.AsideDrawUls),
                    ChartHelper.ResetGraphAsync(SectionTCalculatorResultsCardViewModel.StrainChartSls),
                    ChartHelper.ResetGraphAsync(SectionTCalculatorResultsCardViewModel.StrainChartUls));

                SectionTCalculatorResultsCardViewModel.ReinforcedConcreteCalcViewModel.Refresh(null, _context, null, true);
                StressesCharts.ConcreteCurve.AnnotationsCollection = new AnnotationsCollection();
                StressesCharts.SteelCurve.AnnotationsCollection = new AnnotationsCollection();
                StressesCharts.Update();

                SectionTCalculatorResultsCardViewModel.ShowDetails = false;

                return;
            }
            var results = TSectionDesign.SelectedLineDesignViewModel.Results;
            if (results == null)
            {
                return;
            }

            // A negative moment on the selected T-section line annotates NegativeFlexural values;
            // zero or positive annotates PositiveFlexural.
            if (TSectionDesign.SelectedLineDesignViewModel.MUls.Value.KilonewtonMeters < 0)
            {
                StressesCharts.AddConcreteAnnotation(results.Design.Uls.NegativeFlexural.EpsilonConcreteMax
                                                     , TSectionDesign.SelectedLineDesignViewModel.UlsSituation);
                StressesCharts.AddSteelAnnotation(results.Design.Uls.NegativeFlexural.As2Needed,
                            results.Design.Uls.NegativeFlexural.EpsilonS1,
                            results.Design.Uls.NegativeFlexural.EpsilonS2,
                            TSectionDesign.SelectedLineDesignViewModel.UlsSituation);
            }
            else
            {
                StressesCharts.AddConcreteAnnotation(results.Design.Uls.PositiveFlexural.EpsilonConcreteMax
                    , TSectionDesign.SelectedLineDesignViewModel.UlsSituation);
                StressesCharts.AddSteelAnnotation(results.Design.Uls.PositiveFlexural.As2Needed,
                            results.Design.Uls.PositiveFlexural.EpsilonS1,
                            results.Design.Uls.PositiveFlexural.EpsilonS2,
                            TSectionDesign.SelectedLineDesignViewModel.UlsSituation);
            }

            StressesCharts.Update();

            SectionTCalculatorResultsCardViewModel.Refresh(results, Calculator.CalculationParameters, TSectionDesign.SelectedLineDesignViewModel.DesignParameters);
        }

        /// <summary>
        /// Forwards Update to every child except the two result cards, with the base class first.
        /// </summary>
        public override void Update()
        {
            base.Update();
            GeometryViewModel.Update();
            StandardAnnex.Update();
            SteelEditor.Update();
            ConcreteEditor.Update();
            PartialFactors.Update();
            StressesCharts.Update();
            Design.Update();
            TSectionDesign.Update();
            CircularDesign.Update();
        }

        /// <summary>
        /// Recalculates before RefreshVm, so the section flags and HasResults are raised only after
        /// results have been written. Each branch catches and logs its own exceptions, so none
        /// reach this async void method.
        /// </summary>
        public override async void Refresh()
        {
            base.Refresh();
            await RefreshCalculationAsync();
            RefreshVm();
        }
        /// <summary>
        /// Unlike Refresh, the polygonal sections are not recalculated here; the selected line is
        /// only redrawn from the results already stored. Circular sections do recalculate, blocking
        /// until done.
        /// </summary>
        public void RefreshSync()
        {
            base.Refresh();
            if (IsRectangular)
            {
                UpdateRectangularResultsFromSelectedLine();
            }
            else if (IsCircular)
            {
                // The circular refresh runs on a pool thread and is waited on there, so its awaits
                // continue on pool threads rather than on the blocked caller's context.
                Task.Run(RefreshCircularCalculationAsync).GetAwaiter().GetResult();
            }
            else
            {
                UpdateTSectionResultsFromSelectedLine();
            }
            RefreshVm();
        }
        /// <summary>
        /// The four section flags and HasResults are computed properties that raise no change
        /// events themselves, so they are announced here after each refresh. Every child is
        /// refreshed after them.
        /// </summary>
        private void RefreshVm()
        {
            OnPropertyChanged(nameof(IsRectangular));
            OnPropertyChanged(nameof(IsPolygon));
            OnPropertyChanged(nameof(IsCircular));
            OnPropertyChanged(nameof(IsTSection));
            OnPropertyChanged(nameof(HasResults));
            GeometryViewModel.Refresh();
            StandardAnnex.Refresh();
            SteelEditor.Refresh();
            ConcreteEditor.Refresh();
            PartialFactors.Refresh();
            StressesCharts.Refresh();
            RectangularCalculatorResultsCardViewModel.Refresh();
            SectionTCalculatorResultsCardViewModel.Refresh();
            Design.Refresh();
            TSectionDesign.Refresh();
            CircularDesign.Refresh();
        }

        /// <summary>
        /// Disconnects every child connected in ConnectMessaging, plus the three design view
        /// models.
        /// </summary>
        public override void DisconnectMessaging()
        {
            base.DisconnectMessaging();
            GeometryViewModel.DisconnectMessaging();
            StandardAnnex.DisconnectMessaging();
            ConcreteEditor.DisconnectMessaging();
            SteelEditor.DisconnectMessaging();
            PartialFactors.DisconnectMessaging();
            RectangularCalculatorResultsCardViewModel.DisconnectMessaging();
            SectionTCalculatorResultsCardViewModel.DisconnectMessaging();
            Design.DisconnectMessaging();
            TSectionDesign.DisconnectMessaging();
            CircularDesign.DisconnectMessaging();
        }

        /// <summary>
        /// The base class goes first so _context holds the new file before any child reads it.
        /// </summary>
        public override void SetDatas(IScageFile scageFile)
        {
            base.SetDatas(scageFile);

            RectangularCalculatorResultsCardViewModel.SetDatas(_context);
            SectionTCalculatorResultsCardViewModel.SetDatas(_context);

            GeometryViewModel.SetDatas(_context);
            StandardAnnex.SetDatas(_context);
            SteelEditor.SetDatas(_context);
            ConcreteEditor.SetDatas(_context);
            PartialFactors.SetDatas(_context);

            // The stress curves take the wall material separately from the context, read from the
            // calculator of the file just set.
            StressesCharts.SetDatas(Calculator.WallMaterial, _context);

            // The rectangular design is made editable before it receives data. All three design
            // view models get the context with the same true flag.
            Design.IsReadOnly = false;
            Design.SetDatas(_context, true);
            TSectionDesign.SetDatas(_context, true);
            CircularDesign.SetDatas(_context, true);
            // Runs last because it reads the design lines that the SetDatas calls above have just
            // filled.
            LoadResults();
        }

        /// <summary>
        /// Read from _context on every access, like Calculator, so validation always uses the
        /// current file's project information.
        /// </summary>
        private IProjectInfos ProjectInfos => _context.ProjectInfos;

        // properties
        public IGeometryEditorCalculatorViewModel GeometryViewModel { get; }
        /// <summary>
        /// Get-only and set once in the constructor, so each child instance lives as long as this
        /// view model and is disposed with it.
        /// </summary>
        public IStandardAnnexCalculatorViewModel StandardAnnex { get; }
        public IPartialFactorCalculatorViewModel PartialFactors { get; }
        public IConcreteEditorCalculatorViewModel ConcreteEditor { get; }
        public ISteelEditorCalculatorViewModel SteelEditor { get; }
        public IStressesCurvesViewModel StressesCharts { get; }
        public IRectangularCalculatorDesignGraphCardViewModel RectangularCalculatorResultsCardViewModel { get; }
        public ISectionTCalculatorDesignGraphCardViewModel SectionTCalculatorResultsCardViewModel { get; }
        public IRectangularDesignViewModel Design { get; }
        public ICalculatorTSectionDesignViewModel TSectionDesign { get; }
        public ICircularDesignViewModel CircularDesign { get; }

        public object UndoRootValue { get; set; }

        /// <summary>
        /// Disposes all eleven children after the base class, which matches the set of child view
        /// models injected in the constructor.
        /// </summary>
        protected override void ManagedDispose()
        {
            base.ManagedDispose();
            PartialFactors.Dispose();
            ConcreteEditor.Dispose();
            SteelEditor.Dispose();
            StressesCharts.Dispose();
            StandardAnnex.Dispose();
            Design.Dispose();
            TSectionDesign.Dispose();
            CircularDesign.Dispose();
            RectangularCalculatorResultsCardViewModel.Dispose();
            SectionTCalculatorResultsCardViewModel.Dispose();
            GeometryViewModel.Dispose();
        }
    }
}
