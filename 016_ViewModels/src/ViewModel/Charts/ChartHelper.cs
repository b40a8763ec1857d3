/*
 * Fills a graph-with-table view model with the envelope results for one selected graph kind, then
 * renders it. UpdateChartsAsync picks a Show* method that copies one series collection and its
 * bounds into the view model: the rounded extremes and an X range padded on each side, plus a
 * complementary value and legend flags. For circular projects it can then add dashed horizontal
 * lines for personalized levels. These read the X range just set, so the order of steps matters.
 * Localized axis titles and units are written last, rendering runs through Task.Run, and
 * exceptions are logged rather than rethrown.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using OxyPlot;
using Providers.DataFormater;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.SharedCage;
using System.Windows.Media;
using SydeNo.GraphWithTable.ViewModel;
using Localisation = SydeNo.Localisation;
using Log = SydeNo.Logging;
using ViewModels.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using CommonServiceLocator;

namespace ViewModels.ViewModel.Charts;

public class ChartHelper
{
	/// <summary>
	/// Read for the section type, the personalized levels, the work-width setting and the phasage
	/// legends.
	/// </summary>
	private readonly IScageProject _scageProject;
	/// <summary>
	/// Supplies the unit system used for level conversion and for every unit string.
	/// </summary>
	private readonly IProjectInfos _infos;
	/// <summary>
	/// Only checked for null and logged by name; a null envelope makes every update a reset.
	/// </summary>
	private readonly IEnvelope _envelope;

	public ChartHelper(IScageProject scageProject, IEnvelope envelope, IProjectInfos infos)
	{
		_scageProject = scageProject;
		_infos = infos;
		_envelope = envelope;
	}

	/// <summary>
	/// Order of steps: set series and X range, then add level lines (they span the current X
	/// range), then titles, then Render. If results is null, the Show* methods return at once, so
	/// the old series stay but titles are still rewritten and rendered again. Any exception inside
	/// is logged with its stack trace and not rethrown.
	/// </summary>
	public async Task UpdateChartsAsync(IGraphWithTableViewModel vm, EnvelopeGraphResult? results, EnumGraph graph, bool isCircular, bool addPersonalizedLevels = false)
	{
		try
		{
			// A missing envelope clears the chart to the empty reset state and skips titles and
			// level lines.
			if (_envelope == null)
			{
				await ResetGraphAsync(vm);
				ServiceLocator.Current.GetInstance<Log.ILoggerService>().Info("Envelope null");
				return;
			}

			// Only the Bending graph treats an empty series collection as "nothing to show". Other
			// graphs go on with whatever collection and bounds they get.
			if (results != null && results.Bending.Count == 0 && graph == EnumGraph.Bending)
			{
				await ResetGraphAsync(vm);
				ServiceLocator.Current.GetInstance<Log.ILoggerService>().Info("Bending null");
				return;
			}

			// Every case pads the X axis by 0.15 of the data span on each side. There is no
			// default branch, so an unlisted graph kind leaves the series untouched but still gets
			// titles and a render.
			switch (graph)
			{
				case EnumGraph.Bending:
					ShowBendingResults(vm, 0.15, results);
					break;

				case EnumGraph.BendingX:
					ShowBendingXResults(vm, 0.15, results);
					break;

				case EnumGraph.BendingY:
					ShowBendingYResults(vm, 0.15, results);
					break;

				case EnumGraph.Shear:
					ShowShearResults(vm, 0.15, results);
					break;

				case EnumGraph.ShearX:
					ShowShearXResults(vm, 0.15, results);
					break;

				case EnumGraph.ShearY:
					ShowShearYResults(vm, 0.15, results);
					break;

				case EnumGraph.Axial:
					ShowAxialResults(vm, 0.15, results, isCircular);
					break;

				case EnumGraph.Longitudinal:
					ShowLongitudinalResults(vm, 0.15, results, isCircular);
					break;

				case EnumGraph.Transversal:
					ShowTransversalResults(vm, 0.15, results);
					break;

				case EnumGraph.TauFlexuralMobilised:
					ShowTauFlexuralMobilised(vm, 0.15, results);
					break;

				case EnumGraph.MCombined:
					ShowMCombined(vm, 0.15, results);
					break;

				case EnumGraph.TauShearMobilised:
					ShowTauShearMobilised(vm, 0.15, results);
					break;

				case EnumGraph.VCombined:
					ShowVCombined(vm, 0.15, results);
					break;

				case EnumGraph.TensileSteelStress:
					ShowTensileSteelStress(vm, 0.15, results);
					break;

				case EnumGraph.ConcreteCompressiveStress:
					ShowConcreteCompressiveStress(vm, 0.15, results);
					break;

				case EnumGraph.CircularSlsCrack:
					ShowCircularSlsCrack(vm, 0.15, results);
					break;
			}

			// The levels depend on the project's section type, not on the isCircular argument, so
			// the two can disagree.
			if (addPersonalizedLevels && _scageProject.CalculationParameters.SectionType == WallSectionType.Circular)
			{
				// Every level is drawn, 0 m too (a level is never unset: UnitsNet 5 takes no NaN).
				foreach (var level in _scageProject.CircularCage.PersonnalizedLevels)
				{
					// Exactly the level that Equals the selected one is drawn highlighted;
					// duplicates of it are all highlighted.
					AddPersonalizedLevel(vm, level, _scageProject.CircularCage.SelectedPersonnalizedLevel.Equals(level));
				}
			}

			ServiceLocator.Current.GetInstance<Log.ILoggerService>().Info($"Draw envelope: {graph} {_envelope.Name}");
			UpdateChartsTitle(vm, graph, _scageProject, _infos, isCircular);
			// Render is invoked on a thread-pool thread, and the method completes once it returns.
			await Task.Run(() => vm.Render());
		}
		catch (Exception e)
		{
			ServiceLocator.Current.GetInstance<Log.ILoggerService>().Error($"{e.Message}: {e.StackTrace}" );
		}
	}

	/// <summary>
	/// Draws one personalized level as a horizontal segment across the chart at the level's height.
	/// It only spans the current GraphXMinValue..GraphXMaxValue, so it must run after a Show*
	/// method has set them. It is kept out of the table and the legend.
	/// </summary>
	private void AddPersonalizedLevel(IGraphWithTableViewModel graph, UnitsNet.Length level, bool isSelected)
	{
		// Create a new series for the personalized level
		ISeries levelSeries = new LineSeries(FormatNumber, FormatNumber)
		{
			DataPointValues = new ObservableCollection<DataPoint>(),
			StrokeThickness = 1, // Set line thickness to 1
			LineStyle = LineStyle.Dash, // Dashed line for visual distinction
			Color = isSelected ? Colors.OrangeRed : Colors.Gray, // Highlight the selected level
			Graphlegend = SydeNo.Localisation.LocalizationProvider.Get("PersonnalizedLevel") ?? "",
			ShowInTable = false,
			ShowInLegend = false
		};

		// The level is converted to the same MeterLength display unit used for the Y axis title,
		// so the line sits on the plotted level scale.
		var newValueX = DataFormatter.Formater(level, EnumDataFormat.MeterLength).GetDouble(_infos.UnitSystem);
		// Add points to the line series
		levelSeries.DataPointValues.Add(new DataPoint(graph.GraphXMinValue, newValueX));
		// Two points at the left and right X limits with the same Y produce the horizontal line.
		levelSeries.DataPointValues.Add(new DataPoint(graph.GraphXMaxValue, newValueX));

		// Add the new series to the plot model
		graph.SeriesCollection.Add(levelSeries);
	}


	#region Charts

	/// <summary>
	/// Puts the chart into a neutral state: shown extremes and X range of -1..1 and fresh empty
	/// series and annotation collections. It then renders, all inside one Task.Run.
	/// </summary>
	public static async Task ResetGraphAsync(IGraphWithTableViewModel vm)
	{
		await Task.Run(() =>
		{
			vm.XMinValue = -1;
			vm.XMaxValue = 1;

			vm.SeriesCollection = new SeriesCollection();
			vm.AnnotationsCollection = new AnnotationsCollection();
			vm.GraphXMaxValue = 1;
			vm.GraphXMinValue = -1;
			vm.Render();
		});
	}

	/// <summary>
	/// XMin/XMax hold the extremes rounded to 2 decimals for display, while the graph range uses
	/// the unrounded values plus padding. This method leaves ShowLeftAndRightLegend as it was
	/// before.
	/// </summary>
	private void ShowBendingResults(IGraphWithTableViewModel vm, double marginCoef, EnvelopeGraphResult results)
	{
		if (results == null)
			return;

		vm.XMinValue = Math.Round(results.Bounds.MinM, 2);
		vm.XMaxValue = Math.Round(results.Bounds.MaxM, 2);
		vm.SeriesCollection = results.Bending;
		// Padding example: MinM -40 and MaxM 60 give a span of 100, so the graph runs from -40 -
		// 15 = -55 to 60 + 15 = 75. Equal min and max give a zero-width range.
		vm.GraphXMaxValue = results.Bounds.MaxM + (marginCoef * (results.Bounds.MaxM - results.Bounds.MinM));
		vm.GraphXMinValue = results.Bounds.MinM - (marginCoef * (results.Bounds.MaxM - results.Bounds.MinM));

		// NaN clears any complementary value left by the Longitudinal or Transversal graphs.
		vm.ComplementaryValue = double.NaN;
	}

	/// <summary>
	/// Same pattern as bending, on the Mx bounds, with the left/right legends hidden.
	/// </summary>
	private void ShowBendingXResults(IGraphWithTableViewModel vm, double marginCoef, EnvelopeGraphResult results)
	{
		if (results == null)
			return;

		vm.XMinValue = Math.Round(results.Bounds.MinMx, 2);
		vm.XMaxValue = Math.Round(results.Bounds.MaxMx, 2);
		vm.SeriesCollection = results.BendingX;
		vm.GraphXMaxValue = results.Bounds.MaxMx + (marginCoef * (results.Bounds.MaxMx - results.Bounds.MinMx));
		vm.GraphXMinValue = results.Bounds.MinMx - (marginCoef * (results.Bounds.MaxMx - results.Bounds.MinMx));
		vm.ComplementaryValue = double.NaN;
		vm.ShowLeftAndRightLegend = false;
	}

	/// <summary>
	/// Same pattern on the My bounds, with the left/right legends hidden.
	/// </summary>
	private void ShowBendingYResults(IGraphWithTableViewModel vm, double marginCoef, EnvelopeGraphResult results)
	{
		if (results == null)
			return;

		vm.XMinValue = Math.Round(results.Bounds.MinMy, 2);
		vm.XMaxValue = Math.Round(results.Bounds.MaxMy, 2);
		vm.SeriesCollection = results.BendingY;
		vm.GraphXMaxValue = results.Bounds.MaxMy + (marginCoef * (results.Bounds.MaxMy - results.Bounds.MinMy));
		vm.GraphXMinValue = results.Bounds.MinMy - (marginCoef * (results.Bounds.MaxMy - results.Bounds.MinMy));
		vm.ComplementaryValue = double.NaN;
		vm.ShowLeftAndRightLegend = false;
	}

	/// <summary>
	/// Shear envelope on the V bounds. Padding, rounding and the cleared complementary value follow
	/// the bending pattern.
	/// </summary>
	private void ShowShearResults(IGraphWithTableViewModel chartVm, double marginCoef, EnvelopeGraphResult results)
	{
		if (results == null)
			return;

		chartVm.XMinValue = Math.Round(results.Bounds.MinV, 2);
		chartVm.XMaxValue = Math.Round(results.Bounds.MaxV, 2);
		chartVm.SeriesCollection = results.Shear;
		chartVm.GraphXMaxValue = results.Bounds.MaxV + (marginCoef * (results.Bounds.MaxV - results.Bounds.MinV));
		chartVm.GraphXMinValue = results.Bounds.MinV - (marginCoef * (results.Bounds.MaxV - results.Bounds.MinV));
		chartVm.ShowLeftAndRightLegend = false;
		chartVm.ComplementaryValue = double.NaN;
	}

	/// <summary>
	/// Same pattern on the Vx bounds.
	/// </summary>
	private void ShowShearXResults(IGraphWithTableViewModel chartVm, double marginCoef, EnvelopeGraphResult results)
	{
		if (results == null)
			return;

		chartVm.XMinValue = Math.Round(results.Bounds.MinVx, 2);
		chartVm.XMaxValue = Math.Round(results.Bounds.MaxVx, 2);
		chartVm.SeriesCollection = results.ShearX;
		chartVm.GraphXMaxValue = results.Bounds.MaxVx + (marginCoef * (results.Bounds.MaxVx - results.Bounds.MinVx));
		chartVm.GraphXMinValue = results.Bounds.MinVx - (marginCoef * (results.Bounds.MaxVx - results.Bounds.MinVx));
		chartVm.ShowLeftAndRightLegend = false;
		chartVm.ComplementaryValue = double.NaN;
		chartVm.ShowLeftAndRightLegend = false;
	}

	/// <summary>
	/// Same pattern on the Vy bounds.
	/// </summary>
	private void ShowShearYResults(IGraphWithTableViewModel chartVm, double marginCoef, EnvelopeGraphResult results)
	{
		if (results == null)
			return;

		chartVm.XMinValue = Math.Round(results.Bounds.MinVy, 2);
		chartVm.XMaxValue = Math.Round(results.Bounds.MaxVy, 2);
		chartVm.SeriesCollection = results.ShearY;
		chartVm.GraphXMaxValue = results.Bounds.MaxVy + (marginCoef * (results.Bounds.MaxVy - results.Bounds.MinVy));
		chartVm.GraphXMinValue = results.Bounds.MinVy - (marginCoef * (results.Bounds.MaxVy - results.Bounds.MinVy));
		chartVm.ShowLeftAndRightLegend = false;
		chartVm.ComplementaryValue = double.NaN;
		chartVm.ShowLeftAndRightLegend = false;
	}
	/// <summary>
	/// The last assignment wins, so the left/right legends show only when the section is not
	/// circular.
	/// </summary>
	private void ShowAxialResults(IGraphWithTableViewModel chartVm, double marginCoef, EnvelopeGraphResult results, bool isCircular)
	{
		if (results == null)
			return;

		chartVm.XMinValue = Math.Round(results.Bounds.MinN, 2);
		chartVm.XMaxValue = Math.Round(results.Bounds.MaxN, 2);
		chartVm.SeriesCollection = results.Axial;
		chartVm.GraphXMaxValue = results.Bounds.MaxN + (marginCoef * (results.Bounds.MaxN - results.Bounds.MinN));
		chartVm.GraphXMinValue = results.Bounds.MinN - (marginCoef * (results.Bounds.MaxN - results.Bounds.MinN));
		chartVm.ShowLeftAndRightLegend = false;
		chartVm.ComplementaryValue = double.NaN;
		chartVm.ShowLeftAndRightLegend = !isCircular;
	}

	/// <summary>
	/// The upper limit is the larger of the padded data maximum and the required minimum raised by
	/// 15% of itself. For example, bounds 2..10 give 11.2, and a required 12 gives 13.8, so 13.8 is
	/// used and the required value stays visible.
	/// </summary>
	private void ShowTransversalResults(IGraphWithTableViewModel chartVm, double marginCoef, EnvelopeGraphResult results)
	{
		if (results == null)
			return;

		chartVm.XMinValue = Math.Round(results.Bounds.MinAsTrans, 2);
		chartVm.XMaxValue = Math.Round(results.Bounds.MaxAsTrans, 2);
		chartVm.SeriesCollection = results.AsTrans;
		chartVm.GraphXMaxValue = Math.Max(results.Bounds.MaxAsTrans + (marginCoef * (results.Bounds.MaxAsTrans - results.Bounds.MinAsTrans)), results.Bounds.MinRequiredAsTrans + (marginCoef * results.Bounds.MinRequiredAsTrans));
		chartVm.GraphXMinValue = results.Bounds.MinAsTrans - (marginCoef * (results.Bounds.MaxAsTrans - results.Bounds.MinAsTrans));
		// The required minimum becomes the complementary value, rounded like the extremes.
		chartVm.ComplementaryValue = Math.Round(results.Bounds.MinRequiredAsTrans, 2);
		chartVm.ShowMinOnGraph = false;
		chartVm.ShowLeftAndRightLegend = false;
	}

	/// <summary>
	/// Non-circular sections widen both limits: the upper with the bottom requirement, the lower
	/// with the top requirement. The bottom requirement becomes the complementary value. Circular
	/// sections widen only the upper limit, with the top requirement, which is also shown as the
	/// complementary value.
	/// </summary>
	private void ShowLongitudinalResults(IGraphWithTableViewModel chartVm, double marginCoef, EnvelopeGraphResult results, bool isCircular)
	{
		if (results == null)
			return;

		chartVm.XMinValue = Math.Round(results.Bounds.MinAsLong, 2);
		chartVm.XMaxValue = Math.Round(results.Bounds.MaxAsLong, 2);
		chartVm.SeriesCollection = results.AsLong;
		if (!isCircular)
		{
			chartVm.GraphXMaxValue = Math.Max(results.Bounds.MaxAsLong + (marginCoef * (results.Bounds.MaxAsLong - results.Bounds.MinAsLong)), results.Bounds.MinRequiredAsLongBottom + (marginCoef * results.Bounds.MinRequiredAsLongBottom));
			// Example: bounds 0..20 pad to -3, and a top requirement of 4 gives 4.6, so Math.Min
			// keeps -3. The requirement only moves the lower limit when its raised value is below
			// the padded minimum.
			chartVm.GraphXMinValue = Math.Min(results.Bounds.MinAsLong - (marginCoef * (results.Bounds.MaxAsLong - results.Bounds.MinAsLong)), results.Bounds.MinRequiredAsLongTop + (marginCoef * results.Bounds.MinRequiredAsLongTop));
			chartVm.ComplementaryValue = Math.Round(results.Bounds.MinRequiredAsLongBottom, 2);
		}
		else
		{
			chartVm.GraphXMaxValue = Math.Max(results.Bounds.MaxAsLong + (marginCoef * (results.Bounds.MaxAsLong - results.Bounds.MinAsLong)), results.Bounds.MinRequiredAsLongTop + (marginCoef * results.Bounds.MinRequiredAsLongTop));
			chartVm.GraphXMinValue = results.Bounds.MinAsLong - (marginCoef * (results.Bounds.MaxAsLong - results.Bounds.MinAsLong));
			chartVm.ComplementaryValue = Math.Round(results.Bounds.MinRequiredAsLongTop, 2);
		}
		chartVm.ShowLeftAndRightLegend = !isCircular;
	}

	/// <summary>
	/// Mobilised flexural ratio, padded and rounded like the other graphs, with no complementary
	/// value.
	/// </summary>
	private void ShowTauFlexuralMobilised(IGraphWithTableViewModel chartVm, double marginCoef, EnvelopeGraphResult results)
	{
		if (results == null)
			return;

		chartVm.XMinValue = Math.Round(results.Bounds.MinTauFlexuralMobilised, 2);
		chartVm.XMaxValue = Math.Round(results.Bounds.MaxTauFlexuralMobilised, 2);
		chartVm.SeriesCollection = results.TauFlexuralMobilised;
		chartVm.GraphXMaxValue = results.Bounds.MaxTauFlexuralMobilised + (marginCoef * (results.Bounds.MaxTauFlexuralMobilised - results.Bounds.MinTauFlexuralMobilised));
		chartVm.GraphXMinValue = results.Bounds.MinTauFlexuralMobilised - (marginCoef * (results.Bounds.MaxTauFlexuralMobilised - results.Bounds.MinTauFlexuralMobilised));
		chartVm.ComplementaryValue = double.NaN;
		chartVm.ShowLeftAndRightLegend = false;
	}

	/// <summary>
	/// Combined moment envelope, same pattern, legends hidden.
	/// </summary>
	private void ShowMCombined(IGraphWithTableViewModel chartVm, double marginCoef, EnvelopeGraphResult results)
	{
		if (results == null)
			return;

		chartVm.XMinValue = Math.Round(results.Bounds.MinMCombined, 2);
		chartVm.XMaxValue = Math.Round(results.Bounds.MaxMCombined, 2);
		chartVm.SeriesCollection = results.MCombined;
		chartVm.GraphXMaxValue = results.Bounds.MaxMCombined + (marginCoef * (results.Bounds.MaxMCombined - results.Bounds.MinMCombined));
		chartVm.GraphXMinValue = results.Bounds.MinMCombined - (marginCoef * (results.Bounds.MaxMCombined - results.Bounds.MinMCombined));
		chartVm.ComplementaryValue = double.NaN;
		chartVm.ShowLeftAndRightLegend = false;
	}

	/// <summary>
	/// Mobilised shear ratio, same pattern, legends hidden.
	/// </summary>
	private void ShowTauShearMobilised(IGraphWithTableViewModel chartVm, double marginCoef, EnvelopeGraphResult results)
	{
		if (results == null)
			return;

		chartVm.XMinValue = Math.Round(results.Bounds.MinTauShearMobilised, 2);
		chartVm.XMaxValue = Math.Round(results.Bounds.MaxTauShearMobilised, 2);
		chartVm.SeriesCollection = results.TauShearMobilised;
		chartVm.GraphXMaxValue = results.Bounds.MaxTauShearMobilised + (marginCoef * (results.Bounds.MaxTauShearMobilised - results.Bounds.MinTauShearMobilised));
		chartVm.GraphXMinValue = results.Bounds.MinTauShearMobilised - (marginCoef * (results.Bounds.MaxTauShearMobilised - results.Bounds.MinTauShearMobilised));
		chartVm.ComplementaryValue = double.NaN;
		chartVm.ShowLeftAndRightLegend = false;
	}

	/// <summary>
	/// Combined shear envelope, same pattern, legends hidden.
	/// </summary>
	private void ShowVCombined(IGraphWithTableViewModel chartVm, double marginCoef, EnvelopeGraphResult results)
	{
		if (results == null)
			return;

		chartVm.XMinValue = Math.Round(results.Bounds.MinVCombined, 2);
		chartVm.XMaxValue = Math.Round(results.Bounds.MaxVCombined, 2);
		chartVm.SeriesCollection = results.VCombined;
		chartVm.GraphXMaxValue = results.Bounds.MaxVCombined + (marginCoef * (results.Bounds.MaxVCombined - results.Bounds.MinVCombined));
		chartVm.GraphXMinValue = results.Bounds.MinVCombined - (marginCoef * (results.Bounds.MaxVCombined - results.Bounds.MinVCombined));
		chartVm.ComplementaryValue = double.NaN;
		chartVm.ShowLeftAndRightLegend = false;
	}

	/// <summary>
	/// Unlike most graphs, the bounds are passed through SanitizeEmptyBounds first, so unusable
	/// bounds become a 0..0 range instead of infinite or huge axis limits.
	/// </summary>
	private void ShowTensileSteelStress(IGraphWithTableViewModel chartVm, double marginCoef, EnvelopeGraphResult results)
	{
		if (results == null)
			return;

		double minV = results.Bounds.MinTensileSteelStress;
		double maxV = results.Bounds.MaxTensileSteelStress;
		SanitizeEmptyBounds(ref minV, ref maxV);

		chartVm.XMinValue = Math.Round(minV, 2);
		chartVm.XMaxValue = Math.Round(maxV, 2);
		chartVm.SeriesCollection = results.TensileSteelStress;
		chartVm.GraphXMaxValue = maxV + (marginCoef * (maxV - minV));
		chartVm.GraphXMinValue = minV - (marginCoef * (maxV - minV));
		chartVm.ComplementaryValue = double.NaN;
		chartVm.ShowLeftAndRightLegend = false;
	}

	/// <summary>
	/// Collapses the pair to 0 and 0 when min exceeds max, either is infinite, or either has
	/// magnitude double.MaxValue. After that the span is 0, so both graph limits and both shown
	/// extremes are 0. NaN fails every test here and passes through unchanged.
	/// </summary>
	private static void SanitizeEmptyBounds(ref double min, ref double max)
	{
		if (min > max || double.IsInfinity(min) || double.IsInfinity(max) ||
			Math.Abs(min) == double.MaxValue || Math.Abs(max) == double.MaxValue)
		{
			min = 0;
			max = 0;
		}
	}

	/// <summary>
	/// Same sanitized path as tensile steel stress, on the concrete stress bounds.
	/// </summary>
	private void ShowConcreteCompressiveStress(IGraphWithTableViewModel chartVm, double marginCoef, EnvelopeGraphResult results)
	{
		if (results == null)
			return;

		double minV = results.Bounds.MinConcreteCompressiveStress;
		double maxV = results.Bounds.MaxConcreteCompressiveStress;
		SanitizeEmptyBounds(ref minV, ref maxV);

		chartVm.XMinValue = Math.Round(minV, 2);
		chartVm.XMaxValue = Math.Round(maxV, 2);
		chartVm.SeriesCollection = results.ConcreteCompressiveStress;
		chartVm.GraphXMaxValue = maxV + (marginCoef * (maxV - minV));
		chartVm.GraphXMinValue = minV - (marginCoef * (maxV - minV));
		chartVm.ComplementaryValue = double.NaN;
		chartVm.ShowLeftAndRightLegend = false;
	}

	/// <summary>
	/// Crack graph bounds are used as they are, without sanitizing.
	/// </summary>
	private void ShowCircularSlsCrack(IGraphWithTableViewModel chartVm, double marginCoef, EnvelopeGraphResult results)
	{
		if (results == null)
			return;

		chartVm.XMinValue = Math.Round(results.Bounds.MinCircularSlsCrack, 2);
		chartVm.XMaxValue = Math.Round(results.Bounds.MaxCircularSlsCrack, 2);
		chartVm.SeriesCollection = results.CircularSlsCrack;
		chartVm.GraphXMaxValue = results.Bounds.MaxCircularSlsCrack + (marginCoef * (results.Bounds.MaxCircularSlsCrack - results.Bounds.MinCircularSlsCrack));
		chartVm.GraphXMinValue = results.Bounds.MinCircularSlsCrack - (marginCoef * (results.Bounds.MaxCircularSlsCrack - results.Bounds.MinCircularSlsCrack));
		chartVm.ComplementaryValue = double.NaN;
		chartVm.ShowLeftAndRightLegend = false;
	}
	#endregion

	#region Titles
	/// <summary>
	/// Writes the Y title and unit, the phasage legends and the per-graph X unit and title. It
	/// returns silently when chartVm or infos is null, but scageProject must be non-null because
	/// the legends are read from it. The IOptionFile is fetched but not used.
	/// </summary>
	public void UpdateChartsTitle(
		IGraphWithTableViewModel chartVm,
		EnumGraph graph,
		IScageProject scageProject,
		IProjectInfos infos,
		bool isCircular
)
	{
		if (chartVm == null || infos == null)
			return;

		var option = ServiceLocator.Current.GetInstance<IOptionFile>();

		// --- Common Y axis (Levels)
		var levelsUnit = DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, infos.UnitSystem);
		chartVm.GraphYTitle = $"{Localisation.LocalizationProvider.Get("Levels")} [{levelsUnit}]";
		// The table header puts the unit on a second line; the graph title keeps it on one line.
		chartVm.TableYTitle = $"{Localisation.LocalizationProvider.Get("Levels")}\n[{levelsUnit}]";
		chartVm.YUnit = levelsUnit;

		// --- Legends (common to all graphs)
		chartVm.LeftLegend = scageProject.Phasage.PhasageParameters.LeftLegendOfGraph;
		chartVm.RightLegend = scageProject.Phasage.PhasageParameters.RightLegendOfGraph;

		/* ---------------------------------------------------------
		 *              PER-GRAPH TITLES / UNITS
		 * --------------------------------------------------------- */
		switch (graph)
		{
			// X units take the form "quantity unit/work width", where the work width is a length
			// unit or the localized cage label (see LocalizedWorkWidth).
			case EnumGraph.Bending:
				chartVm.XUnit = $"{DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonMeterTorque, infos.UnitSystem)}/{LocalizedWorkWidth(scageProject, infos)}";
				chartVm.GraphXTitle =
					$"{Localisation.LocalizationProvider.Get("EnumGraph_Bending")} [{chartVm.XUnit}]";
				break;

			case EnumGraph.BendingX:
				chartVm.XUnit = $"{DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonMeterTorque, infos.UnitSystem)}/{LocalizedWorkWidth(scageProject, infos)}";
				chartVm.GraphXTitle =
					$"{Localisation.LocalizationProvider.Get("EnumGraph_BendingX")} [{chartVm.XUnit}]";
				break;

			case EnumGraph.BendingY:
				chartVm.XUnit = $"{DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonMeterTorque, infos.UnitSystem)}/{LocalizedWorkWidth(scageProject, infos)}";
				chartVm.GraphXTitle =
					$"{Localisation.LocalizationProvider.Get("EnumGraph_BendingY")} [{chartVm.XUnit}]";
				break;

			case EnumGraph.Shear:
				chartVm.XUnit = $"{DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonForce, infos.UnitSystem)}/{LocalizedWorkWidth(scageProject, infos)}";
				chartVm.GraphXTitle =
					$"{Localisation.LocalizationProvider.Get("EnumGraph_Shear")} [{chartVm.XUnit}]";
				break;

			case EnumGraph.ShearX:
				chartVm.XUnit = $"{DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonForce, infos.UnitSystem)}/{LocalizedWorkWidth(scageProject, infos)}";
				chartVm.GraphXTitle =
					$"{Localisation.LocalizationProvider.Get("EnumGraph_ShearX")} [{chartVm.XUnit}]";
				break;

			case EnumGraph.ShearY:
				chartVm.XUnit = $"{DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonForce, infos.UnitSystem)}/{LocalizedWorkWidth(scageProject, infos)}";
				chartVm.GraphXTitle =
					$"{Localisation.LocalizationProvider.Get("EnumGraph_ShearY")} [{chartVm.XUnit}]";
				break;

			case EnumGraph.Axial:
				chartVm.XUnit = $"{DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonForce, infos.UnitSystem)}/{LocalizedWorkWidth(scageProject, infos)}";
				chartVm.GraphXTitle =
					$"{Localisation.LocalizationProvider.Get("EnumGraph_Axial")} [{chartVm.XUnit}]";
				break;

			// Circular sections use the "available section" label. Only this graph and Transversal
			// set ComplementaryValueUnit, so other graphs keep the last one written.
			case EnumGraph.Longitudinal:
				chartVm.XUnit = $"{DataFormatToStringConverter.Convert(EnumDataFormat.SquareCentimeterArea, infos.UnitSystem)}/{LocalizedWorkWidth(scageProject, infos)}";
				chartVm.GraphXTitle = isCircular
					? $"{Localisation.LocalizationProvider.Get("AvailableLongitudinalSection")} [{chartVm.XUnit}]"
					: $"{Localisation.LocalizationProvider.Get("EnumGraph_Longitudinal")} [{chartVm.XUnit}]";
				chartVm.ComplementaryValueUnit = chartVm.XUnit ?? "";
				break;

			case EnumGraph.Transversal:
				// Transversal steel is area per length per work width, with three parts joined by
				// slashes.
				chartVm.XUnit = $"{DataFormatToStringConverter.Convert(EnumDataFormat.SquareCentimeterArea, infos.UnitSystem)}/{DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, infos.UnitSystem)}/{LocalizedWorkWidth(scageProject, infos)}";
				chartVm.GraphXTitle = isCircular
				? $"{Localisation.LocalizationProvider.Get("AvailableTransversalSection")} [{chartVm.XUnit}]"
				: $"{Localisation.LocalizationProvider.Get("EnumGraph_Transversal")} [{chartVm.XUnit}]";
				chartVm.ComplementaryValueUnit = chartVm.XUnit;
				break;

			// Mobilised ratios are plain percentages, with no unit conversion and no work width.
			case EnumGraph.TauFlexuralMobilised:
				chartVm.XUnit = "%";
				chartVm.GraphXTitle = $"{Localisation.LocalizationProvider.Get("EnumGraph_TauFlexuralMobilised")} [{chartVm.XUnit}]";
				break;

			case EnumGraph.MCombined:
				chartVm.XUnit = $"{DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonMeterTorque, infos.UnitSystem)}/{LocalizedWorkWidth(scageProject, infos)}";
				chartVm.GraphXTitle = $"{Localisation.LocalizationProvider.Get("EnumGraph_MCombined")} [{chartVm.XUnit}]";
				break;

			case EnumGraph.TauShearMobilised:
				chartVm.XUnit = "%";
				chartVm.GraphXTitle = $"{Localisation.LocalizationProvider.Get("EnumGraph_TauShearMobilised")} [{chartVm.XUnit}]";
				break;

			case EnumGraph.VCombined:
				chartVm.XUnit = $"{DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonForce, infos.UnitSystem)}/{LocalizedWorkWidth(scageProject, infos)}";
				chartVm.GraphXTitle = $"{Localisation.LocalizationProvider.Get("EnumGraph_VCombined")} [{chartVm.XUnit}]";
				break;

			// Stresses are not divided by the work width. A null unit from the converter falls
			// back to an empty string.
			case EnumGraph.TensileSteelStress:
				chartVm.XUnit = DataFormatToStringConverter.Convert(EnumDataFormat.MegaPascalPressure, infos.UnitSystem) ?? "";
				chartVm.GraphXTitle = $"{Localisation.LocalizationProvider.Get("EnumGraph_TensileSteelStress")} [{chartVm.XUnit}]";
				break;

			case EnumGraph.ConcreteCompressiveStress:
				chartVm.XUnit = DataFormatToStringConverter.Convert(EnumDataFormat.MegaPascalPressure, infos.UnitSystem) ?? "";
				chartVm.GraphXTitle = $"{Localisation.LocalizationProvider.Get("EnumGraph_ConcreteCompressiveStress")} [{chartVm.XUnit}]";
				break;
			// There is no default branch, so an unlisted graph keeps its previous X unit and
			// title.
			case EnumGraph.CircularSlsCrack:
				chartVm.XUnit = DataFormatToStringConverter.Convert(EnumDataFormat.MilimeterLength, infos.UnitSystem) ?? "";
				chartVm.GraphXTitle = $"{Localisation.LocalizationProvider.Get("EnumGraph_CircularSlsCrack")} [{chartVm.XUnit}]";
				break;
		}
	}


	/// <summary>
	/// Returns a length unit only when the project exists, its work width is per unit length and
	/// its section is rectangular. Every other case, including circular sections, returns the
	/// localized cage label. Infos is dereferenced only in the length-unit branch.
	/// </summary>
	public static string LocalizedWorkWidth(IScageProject project, IProjectInfos infos)
	{
		if (project == null ||
			project.WorkWidth != EnumWorkWidth.UnitLength ||
			project.CalculationParameters.SectionType != WallSectionType.Rectangular)
		{
			return Localisation.LocalizationProvider.Get("Cage_");
		}
		else
			return MeterLengthDataFormater.GetUnit(infos.UnitSystem) ?? "";
	}

	/// <summary>
	/// Used for both formatters of the level series. NaN shows as "-", and anything else has two
	/// decimals in the current UI culture, so 3.14159 becomes "3.14", or "3,14" in a culture with a
	/// decimal comma.
	/// </summary>
	public static string FormatNumber(double arg)
	{
		if (double.IsNaN(arg))
			return "-";
		return arg.ToString("F2", CultureInfo.CurrentUICulture);
	}
	#endregion
}
