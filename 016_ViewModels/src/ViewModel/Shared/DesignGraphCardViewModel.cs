/*
 * Builds a card with four charts for one section result: an aside drawing and a strain chart for
 * each of the Sls and Uls cases, plus a detailed-results view model. Refresh with results and
 * parameters is the entry point. It titles all four charts in the project's unit system and fills
 * them from the two injected renderers and the subclass hooks. It then renders them and refreshes
 * the detailed results. The _showElsElu flag, switched by the two commands, picks which pair
 * AsideDraw and StrainChart expose. Subclasses supply the axis bounds, annotations, strain series
 * and extra notifications.
 */
using Providers.DataFormater;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System.Windows.Input;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using ViewModels.Shared;
using ViewModels.ViewModel.Calculator;
using ViewModels.ViewModel.Cards;
using ViewModels.ViewModel.Results;

namespace ViewModels.ViewModel.Shared;

public abstract class DesignGraphCardViewModel : CardViewModel, IDesignGraphCardViewModel
{
    /// <summary>
    /// Both commands are created on first read of their properties and then reused, so every
    /// binding gets the same instance.
    /// </summary>
    protected ICommand _changeSlsUlsToUlsCommand;
    protected ICommand _changeSlsUlsToSlsCommand;
    /// <summary>
    /// Starts at Uls, so AsideDraw and StrainChart return the Uls charts until the Sls command
    /// runs.
    /// </summary>
    protected EnumSlsUls _showElsElu = EnumSlsUls.Uls;
    bool _isDetailsExpanded;
    /// <summary>
    /// The constructor points each renderer's ChartModel at the matching aside chart. The renderer
    /// and the card therefore work on the same chart object.
    /// </summary>
    private readonly IAsideDrawRenderer _asideDrawRendererSls, _asideDrawRendererUls;

    /// <summary>
    /// Refresh calls each bound hook twice, once per aside chart, with the same parameters, so the
    /// Sls and Uls aside charts always share one x range.
    /// </summary>
    protected abstract double GetAsideDrawXMinValue(ICalculationParameters calcParameters);
    protected abstract double GetAsideDrawXMaxValue(ICalculationParameters calcParameters);
    protected abstract bool IsCalculator { get; }
    public abstract bool EnableSlsGraphs { get; set; }
    public abstract bool EnableUlsGraphs { get; set; }
    public abstract void Notify();
    public abstract string LeftLegend { get; }
    public abstract string RightLegend { get; }

    /// <summary>
    /// The result is the second entry of a strain chart's series, placed after the renderer's
    /// transparent series by GetStrainsChartSeries.
    /// </summary>
    protected abstract ISeries GetStrainsSeries(ISectionResults results, ICalculationParameters calcParameters, ISectionCalculationParameters designParameters,
                                               IGraphWithTableViewModel chartModel, EnumSlsUls selectedGraph);

    protected abstract IAnnotationsCollection GetAsideDrawAnnotations(ISectionResults results, ICalculationParameters calcParameters,
                                                                     ISectionCalculationParameters designParameters, EnumSlsUls slsUls);

    /// <summary>
    /// Null while the context holds no project infos. Refresh then behaves as if there were no
    /// results, because the unit system is needed for the axis titles.
    /// </summary>
    protected IProjectInfos? Infos => _context.ProjectInfos;

    public DesignGraphCardViewModel(IConcreteCalcDetailedResultsViewModel detailedResults, IAsideDrawRenderer asideDrawRendererSls, IAsideDrawRenderer asideDrawRendererUls,
                                    IGraphWithTableViewModel asideDrawSls, IGraphWithTableViewModel asideDrawUls, IGraphWithTableViewModel strainChartUls,
                                    IGraphWithTableViewModel strainChartSls, IScageFile scageFile) : base(scageFile)
    {
        ReinforcedConcreteCalcViewModel = detailedResults;
        AsideDrawSls = asideDrawSls;
        AsideDrawUls = asideDrawUls;
        StrainChartUls = strainChartUls;
        // Both strain charts have table population switched off before any data arrives. The aside
        // charts get the same setting through their renderers below.
        StrainChartUls.PopulateTable = false;
        StrainChartSls = strainChartSls;
        StrainChartSls.PopulateTable = false;

        _asideDrawRendererSls = asideDrawRendererSls;
        // After this assignment, _asideDrawRendererSls.ChartModel and AsideDrawSls are the same
        // object. ManagedDispose relies on that to unload the aside charts through the renderers.
        _asideDrawRendererSls.ChartModel = AsideDrawSls;
        _asideDrawRendererSls.ChartModel.PopulateTable = false;
        _asideDrawRendererUls = asideDrawRendererUls;
        _asideDrawRendererUls.ChartModel = AsideDrawUls;
        _asideDrawRendererUls.ChartModel.PopulateTable = false;
    }

