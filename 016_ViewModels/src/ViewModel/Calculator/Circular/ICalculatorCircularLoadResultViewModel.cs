/*
 * Declares the result view of one load on a circular section. It wraps the business load result
 * and exposes Uls and Sls bending mobilization rates as display strings. It also carries three
 * chart view models and a drawing service for the Sls stress on the section geometry. RefreshSync
 * is the one method it declares.
 */
using Providers.DrawingService.CircularSection;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using ViewModels.Shared;
namespace ViewModels.ViewModel.Calculator.Circular;

public interface ICalculatorCircularLoadResultViewModel : IDataViewModelBased
{
	ICircularLoadSectionResult ModelResult { get; }
	#region Results
	string UlsMobilizationRateOfBendingStrength { get; }
	string SlsMobilizationRateOfBendingStrength { get; }

	IGraphWithTableViewModel UlsInteractionDiagramOxyModel { get; }
	IGraphWithTableViewModel SlsInteractionDiagramOxyModel { get; }
	IGraphWithTableViewModel SlsStresDiagramOxyModel { get; }
	ICalculatorSectionGeometrySlsStressDrawingService SectionGeometrySlsStressDrawingService { get; }

	void RefreshSync();
	#endregion Results
}
