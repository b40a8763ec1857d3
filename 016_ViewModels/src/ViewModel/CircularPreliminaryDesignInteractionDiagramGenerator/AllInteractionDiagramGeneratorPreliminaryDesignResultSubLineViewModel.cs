/*
 * A fixed first sub-line labelled with the localised "All", with no steel-ratio result behind it.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.Results.Circular;
using SydeNo.ModelUtils;
using SydeNo.Localisation;
using SydeNo.ViewModels;

// pour désactiver et réactiver le warning en linux
#nullable disable

namespace ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;

public class AllInteractionDiagramGeneratorPreliminaryDesignResultSubLineViewModel : UndoableDataVm<IScageFile>, IInteractionDiagramGeneratorPreliminaryDesignResultSubLineViewModel
{
    public AllInteractionDiagramGeneratorPreliminaryDesignResultSubLineViewModel(IScageFile context) : base(context)
    {
    }

    public EnumUnitSystem UnitSystem => _context.ProjectInfos.UnitSystem;

    /// <summary>
    /// This is always null, which is what tells this entry apart from the sub-lines built from real
    /// steel-ratio results.
    /// </summary>
    public ICircularPreliminaryDesignSteelRatioAnalysisResults SubLine => null;
    public string SteelRatio => LocalizationProvider.Get($"All");
}