    public virtual void Refresh(ISectionResults? results, ICalculationParameters? calcParameters, ISectionCalculationParameters? designParameters)
    {
        // On missing results or infos, only ShowDetails is cleared and raised. The charts keep
        // whatever they showed after the last full refresh.
        if (results is null || Infos is null)
        {
            ShowDetails = false;
            OnPropertyChanged(nameof(ShowDetails));
            return;
        }

        ShowDetails = true;
        OnPropertyChanged(nameof(ShowDetails));

        // A missing translation falls back to an empty title. In the concatenated titles below, C#
        // string concatenation turns a null lookup into an empty string.
        AsideDrawSls.GraphXTitle = LocalizationProvider.Get("SlsSteelSections") ?? "";
        AsideDrawUls.GraphXTitle = LocalizationProvider.Get("UlsSteelSections") ?? "";
        StrainChartSls.GraphXTitle = LocalizationProvider.Get("Stress") + " [" + DataFormatToStringConverter.Convert(EnumDataFormat.MegaPascalPressure, Infos.UnitSystem) + "]";
        StrainChartSls.GraphYTitle = LocalizationProvider.Get("Levels") + " [" + DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, Infos.UnitSystem) + "]";
        // The Uls x axis is always in per mille, whatever the unit system. The Sls x axis uses the
        // unit-system label for megapascal pressure.
        StrainChartUls.GraphXTitle = LocalizationProvider.Get("Strains") + " [‰]";
        StrainChartUls.GraphYTitle = LocalizationProvider.Get("Levels") + " [" + DataFormatToStringConverter.Convert(EnumDataFormat.MeterLength, Infos.UnitSystem) + "]";

        AsideDrawSls.GraphXMaxValue = GetAsideDrawXMaxValue(calcParameters);
        AsideDrawSls.GraphXMinValue = GetAsideDrawXMinValue(calcParameters);
        AsideDrawUls.GraphXMaxValue = GetAsideDrawXMaxValue(calcParameters);
        AsideDrawUls.GraphXMinValue = GetAsideDrawXMinValue(calcParameters);

        // Each case goes through its own renderer with its own EnumSlsUls value, so Sls and Uls
        // series are built independently from the same inputs.
        AsideDrawSls.SeriesCollection = _asideDrawRendererSls.GetAsideDrawSeries(results, calcParameters, designParameters, EnumSlsUls.Sls);
        AsideDrawSls.AnnotationsCollection = GetAsideDrawAnnotations(results, calcParameters, designParameters, EnumSlsUls.Sls);
        AsideDrawUls.SeriesCollection = _asideDrawRendererUls.GetAsideDrawSeries(results, calcParameters, designParameters, EnumSlsUls.Uls);
        AsideDrawUls.AnnotationsCollection = GetAsideDrawAnnotations(results, calcParameters, designParameters, EnumSlsUls.Uls);
        StrainChartUls.SeriesCollection = GetStrainsChartSeries(results, calcParameters, designParameters, StrainChartUls, EnumSlsUls.Uls);
        StrainChartSls.SeriesCollection = GetStrainsChartSeries(results, calcParameters, designParameters, StrainChartSls, EnumSlsUls.Sls);

        // Rendering runs only after all titles, bounds, series and annotations are assigned, so
        // each chart draws once with its complete data.
        AsideDrawSls.Render();
        AsideDrawUls.Render();
        StrainChartUls.Render();
        StrainChartSls.Render();

        // The detailed results are refreshed after the charts, with the shared _context and the
        // subclass's IsCalculator flag.
        ReinforcedConcreteCalcViewModel.Refresh(results, _context, designParameters, IsCalculator);

