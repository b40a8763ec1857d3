/*
 * Declares a renderer around a settable chart model. It builds the series for a section's results,
 * picked by an EnumSlsUls value, and a transparent Y series whose zeroX flag is given by the
 * caller.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using SydeNo.GraphWithTable.ViewModel;
namespace ViewModels.ViewModel.Calculator;

public interface IAsideDrawRenderer
{
	IGraphWithTableViewModel ChartModel { get; set; }
	ISeriesCollection GetAsideDrawSeries(ISectionResults results, ICalculationParameters calcParameters, ISectionCalculationParameters designParameters, EnumSlsUls selectedGraph);
	ISeries TransparentOthonormalizedYSeries(bool zeroX, ICalculationParameters calcParams);
}
