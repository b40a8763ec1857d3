/*
 * Declares the concrete calculator view model as an undoable view model over an IScageFile. It
 * groups the partial factor, concrete, steel, stress curve, standard annex and geometry editors
 * with three section designs: rectangular, T and circular. It adds results cards for the
 * rectangular and T sections only, a HasResults flag and a RefreshSync method.
 */
using ScageBusinessLibrary;
using SydeNo.ViewModels;
using ViewModels.ViewModel.Calculator.Circular;
using ViewModels.ViewModel.Calculator.Rectangular;
using ViewModels.ViewModel.Materials;
namespace ViewModels.ViewModel.Calculator;

public interface IConcreteCalculatorViewModel : IUndoableDataVm<IScageFile>
{
	IPartialFactorCalculatorViewModel PartialFactors { get; }
	IConcreteEditorCalculatorViewModel ConcreteEditor { get; }
	ISteelEditorCalculatorViewModel SteelEditor { get; }
	IStressesCurvesViewModel StressesCharts { get; }
	IStandardAnnexCalculatorViewModel StandardAnnex { get; }
	IRectangularCalculatorDesignGraphCardViewModel RectangularCalculatorResultsCardViewModel { get; }
	ISectionTCalculatorDesignGraphCardViewModel SectionTCalculatorResultsCardViewModel { get; }
	ICalculatorRectangularDesignViewModel Design { get; }
	ICalculatorTSectionDesignViewModel TSectionDesign { get; }
	ICalculatorCircularDesignViewModel CircularDesign { get; }
	IGeometryEditorCalculatorViewModel GeometryViewModel { get; }
	bool HasResults { get; }
	void RefreshSync();
}