        // The view binds to the selected pair, so it is told to re-read AsideDraw and StrainChart
        // now that their charts hold new data.
        OnPropertyChanged(nameof(AsideDraw));
        OnPropertyChanged(nameof(StrainChart));
    }

    public override void Update()
    {
        base.Update();
        OnPropertyChanged(nameof(StrainChart));
        OnPropertyChanged(nameof(AsideDraw));
        OnPropertyChanged(nameof(ShowDetails));
    }

    public IConcreteCalcDetailedResultsViewModel ReinforcedConcreteCalcViewModel { get; }

    public IGraphWithTableViewModel AsideDrawUls { get; }
    public IGraphWithTableViewModel AsideDrawSls { get; }

    /// <summary>
    /// Returns AsideDrawSls when _showElsElu is Sls and AsideDrawUls in every other case.
    /// </summary>
    public IGraphWithTableViewModel AsideDraw => _showElsElu == EnumSlsUls.Sls ? AsideDrawSls : AsideDrawUls;


    public IGraphWithTableViewModel StrainChart => _showElsElu == EnumSlsUls.Sls ? StrainChartSls : StrainChartUls;

    public IGraphWithTableViewModel StrainChartUls { get; }
    public IGraphWithTableViewModel StrainChartSls { get; }

    /// <summary>
    /// Virtual, unlike the Sls command, so a subclass can replace it. Notify runs last so the
    /// subclass can raise whatever else depends on the selection.
    /// </summary>
    public virtual ICommand ChangeSlsUlsToUlsCommand
    {
        get
        {
            _changeSlsUlsToUlsCommand ??= new CommunityToolkit.Mvvm.Input.RelayCommand(() =>
            {
                _showElsElu = EnumSlsUls.Uls;
                OnPropertyChanged(nameof(IsUls));
                OnPropertyChanged(nameof(StrainChart));
                Notify();
            });
            return _changeSlsUlsToUlsCommand;
        }
    }

    public ICommand ChangeSlsUlsToSlsCommand
    {
        get
        {
            _changeSlsUlsToSlsCommand ??= new CommunityToolkit.Mvvm.Input.RelayCommand(() =>
            {
                _showElsElu = EnumSlsUls.Sls;
                OnPropertyChanged(nameof(IsUls));
                OnPropertyChanged(nameof(StrainChart));
                Notify();
            });
            return _changeSlsUlsToSlsCommand;
        }
    }

    public bool IsUls => _showElsElu == EnumSlsUls.Uls;


    /// <summary>
    /// SetProperty raises PropertyChanged only when the new value differs from the stored one.
    /// </summary>
    public bool IsDetailsExpanded 
    { 
        get 
        { 
            return _isDetailsExpanded; 
        } 
        set 
        { 
            SetProperty(ref _isDetailsExpanded, value); 
        } 
    }
    /// <summary>
    /// A plain auto-property that raises nothing itself. Every method that changes or depends on it
    /// raises the ShowDetails notification explicitly.
    /// </summary>
    public bool ShowDetails { get; set; }


    /// <summary>
    /// The transparent series from the matching renderer is added first and the subclass strain
    /// series second. For example, selectedGraph Sls uses _asideDrawRendererSls with argument true
    /// and then GetStrainsSeries(..., Sls).
    /// </summary>
    private ISeriesCollection GetStrainsChartSeries(ISectionResults results, ICalculationParameters calcParameters, ISectionCalculationParameters designParameters,
                                                    IGraphWithTableViewModel chartModel, EnumSlsUls selectedGraph)
    {
        var seriesCollection = new SeriesCollection();
        if (selectedGraph == EnumSlsUls.Sls)
            seriesCollection.Add(_asideDrawRendererSls.TransparentOthonormalizedYSeries(true, calcParameters));
        else
            seriesCollection.Add(_asideDrawRendererUls.TransparentOthonormalizedYSeries(true, calcParameters));
        seriesCollection.Add(GetStrainsSeries(results, calcParameters, designParameters, chartModel, selectedGraph));
        return seriesCollection;
    }

    /// <summary>
    /// Re-raises the chart, visibility, enable and selection properties without rebuilding any
    /// chart data. Use the overload with results to recompute.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        OnPropertyChanged(nameof(StrainChart));
        OnPropertyChanged(nameof(AsideDraw));
        OnPropertyChanged(nameof(ShowDetails));
        OnPropertyChanged(nameof(EnableSlsGraphs));
        OnPropertyChanged(nameof(EnableUlsGraphs));
        OnPropertyChanged(nameof(IsUls));
    }

    /// <summary>
    /// Disposes the detailed-results view model and unloads the two aside charts through the
    /// renderers' ChartModel references set in the constructor.
    /// </summary>
    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        ReinforcedConcreteCalcViewModel.Dispose();
        _asideDrawRendererSls.ChartModel.UnloadGraph();
        _asideDrawRendererUls.ChartModel.UnloadGraph();
    }
}
